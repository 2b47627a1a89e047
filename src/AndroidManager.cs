/*
 * Bridges the game to a native Android helper class. Awake creates the Java object, and both
 * screen methods ask its static hasCutout whether the display has a cutout. OnScreenAdapation
 * passes that flag to the AdaptiveIphone component on the Canvas's BlackMask child, while
 * getScreenAdapation stores it on UIManager. Regaining focus after a loss calls a Lua function
 * once Lua has finished loading.
 */
using System;
using UnityEngine;
using XLua;

public class AndroidManager : MonoBehaviour
{
	/// <summary>
	/// Static so the static OnScreenAdapation can reach it, and it stays null until an
	/// AndroidManager has run Awake.
	/// </summary>
	private static AndroidJavaObject androidObject;

	public bool isStart;

	private float firstBackTime;

	private float secondBackTime;

	private int backCount;

	public static bool isNotchEnable;

	private void Awake()
	{
		androidObject = new AndroidJavaObject("com.tencent.tmgp.obrotia.AndroidUnityTools");
	}

	/// <summary>
	/// Counts "back" orders. The first stores its time in firstBackTime, and the second stores
	/// secondBackTime and resets the count to 0.
	/// </summary>
	public void callback(string order)
	{
		LogUtil.debug("order::" + order);
		if (order.Equals("back"))
		{
			LogUtil.debug("back");
			backCount++;
			if (backCount == 1)
			{
				firstBackTime = Time.time;
			}
			if (backCount == 2)
			{
				secondBackTime = Time.time;
				if (secondBackTime - firstBackTime <= 2f)
				{
					backCount = 0;
				}
				else
				{
					backCount = 0;
				}
			}
		}
		if (order.Equals("home"))
		{
			LogUtil.debug("home");
		}
	}

	public void QuitGame()
	{
		Application.Quit();
	}

	public static void OnScreenAdapation()
	{
		isNotchEnable = androidObject.CallStatic<bool>("hasCutout");
		LogUtil.debug("isNotchEnable:" + isNotchEnable);
		GameObject gameObject = GameObject.Find("Canvas");
		AdaptiveIphone adaptiveIphone = DisplayUtil.GetChild(gameObject, "BlackMask", true).GetComponent<AdaptiveIphone>();
		adaptiveIphone.AndroidScreenAdaptive(isNotchEnable);
	}

	public void getScreenAdapation()
	{
		Singleton<UIManager>.Instance.isHaveLiuHaiSceen = androidObject.CallStatic<bool>("hasCutout");
		LogUtil.debug("isNotchEnable:" + isNotchEnable);
	}

	private void OnApplicationFocus(bool isFocus)
	{
		if (!isFocus)
		{
			// Nothing in this class clears isStart, so after the first focus loss every regain of
			// focus makes the Lua call.
			isStart = true;
			LogUtil.debug("切出游戏时......................");
			return;
		}
		if (isStart && LuaManager.Instance.isFinish)
		{
			LuaManager.Instance.CallFunction("GameHelper.SwitchTheBackground");
		}
		LogUtil.debug("切回游戏时......................");
	}
}
