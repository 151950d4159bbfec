// Stand-in for the maker's Java plug-in behind AndroidJavaClass("com.pririto.plugins.FacebookPlugin"): it is there, and opens no dialog.
using System.Runtime.CompilerServices;
using UnityEngine;

static class FacebookJavaPlugin
{
	const string ClassName = "com.pririto.plugins.FacebookPlugin";

#pragma warning disable CA2255 // the stand-in plug-in is installed when the stubs load, before the game asks for it
	[ModuleInitializer]
	internal static void Register()
	{
		AndroidJavaObject.Plugins[ClassName] = (method, args) => method == "instance" ? new AndroidJavaObject(ClassName) : method == "requestAppUserId" ? null : (object)false;
	}
}
