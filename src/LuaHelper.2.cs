using System.Linq;
using UnityEngine;
using System;
using UnityEngine.UI;
using LibraryCsv;
using XLua;
using LibraryLANVENOR;
using System.Security.Cryptography.X509Certificates;
using DG.Tweening.Plugins.Options;
using UnityEngine.Events;
/// <summary>
/// LUA调用
/// </summary>
[LuaCallCSharp]
public class LuaHelper
{
	/// <summary>
	/// 添加定时器
	/// </summary>
	public static uint AddTimeHeap(int time, int count, XLua.LuaFunction func)
	{
		// Delegates to TimeHeapManager; the uint it returns is the key Lua must keep and later
		// pass to DelTimer to cancel this timer.
		return TimeHeapManager.AddTimeHeap(time, count, func);
	}

	/// <summary>
	/// 删除定时器
	/// </summary>
	public static void DelTimer(uint key)
	{
		TimeHeapManager.DelTimer(key);
	}

	/// <summary>
	/// 销毁
	/// </summary>
	public static void DestroyGameObject(GameObject obj)
	{
		// Unity's Destroy is deferred to the end of the frame, so the object still compares
		// non-null for the rest of the current frame.
		GameObject.Destroy(obj);
	}


	/// <summary>
	/// 创建GameObject类型,传入到lua的引用.(外部可直接使用)
	/// </summary>
	public static GameObject InstiatantGameObject(GameObject obj)
	{
		// Goes through PoolManager rather than Object.Instantiate, so the returned copy should be
		// released through the same manager.
		return PoolManager.Instiatant(obj);
	}


	public static GameObject InstiatantPrefab(string path)
	{
		return ResManager.InstiatantPrefab(path);
	}

	public static AudioClip ResLoadAudio(string path)
	{
		return ResManager.LoadAudio(path);
	}

