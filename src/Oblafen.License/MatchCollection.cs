/*
 * Maps each compared field name to whether the two values matched.
 */
using System.Collections.Generic;
using System.Linq;

namespace Oblafen.License;

public class MatchCollection : Dictionary<string, bool>
{
	public MatchCollection() : base()
	{
	}

	public MatchCollection(IDictionary<string, bool> dictionary) : base(dictionary)
	{
	}

    public MatchCollection(IEnumerable<KeyValuePair<string, bool>> collection) : base(collection)
    {
    }

	/// <summary>
	/// Keys must be distinct across both collections, because a shared key such as SystemId throws
	/// when the dictionary is built.
	/// </summary>
	public MatchCollection Concat(MatchCollection matchCollection)
	{
		return new MatchCollection(this.Concat(matchCollection.AsEnumerable()));
	}
}
