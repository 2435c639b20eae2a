// Stand-in for the Parse SDK: objects are field sets held by the stand-in server.
using System.Collections.Generic;

namespace Parse
{
	public class ParseObject
	{
		readonly Dictionary<string, object> fields = new Dictionary<string, object>();
		public object this[string key] { get { return fields[key]; } set { fields[key] = value; } }
		public bool ContainsKey(string key) { return fields.ContainsKey(key); }
		public T Get<T>(string key) { return (T)fields[key]; }
	}
}
