// Stand-in for Unity's WWW and WWWForm: real HTTP (GET, or POST with a form) and file:// reads on a background task.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task task;
		Texture2D tex;
		AssetBundle bundle;

		public string url { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		// Frames take no real time here, so a download is waited for when the game first asks: it is done within a frame.
		public bool isDone { get { task.Wait(); return true; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers["Content-Type"]) { }

		// With a cache version the bytes come from Caching when it has them, and go there after a download.
		WWW(string url, byte[] postData, string contentType, int cacheVersion = -1)
		{
			this.url = url;
			task = Task.Run(async () =>
			{
				try
				{
					bytes = cacheVersion < 0 ? null : Caching.Get(url, cacheVersion);
					if (bytes == null)
						bytes = await Fetch(postData, contentType);
					if (cacheVersion >= 0 && error == null)
						Caching.Put(url, cacheVersion, bytes);
				}
				catch (Exception e)
				{
					error = e.Message;
				}
			});
		}

		async Task<byte[]> Fetch(byte[] postData, string contentType)
		{
			Uri uri = new Uri(url);
			if (uri.IsFile)
				return await File.ReadAllBytesAsync(uri.LocalPath);
			HttpResponseMessage response;
			if (postData == null)
				response = await client.GetAsync(uri);
			else
			{
				ByteArrayContent content = new ByteArrayContent(postData);
				content.Headers.TryAddWithoutValidation("Content-Type", contentType);
				response = await client.PostAsync(uri, content);
			}
			using (response)
			{
				byte[] body = await response.Content.ReadAsByteArrayAsync();
				if ((int)response.StatusCode >= 400)
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
				return body;
			}
		}

		// A placeholder texture of the downloaded image's size (read from a PNG header, else 8x8).
		public Texture2D texture
		{
			get
			{
				if (tex == null && isDone)
				{
					bool png = bytes != null && bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
					tex = png ? new Texture2D(ReadInt(16), ReadInt(20)) : new Texture2D(8, 8);
				}
				return tex;
			}
		}

		int ReadInt(int at) { return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3]; }

		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && isDone && error == null && bytes != null)
					bundle = new AssetBundle(bytes);
				return bundle;
			}
		}

		// Frees the downloaded data.
		public void Dispose() { bytes = null; }

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }

		// Gives the cached copy of url at this version, or downloads it and caches it on success.
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, null, null, version); }
	}

	public class WWWForm
	{
		readonly StringBuilder fields = new StringBuilder();

		public readonly Dictionary<string, string> headers = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
		public byte[] data { get { return Encoding.UTF8.GetBytes(fields.ToString()); } }

		public void AddField(string fieldName, string value)
		{
			if (fields.Length > 0)
				fields.Append('&');
			fields.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value));
		}

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}
}
