// Stand-in for the MobileAppTracking (MAT) SDK, an ad-tracking service that is not rebuilt: only the
// calls that OGMat makes, printing what the SDK would send.
using UnityEngine;

public static class MATBinding
{
	static string s_advertiserId, s_conversionKey, s_packageName;

	public static void Init(string advertiserId, string conversionKey)
	{
		s_advertiserId = advertiserId;
		s_conversionKey = conversionKey;
	}

	public static void SetPackageName(string packageName) { s_packageName = packageName; }

	/// <summary>The first session of an install is what MAT counts as the install.</summary>
	public static void MeasureSession()
	{
		Debug.Log("[MAT] Install measured: package=[ " + s_packageName + " ], advertiserId=[ " + s_advertiserId + " ], conversionKey=[ " + s_conversionKey + " ]");
	}
}
