// Stand-in for the Unity engine's WWW: real asynchronous HTTP through System.Net.Http.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
	/// <summary>
	/// Starts a GET (or a POST when given data) at once; a coroutine that yields it resumes when isDone.
	/// error is null on success and set on a non-2xx answer or a failure.
	/// </summary>
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		byte[] body;

		public string url { get; }
		public bool isDone => done;
		public string error { get; private set; }
		public byte[] bytes => body ?? new byte[0];
		public string text => body == null ? "" : Encoding.UTF8.GetString(body);
		public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
		public override bool keepWaiting => !done;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			foreach (KeyValuePair<string, string> h in headers ?? new Dictionary<string, string>())
			{
				if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
				{
					request.Content.Headers.Remove(h.Key);
					request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			}
			Task.Run(() => Send(request));
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await client.SendAsync(request))
				{
					body = await response.Content.ReadAsByteArrayAsync();
					responseHeaders = response.Headers.Concat(response.Content.Headers)
						.GroupBy(h => h.Key.ToUpperInvariant()).ToDictionary(g => g.Key, g => string.Join(", ", g.SelectMany(h => h.Value)));
					if (!response.IsSuccessStatusCode)
					{
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				error = e.InnerException?.Message ?? e.Message;
			}
			finally
			{
				request.Dispose();
				done = true;
			}
		}

		public static string EscapeURL(string s) => HttpUtility.UrlEncode(s, Encoding.UTF8);
	}
}
