using UnityEngine;

public interface IOGStats
{
	bool LogEnabled { get; set; }

	void Init();

	OGStatsDb db { get; }
	/// <summary>
	/// Prints the stats.
	/// </summary>
	void PrintStats();
	/// <summary>
	/// The time in seconds since the app is launched for the first time.
	/// </summary>
	int AppTimeInSeconds { get; }
	/// <summary>
	/// The time in minutes since the app is launched for the first time.
	/// </summary>
	int AppTimeInMinutes { get; }
	/// <summary>
	/// The time in seconds since the current app session started.
	/// </summary>
	int SessionTimeInSeconds { get; }
	/// <summary>
	/// The time in minutes since the current app session started.
	/// </summary>
	int SessionTimeInMinutes { get; }
	/// <summary>
	/// On every second callback. You can use this to do stuff.
	/// </summary>
	OGStats.OnEverySecondDelegate onEverySecondDelegate { get; set; }
	/// <summary>
	/// Pairs with onEverySecondDelegate. Both are settable, so assigning with = replaces any
	/// handler already attached instead of adding to it.
	/// </summary>
	OGStats.OnEveryMinuteDelegate onEveryMinuteDelegate { get; set; }
}
