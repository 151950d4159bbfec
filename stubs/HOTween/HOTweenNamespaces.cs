// Stands in for the HOTween tween library's namespaces, which the game imports without using any of their types.
namespace Holoville.HOTween
{
	internal static class HOTweenNamespace
	{
	}
}

namespace Holoville.HOTween.Core
{
	internal static class HOTweenCoreNamespace
	{
	}
}
