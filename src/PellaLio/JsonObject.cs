/*
 * Holds named JSON members in a dictionary and writes them out as a JSON object. Members are set
 * through the indexer or Add and read back through the indexer, Keys, Values or enumeration.
 * ToJsonString walks the dictionary and asks each member node for its own JSON text, so nested
 * objects and values serialize recursively.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PellaLio
{
	[Serializable]
	public class JsonObject : JsonNode, IEnumerable
	{	
		/// <summary>
		/// Holds Keys ans Values of this Object
		/// </summary>
		private Dictionary<string, JsonNode> m_dictionary = new Dictionary<string, JsonNode>();

		/// <summary>
		/// Gets a collection containing the keys in the <see cref="PellaLio.JsonObject"/>.
		/// </summary>
		/// <value>A <see cref="Dictionary&lt;TKey,TValue&gt;.KeyCollection"/> containing the keys of the <see cref="Dictionary&lt;TKey,TValue&gt;"/>.</value>
		public Dictionary<string, JsonNode>.KeyCollection Keys
		{
			get { return m_dictionary.Keys; }
		}

		/// <summary>
		/// Gets a collection containing the values in the <see cref="PellaLio.JsonObject"/>.
		/// </summary>
		/// <value>A <see cref="Dictionary&lt;TKey,TValue&gt;.ValueCollection"/> containing the values in the <see cref="Dictionary&lt;TKey,TValue&gt;"/>.</value>
		public Dictionary<string, JsonNode>.ValueCollection Values
		{
			get { return m_dictionary.Values; }
		}

		#region PUBLIC
		/// <summary>
		/// Gets or sets the <see cref="PellaLio.JsonNode"/> with the specified key.
		/// </summary>
		/// <value>The <see cref="PellaLio.JsonNode"/>.</value>
		public override JsonNode this[string key]
		{
			// Getting a key that is absent throws KeyNotFoundException, while setting one adds it
			// or replaces the old node.
			get { return m_dictionary[key]; }
			set { m_dictionary[key] = value; }
		}

		/// <summary>
		/// Adds the specified key with a value to the <see cref="PellaLio.JsonObject"/>.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public void Add(string key, JsonNode value)
		{
			// Unlike the indexer setter, this throws ArgumentException if the key already exists.
			m_dictionary.Add(key, value);
		}

		/// <summary>
		/// Removes the value with the specified key from the <see cref="PellaLio.JsonObject"/>.
		/// </summary>
		/// <returns><c>true</c>, if value was removed, <c>false</c> otherwise.</returns>
		/// <param name="key">Key.</param>
		public bool Remove(string key)
		{
			return m_dictionary.Remove(key);
		}
		#endregion
		/// <summary>
		/// Determines whether this instance contains the specified key in a <see cref="PellaLio.JsonObject"/>.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance contains the specified key; otherwise, <c>false</c>.
		/// </returns>
		/// <param name="key">Key.</param>
		public override bool ContainsKey(string key)
		{
			return m_dictionary.ContainsKey(key);
		}

		/// <summary>
		/// Determines whether this instance has value in a <see cref="PellaLio.JsonObject"/>.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance contains the specified value; otherwise, <c>false</c>.
		/// </returns>
		/// <param name="value">Value.</param>
		public bool ContainsValue(JsonNode value)
		{
			// Searches every value linearly, using the node's Equals.
			return m_dictionary.ContainsValue(value);
		}

		/// <summary>
		/// Clear this instance.
		/// </summary>
		public void Clear()
		{
			m_dictionary.Clear();
		}

		/// <summary>
		/// Gets the number of key/value pairs contained in the <see cref="PellaLio.JsonObject"/>.
		/// </summary>
		/// <value>The count.</value>
		public int Count
		{
			get { return m_dictionary.Count; }
		}

		/// <summary>
		/// Gets the enumerator.
		/// </summary>
		/// <returns>The enumerator.</returns>
		public IEnumerator GetEnumerator()
		{
			// Yields each member as a boxed KeyValuePair<string, JsonNode>, so callers must cast
			// the object back to that type.
			foreach (KeyValuePair<string, JsonNode> jsonKeyValue in m_dictionary)
				yield return jsonKeyValue;
		}

		/// <summary>
		/// Gets the enumerator.
		/// </summary>
		/// <returns>The enumerator.</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public override string ToJsonString()
		{
			if (m_dictionary == null)
			{
				return STRING_LITERAL_NULL;
			}

			// Members are written in dictionary enumeration order, each as a quoted key, a colon,
			// the value and a trailing comma.
			string buf = string.Empty;
			buf += '{';

			foreach(string key in m_dictionary.Keys)
			{
				buf += '\"' + EscapeString(key) + '\"' + ':';

				//We could have null values as members!
				if (m_dictionary[key] != null)
				{
					// Each member serializes itself, so a JsonObject value nests its whole object
					// text here.
					buf += m_dictionary[key].ToJsonString();
				}
				else
				{
					buf += STRING_LITERAL_NULL;
				}

				buf += ',';
			}

			// drop the comma after the last member
			if(buf[buf.Length-1] == ',')
			{
				// For an empty object buf is just the opening brace, so nothing is cut and the
				// result is {}. With members a holding 1 and b holding null, the text becomes
				// {"a":1,"b":null}.
				buf = buf.Substring(0,buf.Length-1);
			}

			// append suffix
			buf += '}';

			return buf;
		}
	}
}
