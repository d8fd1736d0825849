// Stand-in for the studio's server (a game's server is not rebuilt): it answers the remote-config,
// cross-sell and rate-us calls of the code from a data folder, on 127.0.0.1 only. Every host name that the
// code names reaches it through the http_proxy setting. It runs as its own program, and the example host
// and the tests start it in-process.
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class OGServer
{
	/// <summary>Starts listening on 127.0.0.1 at that port, or at a free one with 0.</summary>
	public static WebApplication Start(string dataFolder, int port = 0)
	{
		WebApplicationBuilder builder = WebApplication.CreateSlimBuilder(new[] { "--hostBuilder:reloadConfigOnChange=false" });
		builder.Logging.ClearProviders();
		builder.WebHost.UseUrls("http://127.0.0.1:" + port);
		WebApplication app = builder.Build();

		// The config named by key in the environment's folder; a body starting "Error:" when there is none.
		app.MapGet("/api/get-config", (string key, string environment) =>
		{
			string path = Path.Combine(dataFolder, Path.GetFileName(environment), Path.GetFileName(key) + ".xml");
			return File.Exists(path)
				? Results.Text(File.ReadAllText(path), "text/xml")
				: Results.Text("Error: no config [ " + key + " ] in environment [ " + environment + " ].");
		});

		// The app escapes the comment before it posts the form, so the record unescapes it once more.
		app.MapPost("/api/post-rateus-feedback", async (HttpRequest request) =>
		{
			var form = QueryHelpers.ParseQuery(await new StreamReader(request.Body).ReadToEndAsync());
			string record = "sku=[ " + form["sku"] + " ], comment=[ " + Uri.UnescapeDataString(form["comment"].ToString()) + " ]";
			Console.WriteLine("[OGServer] Feedback received: " + record);
			File.AppendAllText(Path.Combine(dataFolder, "feedback.txt"), record + "\n");
			return "Feedback received. Thank you!";
		});

		// Any other file of the data folder, such as the cross-sell images.
		app.MapGet("/{**file}", (string file) =>
		{
			string path = Path.Combine(dataFolder, file ?? "");
			return File.Exists(path) ? Results.File(Path.GetFullPath(path)) : Results.NotFound();
		});

		app.Start();
		return app;
	}

	public static int Port(WebApplication app)
	{
		return new Uri(app.Urls.First()).Port;
	}

	/// <summary>OGServer [--data DIR] [--port N]: serves until the input ends.</summary>
	static void Main(string[] args)
	{
		int data = Array.IndexOf(args, "--data"), port = Array.IndexOf(args, "--port");
		WebApplication app = Start(data >= 0 ? args[data + 1] : Path.Combine(AppContext.BaseDirectory, "data"), port >= 0 ? int.Parse(args[port + 1]) : 0);
		Console.WriteLine("[OGServer] Listening on http://127.0.0.1:" + Port(app));
		while (Console.ReadLine() != null) { }
		app.StopAsync().Wait();
	}
}
