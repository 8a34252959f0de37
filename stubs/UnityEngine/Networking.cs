// Stand-in for Unity's UnityEngine.Networking (the engine does not run here): real HTTP through HttpClient; the operation is done on the first frame after the response is in.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	/// <summary>
	/// Sends the request on a thread-pool task with one shared HttpClient. The response code, body
	/// and error are written from that task, while isDone and completion are set only when the
	/// frame loop polls the finished task, so results should be read after completion.
	/// </summary>
	public class UnityWebRequest : IDisposable
	{
		private static readonly HttpClient client = new HttpClient();
		private readonly string url, method;
		private readonly HttpRequestMessage message;
		private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

		public DownloadHandler downloadHandler { get; set; }
		public UploadHandler uploadHandler { get; set; }
		public long responseCode { get; private set; }
		public string error { get; private set; }
		public bool isNetworkError { get; private set; }
		public bool isHttpError => responseCode >= 400;
		public bool isDone { get; private set; }

		public UnityWebRequest(string url, string method)
		{
			this.url = url;
			this.method = method;
			message = new HttpRequestMessage(new HttpMethod(method), url);
		}

		public void SetRequestHeader(string name, string value) => headers.Add(new KeyValuePair<string, string>(name, value));

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			if (uploadHandler != null) message.Content = new ByteArrayContent(uploadHandler.data);
			foreach (var h in headers)
			{
				if (message.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase)) message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				else message.Headers.TryAddWithoutValidation(h.Key, h.Value);
			}
			var op = new UnityWebRequestAsyncOperation(this);
			op.task = Task.Run(async () =>
			{
				try
				{
					using var response = await client.SendAsync(message);
					responseCode = (long)response.StatusCode;
					var bytes = await response.Content.ReadAsByteArrayAsync();
					downloadHandler?.Receive(bytes);
					if (isHttpError) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
				}
				catch (Exception ex)
				{
					isNetworkError = true;
					error = ex.Message;
					Debug.Log("[UnityWebRequest] " + method + " " + url + ": " + ex.Message);
				}
			});
			return op;
		}

		internal void Finish() => isDone = true;

		public void Dispose() => message.Dispose();
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal Task task;
		public UnityWebRequest webRequest { get; }

		// Polled on the frame loop, so completion and its event happen on the game's thread.
		internal UnityWebRequestAsyncOperation(UnityWebRequest request)
		{
			webRequest = request;
			PlayerLoop.OnFrame += Poll;
			PlayerLoop.OnReset += Drop;
		}

		private void Poll()
		{
			if (task == null || !task.IsCompleted) return;
			Drop();
			webRequest.Finish();
			Done();
		}

		private void Drop()
		{
			PlayerLoop.OnFrame -= Poll;
			PlayerLoop.OnReset -= Drop;
		}
	}

	public static class UnityWebRequestTexture
	{
		public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerTexture() };
	}

	////////////////////////////////
	// Handlers

	public class UploadHandler
	{
		public byte[] data { get; protected set; }
	}

	public sealed class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data) { this.data = data; }
	}

	public class DownloadHandler
	{
		public byte[] data { get; private set; }
		public string text => data == null ? null : Encoding.UTF8.GetString(data);
		internal void Receive(byte[] bytes) => data = bytes;
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler { }

	// Pixels are not decoded: the texture takes the size from a PNG header (else 8 x 8) and blank pixels.
	public sealed class DownloadHandlerTexture : DownloadHandler
	{
		private Texture2D tex;

		public Texture2D texture
		{
			get
			{
				if (tex != null || data == null) return tex;
				var d = data;
				bool png = d.Length >= 24 && d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47;
				int w = png ? d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19] : 8, h = png ? d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23] : 8;
				return tex = new Texture2D(w, h);
			}
		}
	}
}
