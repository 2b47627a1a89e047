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

    // The folder the scripts are read from: EnumScript has only Download, the lua/ folder the loading screen updates.
    private string scriptFolder;
    private LuaEnv luaEnv;

    void Awake()
    {
        Instance = this;
    }

    public void SetEnumScript(EnumScript _scriptLoad)
    {
        scriptFolder = ResourceUtil.GetLocalPath() + "/lua/";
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
    /// require "a.b" reads a/b.lua from the script folder.
    /// </summary>
    private byte[] LoadScript(ref string filepath)
    {
        string path = scriptFolder + filepath.Replace('.', '/') + ".lua";
        return File.Exists(path) ? File.ReadAllBytes(path) : null;
    }

    public void CallFunction(string path, params object[] args)
    {
        try
        {
            LuaFunction func = GetLuaVariable<LuaFunction>(path);
            if (func == null)
            {
                Debug.LogError("Lua function not found: " + path);
                return;
            }
            using (func)
            {
                func.Call(args);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Lua " + path + ": " + e.Message);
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
        return luaEnv.Global.GetInPath<T>(path);
    }
}
