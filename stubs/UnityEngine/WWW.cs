// Stands in for the Unity engine: WWW, a real HTTP request (GET, or POST with body and headers) started when built.
using System;
using System.Collections;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task task;

		public string url { get; private set; }
		public string text { get; private set; } = "";
		public string error { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		public Texture2D texture { get { return new Texture2D(); } }

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Hashtable headers) { this.url = url; task = Send(url, postData, headers); }

		async Task Send(string url, byte[] postData, Hashtable headers)
		{
			try
			{
				var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null) req.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (DictionaryEntry h in headers)
					{
						string key = h.Key.ToString(), value = h.Value.ToString();
						if (key == "Content-Type" && req.Content != null) req.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(value);
						else if (key != "Content-Length") req.Headers.TryAddWithoutValidation(key, value);
					}
				using (HttpResponseMessage resp = await client.SendAsync(req).ConfigureAwait(false))
				{
					text = Encoding.UTF8.GetString(await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false));
					if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
		}

		// Game time stands still while a request the game waits for is answered.
		internal void Wait() { try { task.Wait(); } catch (AggregateException) { } }

		public void Dispose() { }
	}
}
