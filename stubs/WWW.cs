// Stand-in for Unity's WWW and WWWForm: real HTTP through HttpClient (a form is posted as multipart form data when
// it holds binary data, else URL-encoded) and file:// reads; a coroutine that yields a WWW resumes once it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		internal List<(string name, byte[] data, string fileName, string mimeType)> files = new List<(string, byte[], string, string)>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType = null)
		{
			files.Add((fieldName, contents, fileName, mimeType));
		}

		internal HttpContent Content()
		{
			if (files.Count == 0) return new FormUrlEncodedContent(fields);
			MultipartFormDataContent content = new MultipartFormDataContent();
			foreach (KeyValuePair<string, string> f in fields) content.Add(new StringContent(f.Value ?? ""), f.Key);
			foreach (var f in files)
			{
				ByteArrayContent part = new ByteArrayContent(f.data);
				part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(f.mimeType ?? "application/octet-stream");
				content.Add(part, f.name, f.fileName);
			}
			return content;
		}
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly Task task;
		byte[] data = new byte[0];
		string errorText;
		Dictionary<string, string> headers = new Dictionary<string, string>();

		public WWW(string url) : this(url, (WWWForm)null) { }

		// The report server's fixed address in the game; REPORTS_SERVER_URL names the local server that takes its place.
		const string ReportsServer = "https://reports.example";

		public WWW(string url, WWWForm form)
		{
			string local = Environment.GetEnvironmentVariable("REPORTS_SERVER_URL");
			if (!string.IsNullOrEmpty(local) && url.StartsWith(ReportsServer)) url = local + url.Substring(ReportsServer.Length);
			task = Task.Run(() => Fetch(url, form));
		}

		public bool isDone { get { return task.IsCompleted; } }
		/// <summary>
		/// An empty body in this stub, so a request still running goes on to its end, unlike Unity,
		/// whose Dispose aborts a download that has not finished.
		/// </summary>
		public void Dispose() { } // the request has let go of its connection once it ended
		public string error { get { return isDone ? errorText : null; } }
		/// <summary>
		/// Before the request ends this stub gives an empty array, unlike Unity, which raises an
		/// error that the download is not ready yet.
		/// </summary>
		public byte[] bytes { get { return isDone ? data : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Dictionary<string, string> responseHeaders { get { return isDone ? headers : new Dictionary<string, string>(); } }

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		async Task Fetch(string url, WWWForm form)
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					data = File.ReadAllBytes(new Uri(url).LocalPath);
					return;
				}
				using (HttpResponseMessage response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, form.Content()))
				{
					data = await response.Content.ReadAsByteArrayAsync();
					foreach (var h in response.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (var h in response.Content.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					headers["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					if (!response.IsSuccessStatusCode) errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				errorText = e.Message;
			}
		}
	}
}
