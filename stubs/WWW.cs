// Stand-in for Unity's WWW: fetches a URL in the background, over HTTP or from a file:// path, and is done when the
// whole answer is in; an HTTP error status or a failed connection leaves its message in error.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		byte[] data = new byte[0];
		string failure;

		public WWW(string url) { Task.Run(() => Fetch(url)); }

		async Task Fetch(string url)
		{
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile) data = File.ReadAllBytes(uri.LocalPath);
				else
				{
					using (HttpResponseMessage response = await client.GetAsync(uri))
					{
						data = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e) { failure = e.Message; }
			done = true;
		}

		public bool isDone { get { return done; } }
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return done ? data : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}
}
