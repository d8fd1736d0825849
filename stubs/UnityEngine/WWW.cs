// Stand-in for the Unity engine's WWW and WWWForm, over HttpClient. HttpClient's default proxy handling
// follows the http_proxy setting, which points every host name of the code at the server stand-in.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient();
		readonly Task m_request;
		byte[] m_bytes = new byte[0];
		string m_error;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_request = Send(url, postData, headers);
		}

		async Task Send(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null) request.Content = new ByteArrayContent(postData);
				foreach (var header in headers ?? new Dictionary<string, string>())
					if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value)) request.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
				using (HttpResponseMessage response = await s_client.SendAsync(request))
				{
					m_bytes = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_error = e.InnerException?.Message ?? e.Message;
			}
		}

		/// <summary>Frames stand still while a request is on its way, so a coroutine resumes on the next frame.</summary>
		internal bool WaitUntilDone()
		{
			m_request.Wait(TimeSpan.FromSeconds(30));
			return true;
		}

		public string error { get { return m_error; } }
		public byte[] bytes { get { return m_bytes; } }
		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
		public int bytesDownloaded { get { return m_bytes.Length; } }
		public void Dispose() { }
	}

	public class WWWForm
	{
		readonly StringBuilder m_data = new StringBuilder();
		readonly Dictionary<string, string> m_headers = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };

		public void AddField(string fieldName, string value)
		{
			if (m_data.Length > 0) m_data.Append('&');
			m_data.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value));
		}

		public byte[] data { get { return Encoding.UTF8.GetBytes(m_data.ToString()); } }
		public Dictionary<string, string> headers { get { return m_headers; } }
	}
}
