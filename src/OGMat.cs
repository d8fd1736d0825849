/*
 * Sends a MobileAppTracking install session. Init only sets a flag. SendAppInstallEvent warns and
 * returns until Init has run, then picks the advertiser id and conversion key for the platform,
 * initialises MATBinding with them, sets the bundle id and measures a session.
 */
using UnityEngine;

/// <summary>
/// MobileAppTracking install tracking. SendAppInstallEvent picks the ids of the running platform.
/// </summary>
public class OGMat : Singleton<OGMat>, IOGMat
{
	private bool m_logEnabled;
	private bool m_initCompleted;

	public bool LogEnabled
	{
		get { return m_logEnabled; }
		set { m_logEnabled = value; }
	}

	public void Init()
	{
		m_initCompleted = true;

		if (m_logEnabled)
		{
			Debug.Log("[OGMat] Init Successful!\n");
		}
	}

	public void SendAppInstallEvent(string bundleId, string iosAdvertiserId, string iosConversionKey, string androidAdvertiserId, string androidConversionKey)
	{
		if (!m_initCompleted)
		{
			Debug.LogWarning("[OGMat] Please call OGMat.Instance.Init() first before using.");
			return;
		}

		// Every platform except Android, the editor included, uses the iOS pair.
		string advertiserId = iosAdvertiserId;
		string conversionKey = iosConversionKey;
		if (Application.platform == RuntimePlatform.Android)
		{
			advertiserId = androidAdvertiserId;
			conversionKey = androidConversionKey;
		}

		// MATBinding is initialised again with the chosen pair on every send.
		MATBinding.Init(advertiserId, conversionKey);
		MATBinding.SetPackageName(bundleId);
		MATBinding.MeasureSession();

		if (m_logEnabled)
		{
			Debug.LogFormat("[OGMat] SendAppInstallEvent() :: Install event sent. bundleId=[ {0} ], advertiserId=[ {1} ], conversionKey=[ {2} ]\n", bundleId, advertiserId, conversionKey);
		}
	}
}
