// Stands in for the engine's WWW: a real HTTP request (GET, or POST of a form or bytes) run in the background; a coroutine can yield it until it is done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		/// <summary>
		/// Every request here gives up after 100 seconds with the error "Request timeout", whereas
		/// the engine's WWW sets no timeout of its own.
		/// </summary>
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(100) };

		private readonly object gate = new object();
		private volatile bool done;
		private string errorText;
		private byte[] body = new byte[0];
		private Dictionary<string, string> headersReceived = new Dictionary<string, string>();
		private readonly System.Threading.CancellationTokenSource cancel = new System.Threading.CancellationTokenSource();

		public WWW(string url)
		{
			this.url = url;
			Start(() => new HttpRequestMessage(HttpMethod.Get, url));
		}

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			Start(() =>
			{
				var request = new HttpRequestMessage(HttpMethod.Post, url);
				request.Content = form != null ? form.CreateContent() : new ByteArrayContent(new byte[0]);
				return request;
			});
		}

		public WWW(string url, byte[] postData)
			: this(url, postData, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			Start(() =>
			{
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
				}
				if (headers != null)
				{
					foreach (var header in headers)
					{
						if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
						{
							request.Content.Headers.Remove(header.Key);
							request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
						}
					}
				}
				return request;
			});
		}

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		/// <summary>
		/// Both progress values here stay at 0 until the whole request is done and then jump to 1,
		/// unlike the engine, which reports fractions along the way.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public float uploadProgress { get { return done ? 1f : 0f; } }
		/// <summary>
		/// This stays 0 until the request is done, since the body is stored only then; the engine's
		/// count grows during the download.
		/// </summary>
		public int bytesDownloaded { get { return bytes.Length; } }

		/// <summary>Null on success; otherwise e.g. "404 Not Found", or the failure's message.</summary>
		public string error
		{
			get { lock (gate) { return errorText; } }
		}

		public byte[] bytes
		{
			get { lock (gate) { return body; } }
		}

		public string text
		{
			get
			{
				var data = bytes;
				var s = Encoding.UTF8.GetString(data);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		public Dictionary<string, string> responseHeaders
		{
			get { lock (gate) { return new Dictionary<string, string>(headersReceived); } }
		}

		/// <summary>A new texture from the downloaded image bytes (a blank 8x8 one when they are not an image).</summary>
		public Texture2D texture
		{
			get
			{
				var result = new Texture2D(8, 8);
				result.LoadImage(bytes);
				return result;
			}
		}

		/// <summary>
		/// This gives the same readable texture as texture here, while the engine's copy cannot be
		/// read back from script.
		/// </summary>
		public Texture2D textureNonReadable { get { return texture; } }

		public void LoadImageIntoTexture(Texture2D tex)
		{
			if (tex != null)
			{
				tex.LoadImage(bytes);
			}
		}

		public override bool keepWaiting { get { return !isDone; } }

		public void Dispose()
		{
			if (!done)
			{
				cancel.Cancel();
			}
		}

		public static string EscapeURL(string s)
		{
			return EscapeURL(s, Encoding.UTF8);
		}

		/// <summary>Form escaping as the engine does it: spaces become '+', other reserved bytes %xx.</summary>
		public static string EscapeURL(string s, Encoding e)
		{
			if (s == null)
			{
				return null;
			}
			var data = (e ?? Encoding.UTF8).GetBytes(s);
			var sb = new StringBuilder(data.Length);
			foreach (byte b in data)
			{
				char c = (char)b;
				if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*')
				{
					sb.Append(c);
				}
				else if (c == ' ')
				{
					sb.Append('+');
				}
				else
				{
					sb.Append('%').Append(((int)b).ToString("x2"));
				}
			}
			return sb.ToString();
		}

		public static string UnEscapeURL(string s)
		{
			return s == null ? null : Uri.UnescapeDataString(s.Replace('+', ' '));
		}

		/// <summary>Builds and sends the request in the background; a bad address or a failure becomes the error.</summary>
		private void Start(Func<HttpRequestMessage> makeRequest)
		{
			Task.Run(async () =>
			{
				try
				{
					using (var request = makeRequest())
					using (var response = await client.SendAsync(request, cancel.Token).ConfigureAwait(false))
					{
						var data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						var received = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
						foreach (var header in response.Headers)
						{
							received[header.Key] = string.Join(", ", header.Value);
						}
						foreach (var header in response.Content.Headers)
						{
							received[header.Key] = string.Join(", ", header.Value);
						}
						received["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
						lock (gate)
						{
							body = data;
							headersReceived = received;
							errorText = response.IsSuccessStatusCode
								? null
								: ((int)response.StatusCode + " " + response.ReasonPhrase).Trim();
						}
					}
				}
				catch (Exception ex)
				{
					lock (gate)
					{
						errorText = ex is TaskCanceledException && !cancel.IsCancellationRequested
							? "Request timeout"
							: ex.Message;
					}
				}
				finally
				{
					done = true;
				}
			});
		}
	}
}
