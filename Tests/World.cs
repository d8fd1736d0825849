// The engine stand-in is one world per process and the code keeps its managers and paths in static fields,
// so each test runs in a world of its own: the game, the host and the tests are loaded afresh into a new
// AssemblyLoadContext (fresh static state, as a new process of the app), with a fresh data folder. A test
// with more than one start runs each start in a new context on the same data folder. The server stand-in
// runs once for the test process, on a copy of its data folder.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
	static WebApplication s_server;

	public static string ServerData { get { return Environment.GetEnvironmentVariable("OG_TEST_SERVER_DATA"); } }
	/// <summary>Which start of the test this world is, from 1.</summary>
	public static int Start { get { return int.Parse(Environment.GetEnvironmentVariable("OG_TEST_START")); } }

	/// <summary>
	/// In the test runner: runs the calling test in fresh worlds, once a start, and returns true. Inside such
	/// a world: returns false, and the test goes on.
	/// </summary>
	public static bool Elsewhere(object test, int starts = 1, [CallerMemberName] string method = null)
	{
		if (AssemblyLoadContext.GetLoadContext(test.GetType().Assembly) != AssemblyLoadContext.Default) return false;
		if (s_server == null)
		{
			string data = Folder("og-server");
			foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data"), "*", SearchOption.AllDirectories))
			{
				string copy = Path.Combine(data, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "data"), file));
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.Copy(file, copy);
			}
			s_server = OGServer.Start(data);
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + OGServer.Port(s_server));
			Environment.SetEnvironmentVariable("OG_TEST_SERVER_DATA", data);
		}
		Environment.SetEnvironmentVariable("OG_DATA_PATH", Folder("og-test"));
		for (int start = 1; start <= starts; start++)
		{
			Environment.SetEnvironmentVariable("OG_TEST_START", start.ToString());
			Type type = new Context().LoadFromAssemblyPath(test.GetType().Assembly.Location).GetType(test.GetType().FullName);
			try { type.GetMethod(method).Invoke(Activator.CreateInstance(type), null); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}
		return true;
	}

	static string Folder(string prefix)
	{
		string folder = Path.Combine(Path.GetTempPath(), prefix + "-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	sealed class Context : AssemblyLoadContext
	{
		protected override Assembly Load(AssemblyName name)
		{
			return name.Name == "Game" || name.Name == "Host" || name.Name == "Tests"
				? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"))
				: null;
		}
	}
}

/// <summary>The player's part in a test world: the host's own scenes and commands.</summary>
public static class Play
{
	public static void Game(bool developmentBuild = false)
	{
		Driver.Echo = false;
		Driver.DevelopmentBuild = developmentBuild;
		Scenes.Game();
		Driver.Frame();
	}

	public static void Sample(string name)
	{
		Driver.Echo = false;
		Driver.DevelopmentBuild = true;
		Scenes.Sample(name);
		Driver.Frame();
	}

	public static void Commands(params string[] lines)
	{
		foreach (string line in lines) global::Commands.Run(line);
	}

	/// <summary>The log lines since the mark, and a new mark.</summary>
	public static string Log(ref int mark)
	{
		string text = string.Join("\n", Driver.Log.Skip(mark));
		mark = Driver.Log.Count;
		return text;
	}

	public static string Log() { return string.Join("\n", Driver.Log); }

	public static int Count(string text) { return Driver.Log.Count(line => line.Contains(text)); }

	public static T Find<T>(string name) { return Driver.Find(name).GetComponent<T>(); }

	/// <summary>The active platform that shows this number.</summary>
	public static SObstacle Platform(string number)
	{
		return BLevelManager.instance.GetComponentsInChildren<SObstacle>().First(p => p.m_textmeshScore.text == number);
	}
}
