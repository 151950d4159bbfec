// Stands in for the namespaces of the maker's feature libraries (FeatureTools, Testing, Situations, Zoo, LPTPackage), which SalesHandler imports and uses nothing from.
namespace FeatureTools.Core
{
	internal static class FeatureToolsCoreNamespace
	{
	}
}

namespace FeatureTools.Store
{
	internal static class FeatureToolsStoreNamespace
	{
	}
}

namespace FeatureTools.Style
{
	internal static class FeatureToolsStyleNamespace
	{
	}
}

namespace Testing
{
	internal static class TestingNamespace
	{
	}
}

namespace Situations
{
	internal static class SituationsNamespace
	{
	}
}

namespace Zoo
{
	internal static class ZooNamespace
	{
	}
}

namespace LPTPackage
{
	internal static class LPTPackageNamespace
	{
	}
}
