// Stand-in for the game's survey server, not the service: listens on 127.0.0.1 at the port given as the first
// argument (default 5081), prints every request's query fields and answers "OK". The game reaches it through the
// engine stand-in's WWW setting UNITY_WWW_HOST_MAP, e.g. UNITY_WWW_HOST_MAP=survey.example=127.0.0.1:5081.
using System;
using System.Net;
using System.Text;

public static class SurveyServer
{
	public static int Main(string[] args)
	{
		string port = args.Length > 0 ? args[0] : "5081";
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Console.WriteLine("[survey] listening on 127.0.0.1:" + port);
		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			StringBuilder line = new StringBuilder("[survey] received " + context.Request.Url.AbsolutePath + ":");
			foreach (string key in context.Request.QueryString.AllKeys)
				if (!string.IsNullOrEmpty(key))
					line.Append(' ').Append(key).Append('=').Append(context.Request.QueryString[key]);
			Console.WriteLine(line);
			byte[] answer = Encoding.UTF8.GetBytes("OK");
			context.Response.OutputStream.Write(answer, 0, answer.Length);
			context.Response.Close();
		}
	}
}
