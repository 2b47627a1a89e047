/*
 * Every 10 seconds, starting 1 second after Awake, creates the native helper object, logs its
 * battery level and Wi-Fi signal strength, and copies a fixed string to the clipboard.
 */
using UnityEngine;
using XLua;

public class AndroidUnityTools : MonoBehaviour
{
	private void Awake()
	{
		InvokeRepeating("UpdateUI", 1f, 10f);
	}

	private void UpdateUI()
	{
		AndroidJavaObject androidJavaObject = new AndroidJavaObject("com.tencent.tmgp.obrotia.AndroidUnityTools");
		LogUtil.debug(androidJavaObject.CallStatic<int>("BatteryLevel"));
		LogUtil.debug(androidJavaObject.CallStatic<int>("GetWIFISignalStrength"));
		androidJavaObject.CallStatic("copyTextToClipboard", "123123123123123");
	}
}
