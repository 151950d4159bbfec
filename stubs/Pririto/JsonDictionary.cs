// Stand-in for the maker's pririto.storage.JsonDictionary: a dictionary of settings.
using System.Collections.Generic;

namespace pririto.storage
{
	public class JsonDictionary : Dictionary<string, object>
	{
	}
}
