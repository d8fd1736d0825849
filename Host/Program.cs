// The example host: plays the part of Unity's player and of the person holding the phone. It starts the
// server stand-in on a free loopback port, points http_proxy at it, builds the scene, runs its first frame
// and then takes typed commands, one a line, until the input ends.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using UnityEngine;

public static class Program
{
	const string Usage = "Usage: Host game [--dev] [--server-data DIR] | Host sample NAME [--server-data DIR]";

	static int Main(string[] args)
	{
		if (args.Length == 0 || !(args[0] == "game" || args[0] == "sample" && args.Length > 1))
		{
			Console.Error.WriteLine(Usage);
			return 2;
		}

		int data = Array.IndexOf(args, "--server-data");
		WebApplication server = OGServer.Start(data >= 0 ? args[data + 1] : Path.Combine(AppContext.BaseDirectory, "data"));
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + OGServer.Port(server));

		if (args[0] == "game")
		{
			Driver.DevelopmentBuild |= args.Contains("--dev");
			Scenes.Game();
		}
		else if (typeof(GameMgr).Assembly.GetType(args[1]) == null)
		{
			Console.Error.WriteLine("No sample script named " + args[1] + ". " + Usage);
			return 2;
		}
		else
		{
			Driver.DevelopmentBuild = true;
			Scenes.Sample(args[1]);
		}
		Driver.Frame();

		string line;
		while ((line = Console.ReadLine()) != null) Commands.Run(line);

		// Leaving the app sends it to the background first.
		Driver.Pause(true);
		server.StopAsync().Wait();
		return 0;
	}
}

/// <summary>The typed commands. Each but wait, screen, pause and install runs one frame after it.</summary>
public static class Commands
{
	public static void Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1].Trim() : null;
		Console.WriteLine("> " + line.Trim());
		switch (words[0])
		{
			case "":
				return;
			case "tap":
				if (arg == null) { Driver.TapScreen(); return; }
				if (!Driver.Tap(arg)) Console.WriteLine("No active object named " + arg);
				break;
			case "wait":
				Driver.Wait(float.Parse(arg, CultureInfo.InvariantCulture));
				return;
			case "pause":
				Driver.Pause(true);
				return;
			case "resume":
				Driver.Pause(false);
				break;
			case "alert":
				com.rentelor.Alert.Answer(arg);
				break;
			case "type":
				Driver.Type(arg ?? "");
				break;
			case "install":
				com.rentelor.DeepLink.Install(arg);
				return;
			case "banner":
				com.mmedia.unity.MmediaAdPlugin.TapBanner();
				break;
			case "call":
				Call(arg);
				break;
			case "screen":
				Console.Write(Driver.PrintScene());
				return;
			default:
				Console.WriteLine("Unknown command. Commands: tap [NAME], wait SECONDS, pause, resume, alert INDEX, type TEXT, install PACKAGE, banner, call CLASS.METHOD, screen");
				return;
		}
		Driver.Frame();
	}

	/// <summary>A public parameterless method of a scene component or a singleton; prints what it returns.</summary>
	static void Call(string target)
	{
		int dot = target.LastIndexOf('.');
		Type type = typeof(GameMgr).Assembly.GetTypes().FirstOrDefault(t => t.Name == target.Substring(0, Math.Max(dot, 0)) && !t.IsNested);
		MethodInfo method = type?.GetMethod(target.Substring(dot + 1), Type.EmptyTypes);
		if (method == null)
		{
			Console.WriteLine("No public parameterless method " + target);
			return;
		}
		object instance = method.IsStatic ? null : UnityEngine.Object.FindObjectOfType(type)
			?? type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)?.GetValue(null);
		try
		{
			object result = method.Invoke(instance, null);
			if (method.ReturnType != typeof(void)) Console.WriteLine(result);
		}
		catch (TargetInvocationException e)
		{
			UnityEngine.Debug.LogException(e.InnerException);
		}
	}
}
