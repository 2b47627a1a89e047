/*
 * Exposes the static methods of LuaHelper to Lua scripts through xLua. __Register builds the
 * Lua-side type: an empty instance part, then a class table whose entries are the static wrapper
 * functions below, plus __CreateInstance as the constructor. Each wrapper reads its arguments by
 * position from the Lua stack, converts them with LuaAPI calls or the ObjectTranslator bound to
 * that Lua state, and calls the matching LuaHelper method. It then pushes any result and returns
 * how many values it pushed. Every wrapper catches exceptions and hands them to RaiseError, so a
 * C# failure surfaces in Lua as an ordinary Lua error instead of unwinding through native code.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
	/// <summary>
	/// Static glue class: it holds no state of its own, and every member works only on the Lua
	/// state passed in as L.
	/// </summary>
	public class LuaHelperWrap
	{
		/// <summary>
		/// Registration must run in this order: the object part (Begin then End) first, then the
		/// class part (Begin, all RegisterFunc calls, then End). The zero counts and null handlers
		/// in the object part mean a LuaHelper instance created from Lua exposes no instance
		/// members.
		/// </summary>
		public static void __Register(RealStatePtr L)
		{
			// The translator is looked up per Lua state, so each separate Lua environment converts
			// objects through its own translator.
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Type type = typeof(LuaHelper);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0);
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

			// Passing __CreateInstance here makes calling the class table from Lua route to that
			// constructor wrapper; the trailing zeros mean no static property getters or setters
			// are registered.
			Utils.BeginClassRegister(type, L, __CreateInstance, 49, 0, 0);
			// The string is the name Lua code calls; it can differ from the C# method name, so
			// renaming only the string changes the Lua-facing API and breaks existing scripts.
			Utils.RegisterFunc(L, Utils.CLS_IDX, "AddTimeHeap", _m_AddTimeHeap_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "DelTimer", _m_DelTimer_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "DestroyGameObject", _m_DestroyGameObject_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "InstiatantGameObject", _m_InstiatantGameObject_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "InstiatantPrefab", _m_InstiatantPrefab_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ResLoadAudio", _m_ResLoadAudio_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "IsObjIsNull", _m_IsObjIsNull_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "IsAnimaIsNull", _m_IsAnimaIsNull_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetOperatingServer", _m_GetOperatingServer_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetGameServer", _m_GetGameServer_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "AddEnumUIType", _m_AddEnumUIType_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "OpenUI", _m_OpenUI_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "CloseUI", _m_CloseUI_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "CloseUIAllAndBao", _m_CloseUIAllAndBao_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetUI", _m_GetUI_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetUIObj", _m_GetUIObj_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "SetParentTrf", _m_SetParentTrf_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "HideUI", _m_HideUI_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "LayerChangeUI", _m_LayerChangeUI_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "PoPwinShowProgram3", _m_PoPwinShowProgram3_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "PoPwinShowProgram1", _m_PoPwinShowProgram1_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "SetSizeWithCurrentAnchors", _m_SetSizeWithCurrentAnchors_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "SetNativeSizeImage", _m_SetNativeSizeImage_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ChangeTextLength", _m_ChangeTextLength_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetUnitString", _m_GetUnitString_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "SetDirect", _m_SetDirect_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetUnitAugment", _m_GetUnitAugment_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetChannelID", _m_GetChannelID_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "BindSpineCallBack", _m_BindSpineCallBack_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "PlayTopOnVideo", _m_PlayTopOnVideo_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "CloseMultiTouch", _m_CloseMultiTouch_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetTimeBySecond", _m_GetTimeBySecond_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "IphoneVibrate", _m_IphoneVibrate_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetPlatFormType", _m_GetPlatFormType_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ApplicationOpenURL", _m_ApplicationOpenURL_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetToggleName", _m_GetToggleName_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "rotateTexture2D", _m_rotateTexture2D_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "QuitLogin", _m_QuitLogin_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "NewSoundController", _m_NewSoundController_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "isNullAudioSource", _m_isNullAudioSource_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "NewGameObject", _m_NewGameObject_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "CleanMemory", _m_CleanMemory_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "UseDoubleArrayToNonRepeatedRandom", _m_UseDoubleArrayToNonRepeatedRandom_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "DoSize", _m_DoSize_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "AddCanvasDepth", _m_AddCanvasDepth_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "RemoveCanvasDepth", _m_RemoveCanvasDepth_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetPowNumber", _m_GetPowNumber_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "SetWidthAndHeight", _m_SetWidthAndHeight_xlua_st_);
			// Closes the class table; functions registered after this call would not be part of
			// it.
			Utils.EndClassRegister(type, L, translator);
		}

		/// <summary>
		/// Converts any caught exception into a Lua error whose message is the prefix plus
		/// ex.ToString(), so the exception type, message and .NET stack trace all reach the Lua
		/// side. luaL_error raises the error, and its int result is returned only to satisfy the
		/// lua_CSFunction signature.
		/// </summary>
		static int RaiseError(RealStatePtr L, Exception ex)
		{
			return LuaAPI.luaL_error(L, "c# exception:" + ex);
		}

		/// <summary>
		/// The attribute lets ahead-of-time compiled builds hand this static method to native Lua
		/// as a callback; the same holds for every wrapper below.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int __CreateInstance(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				// When Lua calls the class table, the table itself occupies slot 1, so a stack
				// height of exactly 1 means the constructor was called with no extra arguments.
				if (LuaAPI.lua_gettop(L) == 1)
				{
					translator.Push(L, new LuaHelper());
					return 1;
				}
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
			// Reached for any other argument count, for example LuaHelper(5), which leaves two
			// values on the stack.
			return LuaAPI.luaL_error(L, "invalid arguments to LuaHelper constructor!");
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_AddTimeHeap_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				// Arguments are read by position: slot 1 is time, 2 is count, 3 is the callback. A
				// non-numeric value in slots 1 or 2 reads as 0 under Lua's tointeger rules.
				int time = LuaAPI.xlua_tointeger(L, 1);
				int count = LuaAPI.xlua_tointeger(L, 2);
				// Wraps the Lua function in slot 3 as a LuaFunction, so the C# side can call back
				// into Lua later when the timer fires.
				LuaFunction func = (LuaFunction)translator.GetObject(L, 3, typeof(LuaFunction));
				// The returned id is pushed as an unsigned integer; Lua keeps it and later passes
				// it back to DelTimer, which reads it with the matching xlua_touint.
				LuaAPI.xlua_pushuint(L, LuaHelper.AddTimeHeap(time, count, func));
				return 1;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_DelTimer_xlua_st_(RealStatePtr L)
		{
			try
			{
				// Reads the id produced by AddTimeHeap from slot 1. The wrapper returns 0 because
				// nothing is pushed back to Lua.
				LuaHelper.DelTimer(LuaAPI.xlua_touint(L, 1));
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_DestroyGameObject_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				// The translator resolves the userdata in slot 1 to the C# GameObject it wraps; a
				// conversion failure or a failure inside the call ends up in the catch below.
				UnityEngine.GameObject obj = (UnityEngine.GameObject)translator.GetObject(L, 1, typeof(UnityEngine.GameObject));
				LuaHelper.DestroyGameObject(obj);
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_InstiatantGameObject_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				UnityEngine.GameObject obj = (UnityEngine.GameObject)translator.GetObject(L, 1, typeof(UnityEngine.GameObject));
				// The new object is pushed through the translator, so Lua receives a userdata
				// handle to the same C# GameObject.
				translator.Push(L, LuaHelper.InstiatantGameObject(obj));
				return 1;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_InstiatantPrefab_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				// lua_tostring also accepts a Lua number and yields its string form, so a numeric
				// path argument is converted rather than rejected.
				string path = LuaAPI.lua_tostring(L, 1);
				translator.Push(L, LuaHelper.InstiatantPrefab(path));
				return 1;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_ResLoadAudio_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				string path = LuaAPI.lua_tostring(L, 1);
				// The loaded asset is returned to Lua as a translator-wrapped object, the same way
				// as the prefab result above.
				translator.Push(L, LuaHelper.ResLoadAudio(path));
				return 1;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_IsObjIsNull_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				UnityEngine.GameObject body = (UnityEngine.GameObject)translator.GetObject(L, 1, typeof(UnityEngine.GameObject));
				// The C# bool maps directly to a Lua boolean.
				LuaAPI.lua_pushboolean(L, LuaHelper.IsObjIsNull(body));
				return 1;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_IsAnimaIsNull_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				UnityEngine.Animator anima = (UnityEngine.Animator)translator.GetObject(L, 1, typeof(UnityEngine.Animator));
				// Same pattern as IsObjIsNull, but slot 1 is resolved as an Animator.
				LuaAPI.lua_pushboolean(L, LuaHelper.IsAnimaIsNull(anima));
				return 1;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_GetOperatingServer_xlua_st_(RealStatePtr L)
		{
			try
			{
				// Takes no arguments; any values Lua passes are ignored.
				LuaAPI.lua_pushboolean(L, LuaHelper.GetOperatingServer());
				return 1;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_GetGameServer_xlua_st_(RealStatePtr L)
		{
			try
			{
				LuaAPI.lua_pushboolean(L, LuaHelper.GetGameServer());
				return 1;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_AddEnumUIType_xlua_st_(RealStatePtr L)
		{
			try
			{
				// The string from slot 1 is passed straight through, and nothing is returned to
				// Lua.
				LuaHelper.AddEnumUIType(LuaAPI.lua_tostring(L, 1));
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_OpenUI_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				string name = LuaAPI.lua_tostring(L, 1);
				int type = LuaAPI.xlua_tointeger(L, 2);
				// GetParams gathers every argument from slot 3 to the top of the stack into one
				// array. For example, OpenUI("Bag", 1, a, b) gives parameters = [a, b], and
				// OpenUI("Bag", 1) gives an empty array.
				object[] parameters = translator.GetParams<object>(L, 3);
				LuaHelper.OpenUI(name, type, parameters);
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_CloseUI_xlua_st_(RealStatePtr L)
		{
			try
			{
				LuaHelper.CloseUI(LuaAPI.lua_tostring(L, 1));
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_CloseUIAllAndBao_xlua_st_(RealStatePtr L)
		{
			try
			{
				// Takes a single string argument, like CloseUI, and returns nothing.
				LuaHelper.CloseUIAllAndBao(LuaAPI.lua_tostring(L, 1));
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_GetUI_xlua_st_(RealStatePtr L)
		{
			try
			{
				// Returns a boolean for the UI name in slot 1. GetUIObj below returns the object
				// itself.
				LuaAPI.lua_pushboolean(L, LuaHelper.GetUI(LuaAPI.lua_tostring(L, 1)));
				return 1;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_GetUIObj_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				string uiName = LuaAPI.lua_tostring(L, 1);
				// Whatever GetUIObj returns is pushed through the translator as a wrapped object.
				translator.Push(L, LuaHelper.GetUIObj(uiName));
				return 1;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_SetParentTrf_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				// Argument order matters: the parent is in slot 1 and the child transform in slot
				// 2.
				UnityEngine.Transform parent = (UnityEngine.Transform)translator.GetObject(L, 1, typeof(UnityEngine.Transform));
				UnityEngine.Transform trf = (UnityEngine.Transform)translator.GetObject(L, 2, typeof(UnityEngine.Transform));
				LuaHelper.SetParentTrf(parent, trf);
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_HideUI_xlua_st_(RealStatePtr L)
		{
			try
			{
				LuaHelper.HideUI(LuaAPI.lua_tostring(L, 1));
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_LayerChangeUI_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				UnityEngine.GameObject uiObj = (UnityEngine.GameObject)translator.GetObject(L, 1, typeof(UnityEngine.GameObject));
				// The layer is taken as an integer from slot 2.
				int layer = LuaAPI.xlua_tointeger(L, 2);
				LuaHelper.LayerChangeUI(uiObj, layer);
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_PoPwinShowProgram3_xlua_st_(RealStatePtr L)
		{
			try
			{
				LuaHelper.PoPwinShowProgram3(LuaAPI.lua_tostring(L, 1));
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_PoPwinShowProgram1_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				string str = LuaAPI.lua_tostring(L, 1);
				// The callback in slot 2 is kept as a LuaFunction, so LuaHelper can invoke Lua
				// code after the popup is shown.
				LuaFunction func = (LuaFunction)translator.GetObject(L, 2, typeof(LuaFunction));
				LuaHelper.PoPwinShowProgram1(str, func);
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_SetSizeWithCurrentAnchors_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				UnityEngine.RectTransform trf = (UnityEngine.RectTransform)translator.GetObject(L, 1, typeof(UnityEngine.RectTransform));
				// The dimension is passed on as a plain int. The size arrives as a Lua double and
				// is narrowed to float, so very precise values lose digits.
				int dimension = LuaAPI.xlua_tointeger(L, 2);
				float size = (float)LuaAPI.lua_tonumber(L, 3);
				LuaHelper.SetSizeWithCurrentAnchors(trf, dimension, size);
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_SetNativeSizeImage_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				// Slot 1 must hold a UnityEngine.UI.Image userdata.
				UnityEngine.UI.Image image = (UnityEngine.UI.Image)translator.GetObject(L, 1, typeof(UnityEngine.UI.Image));
				LuaHelper.SetNativeSizeImage(image);
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_ChangeTextLength_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				UnityEngine.UI.Text unityText = (UnityEngine.UI.Text)translator.GetObject(L, 1, typeof(UnityEngine.UI.Text));
				// The Text component is in slot 1 and the new string in slot 2.
				string str = LuaAPI.lua_tostring(L, 2);
				LuaHelper.ChangeTextLength(unityText, str);
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_GetUnitString_xlua_st_(RealStatePtr L)
		{
			try
			{
				int intValue = LuaAPI.xlua_tointeger(L, 1);
				// The second argument is read as an integer, not a boolean. A Lua true or false in
				// slot 2 therefore reads as 0, so Lua code must pass a number here, unlike
				// GetUnitAugment.
				int isNeedToK = LuaAPI.xlua_tointeger(L, 2);
				LuaAPI.lua_pushstring(L, LuaHelper.GetUnitString(intValue, isNeedToK));
				return 1;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_SetDirect_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				UnityEngine.GameObject gameOvj = (UnityEngine.GameObject)translator.GetObject(L, 1, typeof(UnityEngine.GameObject));
				UnityEngine.Vector3 pos;
				// Both vectors are read through the translator's Vector3 conversion: position from
				// slot 2 and rotation from slot 3.
				translator.Get(L, 2, out pos);
				UnityEngine.Vector3 rota;
				translator.Get(L, 3, out rota);
				LuaHelper.SetDirect(gameOvj, pos, rota);
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_GetUnitAugment_xlua_st_(RealStatePtr L)
		{
			try
			{
				// Hand-written overload dispatch: the argument count and the Lua types decide
				// which call form is used.
				int argCount = LuaAPI.lua_gettop(L);
				// A nil first argument is accepted in place of a string; lua_tostring then yields
				// null for it.
				bool firstIsString = LuaAPI.lua_isnil(L, 1) || LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TSTRING;

				// Two-argument form. For example, ("1200", false) lands here and passes false. The
				// second value must be a real Lua boolean, so ("1200", 1) does not match either
				// branch.
				if (argCount == 2 && firstIsString && LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TBOOLEAN)
				{
					string strValue = LuaAPI.lua_tostring(L, 1);
					bool isNeedToK = LuaAPI.lua_toboolean(L, 2);
					LuaAPI.lua_pushstring(L, LuaHelper.GetUnitAugment(strValue, isNeedToK));
					return 1;
				}
				// One-argument form: ("1200") lands here and isNeedToK defaults to true.
				if (argCount == 1 && firstIsString)
				{
					string strValue = LuaAPI.lua_tostring(L, 1);
					LuaAPI.lua_pushstring(L, LuaHelper.GetUnitAugment(strValue, true));
					return 1;
				}
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
			// Reached when no branch matched. A number in slot 1, such as GetUnitAugment(1200),
			// fails the string check and ends here rather than being converted.
			return LuaAPI.luaL_error(L, "invalid arguments to LuaHelper.GetUnitAugment!");
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_GetChannelID_xlua_st_(RealStatePtr L)
		{
			try
			{
				// The integer result is pushed as a Lua integer.
				LuaAPI.xlua_pushinteger(L, LuaHelper.GetChannelID());
				return 1;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_BindSpineCallBack_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				// The callback comes first, in slot 1, and is converted into a C# UnityAction
				// delegate that invokes the Lua function. The SkeletonAnimation is in slot 2.
				UnityEngine.Events.UnityAction callbackFunc = translator.GetDelegate<UnityEngine.Events.UnityAction>(L, 1);
				Spine.Unity.SkeletonAnimation skeletonAnimation = (Spine.Unity.SkeletonAnimation)translator.GetObject(L, 2, typeof(Spine.Unity.SkeletonAnimation));
				LuaHelper.BindSpineCallBack(callbackFunc, skeletonAnimation);
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_PlayTopOnVideo_xlua_st_(RealStatePtr L)
		{
			try
			{
				// The integer argument from slot 1 is passed straight through.
				LuaHelper.PlayTopOnVideo(LuaAPI.xlua_tointeger(L, 1));
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_CloseMultiTouch_xlua_st_(RealStatePtr L)
		{
			try
			{
				// Lua truthiness applies: nil and false read as false, while every other value,
				// including 0, reads as true.
				LuaHelper.CloseMultiTouch(LuaAPI.lua_toboolean(L, 1));
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_GetTimeBySecond_xlua_st_(RealStatePtr L)
		{
			try
			{
				// Seconds are read as a 64-bit integer, so large values are not truncated to int.
				// The formatted result goes back as a Lua string.
				long second = LuaAPI.lua_toint64(L, 1);
				LuaAPI.lua_pushstring(L, LuaHelper.GetTimeBySecond(second));
				return 1;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_IphoneVibrate_xlua_st_(RealStatePtr L)
		{
			try
			{
				// Takes no arguments and returns nothing to Lua.
				LuaHelper.IphoneVibrate();
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_GetPlatFormType_xlua_st_(RealStatePtr L)
		{
			try
			{
				// The platform code is returned to Lua as an integer.
				LuaAPI.xlua_pushinteger(L, LuaHelper.GetPlatFormType());
				return 1;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_ApplicationOpenURL_xlua_st_(RealStatePtr L)
		{
			try
			{
				// The URL string from slot 1 is forwarded unchanged.
				LuaHelper.ApplicationOpenURL(LuaAPI.lua_tostring(L, 1));
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_GetToggleName_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				UnityEngine.UI.ToggleGroup toggleGroup = (UnityEngine.UI.ToggleGroup)translator.GetObject(L, 1, typeof(UnityEngine.UI.ToggleGroup));
				// The ToggleGroup in slot 1 is resolved through the translator, and the name comes
				// back as a Lua string.
				LuaAPI.lua_pushstring(L, LuaHelper.GetToggleName(toggleGroup));
				return 1;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_rotateTexture2D_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				UnityEngine.Texture2D originalTexture = (UnityEngine.Texture2D)translator.GetObject(L, 1, typeof(UnityEngine.Texture2D));
				// Whatever rotateTexture2D returns is pushed as a wrapped object; the texture
				// passed in is only read by this wrapper.
				translator.Push(L, LuaHelper.rotateTexture2D(originalTexture));
				return 1;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_QuitLogin_xlua_st_(RealStatePtr L)
		{
			try
			{
				// Passes the string in slot 1 on and returns nothing.
				LuaHelper.QuitLogin(LuaAPI.lua_tostring(L, 1));
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_NewSoundController_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				// Takes no arguments; the new controller is pushed as a translator-wrapped object.
				translator.Push(L, LuaHelper.NewSoundController());
				return 1;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_isNullAudioSource_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				UnityEngine.GameObject obj = (UnityEngine.GameObject)translator.GetObject(L, 1, typeof(UnityEngine.GameObject));
				// Slot 1 is resolved as a GameObject, and the check's result is returned to Lua as
				// a boolean.
				LuaAPI.lua_pushboolean(L, LuaHelper.isNullAudioSource(obj));
				return 1;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_NewGameObject_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				string name = LuaAPI.lua_tostring(L, 1);
				// The name from slot 1 is used for the new object, which is pushed back to Lua.
				translator.Push(L, LuaHelper.NewGameObject(name));
				return 1;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_CleanMemory_xlua_st_(RealStatePtr L)
		{
			try
			{
				// Takes no arguments and returns nothing; it only triggers the helper.
				LuaHelper.CleanMemory();
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_UseDoubleArrayToNonRepeatedRandom_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				int size = LuaAPI.xlua_tointeger(L, 1);
				// The size is read from slot 1 as an integer, and the returned object is pushed
				// through the translator so Lua receives a wrapped value.
				translator.Push(L, LuaHelper.UseDoubleArrayToNonRepeatedRandom(size));
				return 1;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_DoSize_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				UnityEngine.Transform trs = (UnityEngine.Transform)translator.GetObject(L, 1, typeof(UnityEngine.Transform));
				// Slot 1 is resolved as a Transform and passed on.
				LuaHelper.DoSize(trs);
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_AddCanvasDepth_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				UnityEngine.GameObject go = (UnityEngine.GameObject)translator.GetObject(L, 1, typeof(UnityEngine.GameObject));
				// The GameObject is in slot 1 and the depth increment, as an integer, in slot 2.
				int addDepth = LuaAPI.xlua_tointeger(L, 2);
				LuaHelper.AddCanvasDepth(go, addDepth);
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_RemoveCanvasDepth_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				UnityEngine.GameObject go = (UnityEngine.GameObject)translator.GetObject(L, 1, typeof(UnityEngine.GameObject));
				// Takes only the GameObject and does not take a depth value like AddCanvasDepth.
				LuaHelper.RemoveCanvasDepth(go);
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_GetPowNumber_xlua_st_(RealStatePtr L)
		{
			try
			{
				// Both operands are narrowed from Lua doubles to float before the call, so the
				// result carries float precision even though it is pushed back as a Lua number.
				float n = (float)LuaAPI.lua_tonumber(L, 1);
				float p = (float)LuaAPI.lua_tonumber(L, 2);
				LuaAPI.lua_pushnumber(L, LuaHelper.GetPowNumber(n, p));
				return 1;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static int _m_SetWidthAndHeight_xlua_st_(RealStatePtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				UnityEngine.GameObject gameObject = (UnityEngine.GameObject)translator.GetObject(L, 1, typeof(UnityEngine.GameObject));
				// Width and height come from slots 2 and 3 and are narrowed from double to float.
				float w = (float)LuaAPI.lua_tonumber(L, 2);
				float h = (float)LuaAPI.lua_tonumber(L, 3);
				LuaHelper.SetWidthAndHeight(gameObject, w, h);
				return 0;
			}
			catch (Exception ex)
			{
				return RaiseError(L, ex);
			}
		}
	}
}
