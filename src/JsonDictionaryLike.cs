using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>An entry of a data file: its keys and values as read.</summary>
public class JsonDictionaryLike : Dictionary<string, object>
{
	public string getString(string key, string defaultValue)
	{
		object value;
		return TryGetValue(key, out value) && value != null ? Convert.ToString(value, CultureInfo.InvariantCulture) : defaultValue;
	}
}
