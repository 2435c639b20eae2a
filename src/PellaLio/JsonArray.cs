/*
 * Holds JSON elements in order and writes them out as a JSON array; elements are added with Add
 * and read back through the int indexer or enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PellaLio
{
	[Serializable]
	public class JsonArray : JsonNode, IEnumerable
	{
		/// <summary>
		/// Holds the elements of this array
		/// </summary>
		private List<JsonNode> m_list = new List<JsonNode>();

		/// <summary>
		/// Gets or sets the element at the specified index.
		/// </summary>
		public override JsonNode this[int index]
		{
			get { return m_list[index]; }
			set { m_list[index] = value; }
		}

		/// <summary>
		/// Adds an element at the end of the array.
		/// </summary>
		public void Add(JsonNode value)
		{
			m_list.Add(value);
		}

		/// <summary>
		/// Gets the number of elements.
		/// </summary>
		public int Count
		{
			get { return m_list.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return m_list.GetEnumerator();
		}

		public override string ToJsonString()
		{
			string[] items = new string[m_list.Count];
			for (int i = 0; i < m_list.Count; i++)
			{
				// Null elements are written as the null literal, as JsonObject does with members
				items[i] = m_list[i] != null ? m_list[i].ToJsonString() : STRING_LITERAL_NULL;
			}
			return '[' + string.Join(",", items) + ']';
		}
	}
}
