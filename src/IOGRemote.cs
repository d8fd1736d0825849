using Soltador.ButtonFlip;
using UnityEngine;

public interface IOGRemote
{
	bool LogEnabled { get; set; }

	/// <summary>
	/// If GameDb.RemoteConfig does not contain the game, call this method
	/// </summary>
	/// <param name="sku">Sku.</param>
	/// <param name="serverHost">Server host.</param>
	void Init(string sku, string serverHost);
	/// <summary>
	/// Only the live config is checked.
	/// </summary>
	/// <returns><c>true</c>, if offer download is called, <c>false</c> otherwise.</returns>
	bool DownloadLiveConfigIfNeeded();
	OGRemote.OnRemoteConfigRefreshedDelegate onRemoteConfigRefreshedDelegate { get; set; }
	/// <summary>
	/// Config is read-only here. It changes through DownloadLiveConfigIfNeeded, which checks only
	/// the live config, and onRemoteConfigRefreshedDelegate signals the refresh.
	/// </summary>
	RemoteConfig Config { get; }
}
