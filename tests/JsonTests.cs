/*
 * Checks JsonNode end to end: a parse and write round trip that must settle on a fixed text,
 * malformed inputs that must each give null, escaping and number types, output that ignores the
 * culture, and casts and indexers that throw on the wrong kind of node. Each test parses its own
 * string, and the one test that changes the process culture puts it back.
 */
using System;
using System.Globalization;
using PellaLio;
using Xunit;

// The JSON library: parsing, writing, escapes, numbers and the lookup path RateUs reads.
public class JsonTests
{
	[Fact]
	public void ADocumentParsedAndWrittenAgainKeepsItsValues()
	{
		string text = "{ \"name\": \"Say \\\"hi\\\"\\n\", \"build\": 7, \"on\": true, \"off\": false, \"none\": null,"
			+ " \"list\": [1, -2.5, [], {}], \"inner\": { \"k\": \"v\" } }";
		JsonNode doc = JsonNode.ParseJsonString(text);
		string written = doc.ToJsonString();

		// Written text is compared with itself after another parse, so only stable output is
		// required, not a key order; the pretty form must parse back to the same compact text.
		Assert.Equal(written, JsonNode.ParseJsonString(written).ToJsonString());
		Assert.Equal(written, JsonNode.ParseJsonString(doc.ToJsonPrettyPrintString()).ToJsonString());
		// Pretty printing indents one tab per nesting level and puts a space after each colon.
		Assert.Contains("\n\t\"inner\": {\n\t\t\"k\": \"v\"\n\t}", doc.ToJsonPrettyPrintString());
		Assert.Equal("Say \"hi\"\n", (string)doc["name"]);
		Assert.Equal(7, (int)doc["build"]);
		Assert.True((bool)doc["on"]);
		Assert.False((bool)doc["off"]);
		// A JSON null casts to a null string instead of throwing.
		Assert.Null((string)doc["none"]);
		Assert.Equal("[1,-2.5,[],{}]", doc["list"].ToJsonString());
		Assert.Equal("v", (string)doc["inner"]["k"]);
		Assert.False(doc["inner"].ContainsKey("x"));
		// ContainsKey answers false on an array, where indexing by a key throws instead.
		Assert.False(doc["list"].ContainsKey("k"));
	}

	[Fact]
	public void TextThatIsNotJsonGivesNull()
	{
		// Each entry breaks one rule: blank input, an unclosed container, a missing colon or
		// comma, an unquoted key, a trailing comma, a cut literal, a bad or short escape, text
		// after a value, a lone minus sign.
		foreach (string text in new[] { null, "", "  ", "{", "{\"a\" 1}", "{a:1}", "[1,]", "[1 2]", "tru", "\"open",
			"\"bad \\q\"", "\"\\u12\"", "{\"a\":1}x", "-" })
			Assert.Null(JsonNode.ParseJsonString(text));
	}

	[Fact]
	public void EscapesAndNumbers()
	{
		Assert.Equal("q\\\"b\\\\s\\n\\r\\t\\b\\f\\u0001/é", JsonNode.EscapeString("q\"b\\s\n\r\t\b\f\u0001/é"));
		Assert.Equal("é/\u0001", (string)JsonNode.ParseJsonString("\"\\u00e9\\/\\u0001\""));

		JsonNode numbers = JsonNode.ParseJsonString("[-12, 3000000000, 1.5e2, 0.25]");
		// Whole numbers that fit an int stay int, larger ones become long, and an exponent gives a
		// double, so 1.5e2 reads as 150.0.
		Assert.IsType<int>(numbers[0].ValueObject);
		Assert.Equal(-12, (int)numbers[0]);
		Assert.Equal(3000000000L, numbers[1].ValueObject);
		Assert.Equal(150.0, numbers[2].ValueObject);
		Assert.Equal("0.25", numbers[3].ToJsonString());
		// Numbers are written with a dot whatever the culture.
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE writes decimals with a comma, so a formatter that follows the culture would write
		// 0,25 here.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Assert.Equal("[-12,3000000000,150,0.25]", numbers.ToJsonString());
			Assert.Equal("1.5", new ZenneTro.JsonBasic(1.5f).ToJsonString());
		}
		finally { CultureInfo.CurrentCulture = culture; }
		Assert.Throws<InvalidCastException>(() => (int)numbers);
		Assert.Throws<InvalidOperationException>(() => numbers["k"]);
		Assert.Throws<InvalidOperationException>(() => numbers[0][0]);
	}

	// RateUs reads the app's id from the store's lookup answer through these calls.
	[Fact]
	public void TheLookupAnswerGivesTheTrackId()
	{
		string answer = "{\n \"resultCount\":1,\n \"results\": [\n{\"kind\":\"software\", \"trackId\":1234567890, \"bundleId\":\"com.game.racing\"}]\n}";
		Assert.True(PellaLio.JsonNode.ParseJsonString(answer).ContainsKey("results"));
		JsonNode N = JsonNode.ParseJsonString(answer);
		Assert.Equal("1234567890", N["results"][0]["trackId"].ToJsonPrettyPrintString());
		Assert.Equal(1234567890, (int)N["results"][0]["trackId"]);
	}
}
