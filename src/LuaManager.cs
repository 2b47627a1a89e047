using System;
using System.IO;
using UnityEngine;
using XLua;
using HotfixLoader;

/// <summary>
/// Lua 管理: makes the LuaEnv, registers the wraps, runs the entry script Main and calls Lua by dotted path.
/// A missing function or a Lua error is logged, not thrown into the caller.
/// </summary>
public class LuaManager : MonoBehaviour
{
    public static LuaManager Instance;

    /// <summary>
    /// Main has run; Lua can be called.
    /// </summary>
    public bool isFinish;

    private EnumScript scriptLoad;
    private LuaEnv luaEnv;

    void Awake()
    {
        Instance = this;
    }

    public void SetEnumScript(EnumScript _scriptLoad)
    {
        scriptLoad = _scriptLoad;
    }

    public void Init()
    {
        luaEnv = new LuaEnv();
        XLua.CSObjectWrap.LuaHelperWrap.__Register(luaEnv.L);
        XLua.CSObjectWrap.CommonToolWrap.__Register(luaEnv.L);
        XLua.CSObjectWrap.DataManagerWrap.__Register(luaEnv.L);
        luaEnv.AddLoader(LoadScript);
        try
        {
            luaEnv.DoString("require 'Main'", "Main");
            isFinish = true;
        }
        catch (Exception e)
        {
            Debug.LogError("Lua Main: " + e.Message);
        }
    }

    /// <summary>
    /// The folder the scripts are read from, ending in "/".
    /// </summary>
    private string ScriptFolder()
    {
        switch (scriptLoad)
        {
            case EnumScript.Download:
            default:
                // The folder LoadingPanel.CheckUpdateHotData writes into, by the same platform rule.
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    return Application.persistentDataPath + "/lua/";
                }
                return Application.streamingAssetsPath + "/lua/";
        }
    }

    /// <summary>
    /// require "a.b" reads a/b.lua from the script folder.
    /// </summary>
    private byte[] LoadScript(ref string filepath)
    {
        string path = ScriptFolder() + filepath.Replace('.', '/') + ".lua";
        if (!File.Exists(path))
        {
            return null;
        }
        filepath = path;
        return File.ReadAllBytes(path);
    }

    public void CallFunction(string path, params object[] args)
    {
        LuaFunction func = GetLuaVariable<LuaFunction>(path);
        if (func == null)
        {
            Debug.LogError("Lua function not found: " + path);
            return;
        }
        try
        {
            func.Call(args);
        }
        catch (Exception e)
        {
            Debug.LogError("Lua " + path + ": " + e.Message);
        }
        finally
        {
            func.Dispose();
        }
    }

    public void CallFunctionStr(string path, string arg)
    {
        CallFunction(path, arg);
    }

    /// <summary>
    /// The Lua value at a dotted path ("GuideManager.StepTargetName"); default when missing.
    /// </summary>
    public T GetLuaVariable<T>(string path)
    {
        try
        {
            return luaEnv.Global.GetInPath<T>(path);
        }
        catch (Exception e)
        {
            Debug.LogError("Lua " + path + ": " + e.Message);
            return default(T);
        }
    }
}
