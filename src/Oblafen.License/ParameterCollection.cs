/*
 * A string-to-string dictionary that carries a license's free-form parameters and is serialized
 * into the signed JSON with the rest of LicenseInfo.
 */
using System.Collections.Generic;

namespace Oblafen.License;

public class ParameterCollection : Dictionary<string, string>
{
	public ParameterCollection() : base()
	{
	}

	public ParameterCollection(IDictionary<string, string> dictionary) : base(dictionary)
	{
	}

    public ParameterCollection(IEnumerable<KeyValuePair<string, string>> collection) : base(collection)
    {
    }
}
