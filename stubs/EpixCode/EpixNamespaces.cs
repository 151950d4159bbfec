// Stands in for the EpixCode events library's namespaces, which the game imports.
namespace Com.EpixCode.Util.Events
{
	internal static class EpixEventsNamespace
	{
	}
}

namespace Com.EpixCode.Unity.Util.Events
{
	internal static class EpixUnityEventsNamespace
	{
	}
}

namespace Com.EpixCode.Util.Events.EpixEvents
{
	internal static class EpixEventsEpixEventsNamespace
	{
	}
}
