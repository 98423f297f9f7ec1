// Stand-in for the engine's WWW, written from the game's callers: a real HTTP GET through HttpClient, started in
// the constructor on a background task; yield it in a coroutine until isDone. The frame loop runs faster than real
// time, so asking isDone (or yielding it) waits for the answer (at most RequestTimeout): the request then looks
// done within the frame it was first asked about, which keeps runs deterministic.
// For tests, env var UNITY_WWW_HOST_MAP ("host[:port]=newhost:port,...") redirects a URL's host (and port).
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private static readonly TimeSpan RequestTimeout = TimeSpan.FromSeconds(15);
		private static readonly HttpClient Client = new HttpClient { Timeout = RequestTimeout };
		private readonly CancellationTokenSource _cancel = new CancellationTokenSource();
		private readonly Task _task;
		private volatile bool _done;
		private byte[] _bytes = new byte[0];
		private string _error;

		public WWW(string url)
		{
			this.url = url;
			string target = MapHost(url);
			_task = Task.Run(() => Fetch(target));
		}

		public string url { get; private set; }
		public override bool keepWaiting { get { return !Finish(); } }

		private bool Finish()
		{
			if (!_done)
			{
				try { _task.Wait(RequestTimeout + TimeSpan.FromSeconds(1)); }
				catch (AggregateException) { }
			}
			return _done;
		}
		public string text { get { return _done ? System.Text.Encoding.UTF8.GetString(_bytes) : ""; } }
		public string error { get { return _done ? _error : null; } }

		public void Dispose()
		{
			_cancel.Cancel();
		}

		private async Task Fetch(string target)
		{
			try
			{
				using (HttpResponseMessage response = await Client.GetAsync(target, _cancel.Token))
				{
					_bytes = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
						_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (OperationCanceledException)
			{
				_error = "Request aborted";
			}
			catch (Exception e)
			{
				_error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			_done = true;
		}

		/// <summary>Applies UNITY_WWW_HOST_MAP: "host=newhost:port" or "host:port=newhost:port", comma-separated.</summary>
		internal static string MapHost(string url)
		{
			string map = Environment.GetEnvironmentVariable("UNITY_WWW_HOST_MAP");
			Uri uri;
			if (string.IsNullOrEmpty(map) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
				return url;
			foreach (string entry in map.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = entry.IndexOf('=');
				if (eq <= 0)
					continue;
				string from = entry.Substring(0, eq).Trim();
				string to = entry.Substring(eq + 1).Trim();
				bool match = from.Contains(":")
					? string.Equals(from, uri.Host + ":" + uri.Port, StringComparison.OrdinalIgnoreCase)
					: string.Equals(from, uri.Host, StringComparison.OrdinalIgnoreCase);
				if (!match)
					continue;
				UriBuilder b = new UriBuilder(uri);
				int colon = to.LastIndexOf(':');
				int port;
				if (colon > 0 && int.TryParse(to.Substring(colon + 1), out port))
				{
					b.Host = to.Substring(0, colon);
					b.Port = port;
				}
				else
					b.Host = to;
				return b.Uri.AbsoluteUri;
			}
			return url;
		}
	}
}
