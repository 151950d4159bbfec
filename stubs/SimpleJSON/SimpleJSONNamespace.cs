// Stands in for the SimpleJSON library's namespace, which the game imports without using any of its types.
namespace SimpleJSON
{
	internal static class SimpleJSONNamespace
	{
	}
}