	/// <summary>
	/// 判断body是否存在
	/// </summary>
	/// <returns></returns>
	public static bool IsObjIsNull(GameObject body)
	{
		// Uses Unity's overloaded ==, so an object destroyed on the C# side also reports true here
		// even if Lua still holds its reference.
		if (body == null)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// 判断动画是否存在
	/// </summary>
	public static bool IsAnimaIsNull(Animator anima)
	{
		// Despite the name, this returns true only when the Animator exists and has a controller;
		// it returns false for a missing Animator or controller.
		if (!anima)
			return false;
		if (anima.runtimeAnimatorController == null) return false;

		return true;
	}

	/// <summary>
	/// 获取运营服
	/// </summary>
	/// <returns></returns>
	public static bool GetOperatingServer()
	{
		return ConfigManager.GetOperatingServer();
	}

	/// <summary>
	/// 获取游戏服
	/// </summary>
	/// <returns></returns>
	public static bool GetGameServer()
	{
		return ConfigManager.GetGameServer();
	}

	/// <summary>
	/// 添加UI类型
	/// </summary>
	public static void AddEnumUIType(string name)
	{
		UIManager.AddEnumUIType(name);
	}

	/// <summary>
	/// 打开UI界面
	/// </summary>
	public static void OpenUI(string name, int type, params object[] parameters)
	{

		// parameters arrives from Lua as every argument after the second, packed into an object
		// array by the wrapper.
		UIManager.OpenUI(name, type, parameters);
	}

	/// <summary>
	/// 关闭UI界面(先打开，再关闭)
	/// </summary>
	public static void CloseUI(string name)
	{
		UIManager.CloseUI(name);
	}

	/// <summary>
	/// 关闭UI界面(先打开，再关闭)e
	/// </summary>
	public static void CloseUIAllAndBao(string name)
	{
		UIManager.CloseUIAllAndBao(name);
	}

	public static bool GetUI(string uiName)
	{
		return UIManager.GetUI(uiName);
	}

	public static GameObject GetUIObj(string uiName)
	{
		return UIManager.GetUIObj(uiName);
	}


	/// <summary>
	/// 设置父物体
	/// </summary>
	public static void SetParentTrf(Transform parent, Transform trf)
	{
		// SetParent with its default worldPositionStays keeps the world pose, so the local
		// position and scale are overwritten right after to snap the child onto the parent.
		trf.SetParent(parent);
		trf.localPosition = Vector3.zero;
		trf.localScale = Vector3.one;
		// All four components are zero here, which is not Quaternion.identity.
		trf.localRotation = new Quaternion(0f, 0f, 0f, 0f);
	}

	/// <summary>
	/// 隐藏某个样式
	/// </summary>
	/// <returns></returns>
	public static void HideUI(string uiName)
	{
		UIManager.HideUI(uiName);
	}

	/// <summary>
	/// Lua层修改Layer
	/// </summary>
	public static void LayerChangeUI(GameObject uiObj, int layer)
	{
		if (uiObj == null)
			return;
		// LayerChangeAll is an extension on Transform; the name suggests it reaches child objects
		// too.
		uiObj.transform.LayerChangeAll(layer);
	}



	/// <summary>
	/// 跳出自动显示窗口
	/// </summary>
	/// <param name="str"></param>
	public static void PoPwinShowProgram3(string str)
	{
		PopUpManager.MsgPopUp(str);
	}

	public static void PoPwinShowProgram1(string str, XLua.LuaFunction func)
	{
		PopUpManager.MsgPopUp(str, func, Color.white);
	}

	public static void SetSizeWithCurrentAnchors(RectTransform trf, int dimension, float size)
	{
		// dimension is cast straight to RectTransform.Axis: 0 is Horizontal, 1 is Vertical.
		trf.SetSizeWithCurrentAnchors((RectTransform.Axis)dimension, size);
	}

	/// <summary>
	/// 改image图片大小
	/// </summary>
	/// <param name="image"></param>
	public static void SetNativeSizeImage(Image image)
	{
		image.SetNativeSize();
	}
	/// <summary>
	/// 改单个文字长度
	/// </summary>
	/// <param name="unityText"></param>
	/// <param name="str"></param>
	public static void ChangeTextLength(Text unityText, string str)
	{
		unityText.ChangeTextLength(str);
	}

	/// <summary>
	/// 获取金币单位
	/// </summary>
	public static string GetUnitString(int intValue, int isNeedToK)
	{
		return MyTools.GetUnitString(intValue, isNeedToK);
	}

	/// <summary>
	/// 设置transform的localPosition和localRotation,PS:客户端和lua共用一套代码太难写了.所以特定出来
	/// </summary>
	public static void SetDirect(GameObject gameOvj, Vector3 pos, Vector3 rota)
	{
		gameOvj.transform.localPosition = pos;
		// rota is read as Euler angles in degrees, for example (0, 90, 0) turns the object a
		// quarter turn about Y.
		gameOvj.transform.localRotation = Quaternion.Euler(rota);
	}

	/// <summary>
	/// 获取金币单位
	/// </summary>
	public static string GetUnitAugment(string strValue, bool isNeedToK = true)
	{
		return MyTools.GetUnitAugment(strValue, isNeedToK);
	}

	/// <summary>
	///  获取渠道ID
	/// </summary>
	public static int GetChannelID()
	{
		return ChannelManager.GetChannelConst();
	}

	public static void BindSpineCallBack(UnityAction callbackFunc, Spine.Unity.SkeletonAnimation skeletonAnimation)
	{
		// Every call adds one more handler and nothing here removes it, so binding twice on the
		// same skeleton fires callbackFunc twice per Spine event.
		skeletonAnimation.state.Event += delegate (Spine.TrackEntry trackEntry, Spine.Event e)
		{
			// The handler ignores which track and event fired; any Spine event on this state
			// invokes the callback.
			if (callbackFunc != null)
			{
				callbackFunc();
			}
		};
	}



	/// <summary>
	/// 播放TopOn视频
	/// </summary>
	public static void PlayTopOnVideo(int adPosId)
	{
	}


	/// <summary>
	/// 关闭多点触摸
	/// </summary>
	public static void CloseMultiTouch(bool isClose)
	{
		// The isClose argument is not read; this line sets multiTouchEnabled to true.
		Input.multiTouchEnabled = true;
	}

	/// <summary>
	/// 时间转换(xx天 xx时 xx秒)
	/// </summary>
	public static string GetTimeBySecond(long second)
	{
		return MyTools.GetTimeBySecond(second);
	}

	/// <summary>
	/// 震动
	/// </summary>
	public static void IphoneVibrate()
	{
		ChannelManager.IphoneVibrate();
	}


	/// <summary>
	/// 获取平台Type
	/// </summary>
	public static int GetPlatFormType()
	{
		return (int)PlatFormTools.GetPlatFormType();
	}

	/// <summary>
	/// 打开链接
	/// </summary>
	/// <param name="url"></param>
	public static void ApplicationOpenURL(string url)
	{
		// Only a null url is filtered; an empty string is still passed on to Application.OpenURL.
		if (url != null)
		{
			Application.OpenURL(url);
		}
	}

	/// <summary>
	/// 获得Toggle的名字
	/// </summary>
	public static string GetToggleName(ToggleGroup toggleGroup)
	{
		// First() throws InvalidOperationException when no toggle in the group is on, and the
		// wrapper turns that into a Lua error.
		return toggleGroup.ActiveToggles().First().name;
	}

	public static Texture2D rotateTexture2D(Texture2D originalTexture)
	{
		return MyTools.rotateTexture2D(originalTexture);
	}

	public static void QuitLogin(string str)
	{
		// The steps run in order: close the lobby UI, close the loading UI, switch to the
		// LobbyLoading scene, then show str as a pop-up.
		UIManager.CloseUIAllAndBao("MainLobby");
		UIManager.CloseUI("GameLoading");
		ApplicationManager.JumpScene(ESceneType.LobbyLoading);
		PopUpManager.MsgPopUp(str);
	}

	public static GameObject NewSoundController()
	{
		return SoundManager.NewSoundController();
	}

	public static bool isNullAudioSource(GameObject obj)
	{
		return SoundManager.isNullAudioSource(obj);
	}

	public static GameObject NewGameObject(String name)
	{
		GameObject go = null;
		go = new GameObject(name);
		return go;
	}

	public static void CleanMemory()
	{
		// UnloadUnusedAssets runs asynchronously, so the GC.Collect after it does not wait for the
		// unload to finish.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	public static int[] UseDoubleArrayToNonRepeatedRandom(int size)
	{
		// Always returns the fixed array {1, 2}; size is not read.
		int[] result = new int[2] { 1, 2 };

		return result;
	}

	public static void DoSize(Transform trs)
	{
		// 遍历当前节点的所有子节点
		MyTools.fitSize(trs);
	}

	/*
		添加深度
	*/
	public static void AddCanvasDepth(GameObject go, int addDepth)
	{
		Canvas[] allObjs = go.transform.GetComponentsInChildren<Canvas>(true);
		foreach (Canvas obj in allObjs)
		{
			// overrideSorting must be on for a nested Canvas to use its own sortingOrder instead
			// of inheriting its parent's.
			obj.overrideSorting = true;
			// Adds to the current order rather than setting it, so calling twice with 5 on a
			// canvas at 10 leaves it at 20.
			obj.sortingOrder += addDepth;
		}
	}

	/*
		去除深度
	*/
	public static void RemoveCanvasDepth(GameObject go)
	{
		Canvas[] allObjs = go.transform.GetComponentsInChildren<Canvas>(true);
		foreach (Canvas obj in allObjs)
		{
			// Resets every child Canvas, including inactive ones, to order 0 whatever value it had
			// before AddCanvasDepth.
			obj.overrideSorting = false;
			obj.sortingOrder = 0;
		}
	}

	public static float GetPowNumber(float n, float p)
	{
		// Mathf.Pow already returns float, so the cast does not change the value; for example n =
		// 2 and p = 10 gives 1024.
		return (float)Mathf.Pow(n, p);
	}

	public static void SetWidthAndHeight(GameObject gameObject, float w, float h)
	{
		// Throws if gameObject has no RectTransform, because GetComponent then returns null.
		RectTransform rect = gameObject.GetComponent<RectTransform>();
		// sizeDelta equals the actual size only when the anchors coincide; with stretched anchors
		// it is an offset from the anchor rectangle.
		rect.sizeDelta = new Vector2(w, h);
	}

}
