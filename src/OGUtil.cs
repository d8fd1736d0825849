using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Helpers shared by the OG plugins.
/// </summary>
public static class OGUtil
{
	/// <summary>
	/// 1st, 2nd, 3rd, 4th ... 11th, 12th, 13th ... 21st, 22nd.
	/// </summary>
	public static string Ordinal(int number)
	{
		int lastTwoDigits = number % 100;
		if (lastTwoDigits >= 11 && lastTwoDigits <= 13)
		{
			return number + "th";
		}

		switch (number % 10)
		{
			case 1: return number + "st";
			case 2: return number + "nd";
			case 3: return number + "rd";
			default: return number + "th";
		}
	}

	/// <summary>
	/// PadZero(1, 3) gives "001".
	/// </summary>
	public static string PadZero(int value, int digits)
	{
		return value.ToString().PadLeft(digits, '0');
	}

	/// <summary>
	/// The first bucket not below the value, e.g. 37 in { 5, 10, 20, 30, 40 } gives 40; a value above
	/// every bucket gives the last bucket.
	/// </summary>
	public static int RoundUpToNearestNumber(int value, int[] buckets)
	{
		foreach (int bucket in buckets)
		{
			if (value <= bucket)
			{
				return bucket;
			}
		}
		return buckets[buckets.Length - 1];
	}

	/// <summary>
	/// The XmlSerializer text of the object's own type, as a StringWriter gives it (utf-16 declaration),
	/// or "null". With logEnabled the title and the text are logged too.
	/// </summary>
	public static string ConvertObjectToXmlString<T>(T obj, string title = null, bool logEnabled = false)
	{
		string xmlString = "null";
		if (obj != null)
		{
			XmlSerializer serializer = new XmlSerializer(obj.GetType());
			StringWriter writer = new StringWriter();
			serializer.Serialize(writer, obj);
			xmlString = writer.ToString();
		}

		if (logEnabled)
		{
			Debug.Log("[OGUtil] " + title + ":\n" + xmlString + "\n");
		}
		return xmlString;
	}

	/// <summary>
	/// Shows the text on the backdoor panel's status line, and logs it.
	/// </summary>
	public static void SendStatusToBackdoor(string status)
	{
		Debug.Log("[OGBackdoor] Status: " + status);
		Singleton<OGBackdoor>.Instance.SetStatus(status);
	}

	public static void SendStatusWaitingToBackdoor()
	{
		SendStatusToBackdoor("Please wait ...");
	}
}
