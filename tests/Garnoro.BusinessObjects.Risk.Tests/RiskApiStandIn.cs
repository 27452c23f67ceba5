using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Garnoro.BusinessObjects.Risk.Tests
{
	/// <summary>
	/// Stand-in of the outside risk API (not in the repo): an HttpListener on 127.0.0.1 at a free port.
	/// Its base URL answers RootStatus (the client's connection check). Any other call must carry the
	/// API key (else 401), ask for JSON and send no body (else 400), and gets what the test set for its
	/// exact method, path and query (else 404).
	/// </summary>
	public sealed class RiskApiStandIn
	{
		public const string Key = "test-key";
		public readonly string BaseUrl;
		public volatile int RootStatus = 200;
		private readonly Dictionary<string, KeyValuePair<int, string>> answers = new Dictionary<string, KeyValuePair<int, string>>();
		private readonly HttpListener listener = new HttpListener();

		public RiskApiStandIn()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			BaseUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/api/v1/";
			probe.Stop();
			listener.Prefixes.Add(BaseUrl);
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		/// <summary>Sets the answer to a call such as "GET /api/v1/Risk/12"; ' in the JSON stands for ".</summary>
		public void Answer(string call, string json, int status = 200)
		{
			lock (answers) answers[call] = new KeyValuePair<int, string>(status, json.Replace('\'', '"'));
		}

		private void Serve()
		{
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				HttpListenerRequest request = context.Request;
				var answer = new KeyValuePair<int, string>(404, "");
				if (request.RawUrl == new Uri(BaseUrl).AbsolutePath)
					answer = new KeyValuePair<int, string>(RootStatus, "");
				else if (request.Headers["VelnozoApiKey"] != Key)
					answer = new KeyValuePair<int, string>(401, "");
				else if (request.HasEntityBody || Array.IndexOf(request.AcceptTypes ?? new string[0], "application/json") < 0)
					answer = new KeyValuePair<int, string>(400, "");
				else
					lock (answers) answers.TryGetValue(request.HttpMethod + " " + request.RawUrl, out answer);
				byte[] body = Encoding.UTF8.GetBytes(answer.Value ?? "");
				context.Response.StatusCode = answer.Key == 0 ? 404 : answer.Key;
				context.Response.ContentType = "application/json";
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}
	}
}
