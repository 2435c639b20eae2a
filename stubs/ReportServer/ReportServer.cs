// Stand-in for the game's report server: takes the form posted to /createreport on 127.0.0.1, stores each one in a
// folder of its own (form.txt holds a "name=value" line a field and "name=@file" a file part, each file beside it)
// and answers 200. Run: dotnet run --project stubs/ReportServer -- FOLDER [PORT]
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Net.Http.Headers;

/// <summary>
/// Requests are served one at a time on a background task, and form folders count from 1 in each
/// run, so a second run writes into the first run's folders again.
/// </summary>
public sealed class ReportServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly string folder;
	int forms;

	public ReportServer(string folder, int port)
	{
		this.folder = folder;
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Task.Run(Serve);
	}

	public static void Main(string[] args)
	{
		string folder = args.Length > 0 ? args[0] : "reports";
		int port = args.Length > 1 ? int.Parse(args[1]) : 8765;
		using (new ReportServer(folder, port))
		{
			Console.WriteLine("report server on http://127.0.0.1:" + port + "/, forms under " + Path.GetFullPath(folder));
			Thread.Sleep(Timeout.Infinite);
		}
	}

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			HttpListenerRequest request = context.Request;
			context.Response.StatusCode = 404;
			if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/createreport")
			{
				await Store(request);
				context.Response.StatusCode = 200;
			}
			context.Response.Close();
		}
	}

	async Task Store(HttpListenerRequest request)
	{
		string dir = Path.Combine(folder, "form-" + ++forms);
		Directory.CreateDirectory(dir);
		StringBuilder lines = new StringBuilder();
		MultipartReader reader = new MultipartReader(HeaderUtilities.RemoveQuotes(MediaTypeHeaderValue.Parse(request.ContentType).Boundary).Value, request.InputStream);
		for (MultipartSection section = await reader.ReadNextSectionAsync(); section != null; section = await reader.ReadNextSectionAsync())
		{
			ContentDispositionHeaderValue part = ContentDispositionHeaderValue.Parse(section.ContentDisposition);
			string name = HeaderUtilities.RemoveQuotes(part.Name).Value;
			if (part.FileName.HasValue)
			{
				string file = Path.GetFileName(HeaderUtilities.RemoveQuotes(part.FileName).Value);
				using (FileStream stream = File.Create(Path.Combine(dir, file))) await section.Body.CopyToAsync(stream);
				lines.AppendLine(name + "=@" + file);
			}
			else lines.AppendLine(name + "=" + await new StreamReader(section.Body).ReadToEndAsync());
		}
		File.WriteAllText(Path.Combine(dir, "form.txt"), lines.ToString());
	}

	public void Dispose()
	{
		listener.Close();
	}
}
