// Stand-in for the spreadsheet web service that AlleTro.GoogleSpreadsheet asks: listens on 127.0.0.1 and answers from
// a data file (read on each request) holding pass, version, forceUpdate, build, buildDate and sheets.
//   ?pass=P&action=CheckVersion&version=V  ->  {"mustUpdate": V differs from the file's version, "forceUpdate": ...}
//   ?pass=P&action=GetData                 ->  the file's sheets, version, build and buildDate
// A wrong pass answers 403, an unknown action 400.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

public class SpreadsheetService
{
	readonly HttpListener listener = new HttpListener();
	readonly string dataFile;

	public SpreadsheetService(int port, string dataFile)
	{
		this.dataFile = dataFile;
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
	}

	public void Start()
	{
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop() { listener.Close(); }

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }
			int status = 200;
			string body = "";
			JsonObject data = JsonNode.Parse(File.ReadAllText(dataFile)).AsObject();
			var query = context.Request.QueryString;
			if (query["pass"] != (string)data["pass"]) status = 403;
			else if (query["action"] == "CheckVersion")
			{
				bool mustUpdate = query["version"] != (string)data["version"];
				bool forceUpdate = mustUpdate && data["forceUpdate"] != null && (bool)data["forceUpdate"];
				body = new JsonObject { ["mustUpdate"] = mustUpdate, ["forceUpdate"] = forceUpdate }.ToJsonString();
			}
			else if (query["action"] == "GetData")
			{
				JsonObject answer = new JsonObject();
				foreach (string key in new[] { "sheets", "version", "build", "buildDate" })
					if (data[key] != null) answer[key] = data[key].DeepClone();
				body = answer.ToJsonString();
			}
			else status = 400;
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	// dotnet run --project stubs/SpreadsheetService -- [PORT [DATA_FILE]]; runs until stopped.
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8096;
		string file = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "spreadsheet.json");
		SpreadsheetService service = new SpreadsheetService(port, file);
		service.Start();
		Console.WriteLine("spreadsheet service on http://127.0.0.1:" + port + "/ serving " + file);
		Thread.Sleep(Timeout.Infinite);
	}
}
