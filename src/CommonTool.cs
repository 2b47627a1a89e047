/*
 * Static helpers for clearing a transform's children, converting timestamps to dates, shortening
 * names, toggling objects and checking whether the network is reachable.
 */
using System;
using UnityEngine;

public class CommonTool
{
	public static void DestroyAllChilds(Transform transParent)
	{
		if (transParent != null)
		{
			while (transParent.childCount > 0)
			{
				// DestroyImmediate lowers childCount at once, which lets the loop end. A deferred
				// Destroy would leave the count unchanged.
				UnityEngine.Object.DestroyImmediate(transParent.GetChild(transParent.childCount - 1).gameObject);
			}
		}
	}

	public static DateTime ConvertTimeStampToDateTime(long timeStamp)
	{
		DateTime d = new DateTime(1970, 1, 1, 0, 0, 0);
		long ticks = d.Ticks;
		// The stamp is in milliseconds (10,000 ticks each) and 8 hours are added, so 1000 gives
		// 1970-01-01 08:00:01.
		DateTime dateTime = new DateTime(ticks + timeStamp * 10000);
		return dateTime.AddHours(8.0);
	}

	public static DateTime GetDateTime(string timeStamp)
	{
		DateTime d = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
		// Here the string is read as 100-nanosecond ticks, not milliseconds, and added to the
		// epoch in local time.
		return d.Add(new TimeSpan(long.Parse(timeStamp)));
	}

	public static string ConvertStringToDateTime(string timeStamp)
	{
		DateTime dateTime = CommonTool.ConvertTimeStampToDateTime(long.Parse(timeStamp));
		return dateTime.ToString("yyyy-MM-dd HH:mm:ss");
	}

	public static string DealName(string str)
	{
		if (!string.IsNullOrEmpty(str) && str.Length > 4)
		{
			// Strings longer than 4 characters are cut to 4 plus "..": "abcdef" becomes "abcd..",
			// while "abcd" stays as it is.
			str = str.Substring(0, 4) + "..";
		}
		return str;
	}

	public static void SetActiveGameobject(GameObject obj, bool isTrueOrFalse)
	{
		if (obj != null && obj.transform != null)
		{
			obj.SetActive(isTrueOrFalse);
		}
	}

	public static bool GetInterChect()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			return false;
		}
		return true;
	}
}
