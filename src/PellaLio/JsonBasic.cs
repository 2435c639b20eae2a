/*
 * Wraps one boxed value as a JSON node and writes it as JSON text: null becomes the null literal,
 * strings are escaped and quoted, booleans become the lowercase literals, and any other value is
 * written with its invariant-culture text, so numbers keep a dot as the decimal separator.
 */
using System;

namespace PellaLio
{

	[Serializable]
	public class JsonBasic : JsonNode
	{
		/// <summary>
		/// Holds the JSON value specified in this object.
		/// This field can hold both JSON keywords, data values & numeric values
		/// </summary>
		object m_value;

		/// <summary>
		/// Initializes a new instance of the <see cref="PellaLio.JsonBasic"/> class.
		/// </summary>
		/// <param name="value">Value.</param>
		public JsonBasic(object value)
		{
			m_value = value;
		}

		/// <summary>
		/// Access the boxed value directly
		/// </summary>
		public override object ValueObject { 
			get { return m_value;} 
		}

		public override string ToString ()
		{
			return m_value == null ? STRING_LITERAL_NULL : m_value.ToString();
		}

		public override string ToJsonString()
		{
			if(m_value == null)
			{
				return STRING_LITERAL_NULL;
			}

			if (m_value is string)
			{
				// Be sure to quote the values string
				return '\"' + EscapeString(m_value.ToString())+ '\"';
			}

			// Needed because bool.ToString gives True or False, which JSON would not accept.
			if (m_value is bool)
			{
				return (bool)m_value == true ? STRING_LITERAL_TRUE : STRING_LITERAL_FALSE;
			}

			return Convert.ToString(m_value, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
