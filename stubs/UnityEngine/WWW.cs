// Stand-in for the Unity engine's WWW: real asynchronous HTTP through System.Net.Http.
using System;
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
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		byte[] body;

		public bool isDone => done;
		public string error { get; private set; }
		public string text => body == null ? "" : Encoding.UTF8.GetString(body);

		public WWW(string url, byte[] postData = null)
		{
			var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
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
