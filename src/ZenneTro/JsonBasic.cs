/*
 * Leaf JSON node wrapping one raw value: null gives the null literal, strings are escaped and
 * quoted, booleans give the true/false literals, anything else uses invariant-culture formatting.
 */
using UnityEngine;
using System;
using PellaLio;
namespace ZenneTro
{
[Serializable]
public class JsonBasic :  JsonNode
{
    private object m_value;
    public JsonBasic( object value)
    {
        m_value = value;
     
    }
    public override object ValueObject 
     {
        get
        {
            return m_value;
        }
    }
    public override string ToString( )
    {
        // Unlike ToJsonString, strings come back unquoted and unescaped.
        return m_value == null ? STRING_LITERAL_NULL : m_value.ToString( );
    }

    public override string ToJsonString() 
    {
        if (m_value == null)
        {
            return STRING_LITERAL_NULL;
        }
        else if ( m_value is string )
        {
            return '"' + EscapeString(m_value.ToString()) + '"';
        }else if(m_value is bool)
        {
            if((bool)m_value==true)
            {
                return STRING_LITERAL_TRUE;
            }else
            {
                return STRING_LITERAL_FALSE;
            }

        }else
        {
            // Invariant culture keeps numbers in JSON form, e.g. 1.5 stays "1.5" rather than "1,5"
            // under a comma-decimal locale.
            return Convert.ToString(m_value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
}
