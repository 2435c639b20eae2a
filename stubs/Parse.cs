// Stand-in for the Parse SDK and its server: objects are field sets of a class; the server holds the objects of a
// JSON data file ({"ClassName": [{"field": value, ...}, ...]}, a file field written {"__type": "File", "url": ...},
// a relative url read from the data file's folder), read again at each query; a query filters them as the server
// does and prints one line. With no data file the query fails as with no connection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Parse
{
	public static class ParseServer
	{
		// The data file the server holds; the host points it at its own.
		public static string DataFile;

		internal static List<ParseObject> Objects(string className)
		{
			List<ParseObject> objects = new List<ParseObject>();
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(DataFile)))
				if (doc.RootElement.TryGetProperty(className, out JsonElement rows))
					foreach (JsonElement row in rows.EnumerateArray())
					{
						ParseObject o = new ParseObject(className);
						foreach (JsonProperty p in row.EnumerateObject()) o[p.Name] = Value(p.Value);
						objects.Add(o);
					}
			return objects;
		}

		static object Value(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.Array: return e.EnumerateArray().Select(Value).ToList();
				case JsonValueKind.Object:
					string url = e.GetProperty("url").GetString();
					return new ParseFile(new Uri(new Uri(Path.GetFullPath(DataFile)), url));
				default: return null;
			}
		}
	}

	public class ParseObject
	{
		readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public ParseObject(string className) { ClassName = className; }

		public string ClassName { get; private set; }
		public object this[string key] { get { return fields[key]; } set { fields[key] = value; } }
		public bool ContainsKey(string key) { return fields.ContainsKey(key); }

		// Numbers and lists are converted to the type asked for, as the SDK does.
		public T Get<T>(string key)
		{
			object v = fields[key];
			if (v == null || v is T) return (T)v;
			if (v is IList list && typeof(T).IsGenericType)
			{
				Type item = typeof(T).GetGenericArguments()[0];
				IList converted = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
				foreach (object o in list) converted.Add(Convert.ChangeType(o, item));
				return (T)converted;
			}
			return (T)Convert.ChangeType(v, typeof(T));
		}

		public static ParseQuery<ParseObject> GetQuery(string className) { return new ParseQuery<ParseObject>(className); }
	}

	public class ParseFile
	{
		public ParseFile(Uri url) { Url = url; }
		public Uri Url { get; private set; }
	}

	public class ParseQuery<T> where T : ParseObject
	{
		readonly string className;
		readonly List<Func<ParseObject, bool>> filters = new List<Func<ParseObject, bool>>();

		public ParseQuery(string className) { this.className = className; }

		ParseQuery<T> Where(Func<ParseObject, bool> filter)
		{
			ParseQuery<T> q = new ParseQuery<T>(className);
			q.filters.AddRange(filters);
			q.filters.Add(filter);
			return q;
		}

		// A field equals a value when it is that value or, for an array field, holds it.
		static bool Has(ParseObject o, string key, object value)
		{
			if (!o.ContainsKey(key)) return false;
			object v = o[key];
			return v is IList list && !(v is string) ? list.Cast<object>().Any(x => Same(x, value)) : Same(v, value);
		}

		static bool Same(object a, object b)
		{
			if (a is IConvertible && b is IConvertible && !(a is string) && !(b is string) && !(a is bool) && !(b is bool))
				return Convert.ToDouble(a) == Convert.ToDouble(b);
			return Equals(a, b);
		}

		public ParseQuery<T> WhereContainedIn<TIn>(string key, IEnumerable<TIn> values)
		{
			return Where(o => values.Any(v => Has(o, key, v)));
		}

		public ParseQuery<T> WhereEqualTo(string key, object value) { return Where(o => Has(o, key, value)); }

		public ParseQuery<T> WhereNotEqualTo(string key, object value) { return Where(o => !Has(o, key, value)); }

		public Task<IEnumerable<T>> FindAsync()
		{
			Console.WriteLine("Parse query: " + className);
			return Task.Run(() => (IEnumerable<T>)ParseServer.Objects(className).Where(o => filters.All(f => f(o))).Cast<T>().ToList());
		}
	}
}
