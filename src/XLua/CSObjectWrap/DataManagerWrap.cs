/*
 * Binds DataManager to Lua as both an object type and a class. __Register fills the instance
 * tables with four methods and with getter/setter pairs for the fields configBag and
 * onConfigLoadComplete. It then builds the class table with a constructor and GetInstance.
 * Instance callbacks take the DataManager from stack slot 1 and their arguments from slot 2
 * onward, so a call such as dm:AddConfigResource(id) arrives as [dm, id]. Each callback returns
 * how many values it pushed and reports any C# exception as a Lua error.
 */
using System;
using XLua.LuaDLL;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    public class DataManagerWrap
    {
	    /// <summary>
	    /// Delegates are cached in static fields so each is created only once and stays reachable
	    /// while Lua holds the native pointer to it.
	    /// </summary>
	    private static LuaDLL.lua_CSFunction clearFunc;
	    private static LuaDLL.lua_CSFunction addConfigResourceFunc;
	    private static LuaDLL.lua_CSFunction loadFunc;
	    private static LuaDLL.lua_CSFunction getStringByConfigIdFunc;
	    private static LuaDLL.lua_CSFunction getConfigBagFunc;
	    private static LuaDLL.lua_CSFunction getOnConfigLoadCompleteFunc;
	    private static LuaDLL.lua_CSFunction setConfigBagFunc;
	    private static LuaDLL.lua_CSFunction setOnConfigLoadCompleteFunc;
	    private static LuaDLL.lua_CSFunction createInstanceFunc;
	    private static LuaDLL.lua_CSFunction getInstanceFunc;
	
	    public DataManagerWrap()
	    {
		}
		
		
		public static void __Register(IntPtr L)
		{
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(DataManager);
			// The counts 0, 4, 2, 2 match what is registered before EndObjectRegister: no
			// metamethods, four methods, two getters and two setters. Keep them in step when
			// adding members.
			Utils.BeginObjectRegister(type, L, translator, 0, 4, 2, 2);
			
            if (clearFunc == null) {
				clearFunc = new LuaDLL.lua_CSFunction(_m_Clear);
			}
			// Entries under METHOD_IDX become instance methods, called from Lua with colon syntax
			// so that the object lands in slot 1.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Clear", clearFunc);
			
            if (addConfigResourceFunc == null) {
				addConfigResourceFunc = new LuaDLL.lua_CSFunction(_m_AddConfigResource);
			}
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddConfigResource", addConfigResourceFunc);
			
            if (loadFunc == null) {
				loadFunc = new LuaDLL.lua_CSFunction(_m_load);
			}
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "load", loadFunc);
			
            if (getStringByConfigIdFunc == null) {
				getStringByConfigIdFunc = new LuaDLL.lua_CSFunction(_m_getStringByConfigId);
			}
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "getStringByConfigId", getStringByConfigIdFunc);
			
            if (getConfigBagFunc == null) {
				getConfigBagFunc = new LuaDLL.lua_CSFunction(_g_get_configBag);
			}
			// Entries under GETTER_IDX and SETTER_IDX are keyed by field name. Reading
			// dm.configBag runs _g_get_configBag, and assigning dm.configBag runs
			// _s_set_configBag.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "configBag", getConfigBagFunc);
            if (getOnConfigLoadCompleteFunc == null) {
				getOnConfigLoadCompleteFunc = new LuaDLL.lua_CSFunction(_g_get_onConfigLoadComplete);
			}
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "onConfigLoadComplete", getOnConfigLoadCompleteFunc);
			
			
            if (setConfigBagFunc == null) {
				setConfigBagFunc = new LuaDLL.lua_CSFunction(_s_set_configBag);
			}
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "configBag", setConfigBagFunc);
            if (setOnConfigLoadCompleteFunc == null) {
				setOnConfigLoadCompleteFunc = new LuaDLL.lua_CSFunction(_s_set_onConfigLoadComplete);
			}
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "onConfigLoadComplete", setOnConfigLoadCompleteFunc);
			
            
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            if (createInstanceFunc == null) {
				createInstanceFunc = new LuaDLL.lua_CSFunction(__CreateInstance);
			}
			// Opens the class table with __CreateInstance as the constructor. GetInstance is the
			// only class-level function added before EndClassRegister.
			Utils.BeginClassRegister(type, L, createInstanceFunc, 2, 0, 0);
			
            if (getInstanceFunc == null) {
				getInstanceFunc = new LuaDLL.lua_CSFunction(_m_GetInstance_xlua_st_);
			}
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetInstance", getInstanceFunc);
			
			
			Utils.EndClassRegister(type, L, translator);
            
		}
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(IntPtr L)
        {
			try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				// A new DataManager is built only when exactly one value is on the stack. A call
				// with extra arguments falls through to the invalid-arguments error.
				if(LuaAPI.lua_gettop(L) == 1)
				{
					
					DataManager gen_ret = new DataManager();
					translator.Push(L, gen_ret);
                    
					return 1;
				}
				
			}
			catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
            return LuaAPI.luaL_error(L, "invalid arguments to DataManager constructor!");
            
        }
		
		
        
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetInstance_xlua_st_(IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                
                    // Nothing is read from the stack. The object returned by GetInstance is pushed
                    // through the translator, so Lua gets a value that uses the instance tables
                    // registered above.
                    DataManager gen_ret = DataManager.GetInstance(  );
                    translator.Push(L, gen_ret);
                    
                    
                    return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
        
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Clear(IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	// Slot 1 must hold the DataManager itself, which a colon call such as dm:Clear()
            	// supplies. FastGetCSObj reads the C# object stored behind that slot.
            	DataManager gen_to_be_invoked = (DataManager)translator.FastGetCSObj(L, 1);
                
                
                {
                    
                    gen_to_be_invoked.Clear(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_AddConfigResource(IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	DataManager gen_to_be_invoked = (DataManager)translator.FastGetCSObj(L, 1);
            
                // The first real argument sits in slot 2 because slot 1 is the object. For
                // dm:AddConfigResource("cfg") the stack is [dm, "cfg"], so _id is "cfg".
                string _id = LuaAPI.lua_tostring(L, 2);
                
                
                
                {
                    
                    gen_to_be_invoked.AddConfigResource( _id );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_load(IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	DataManager gen_to_be_invoked = (DataManager)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    
                    // Takes no arguments beyond the object and returns 0, so Lua receives no value
                    // from load.
                    gen_to_be_invoked.load(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_getStringByConfigId(IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	DataManager gen_to_be_invoked = (DataManager)translator.FastGetCSObj(L, 1);
            
                string _configId = LuaAPI.lua_tostring(L, 2);
                
                
                
                {
                    
                    // The ResourceInfo result is pushed through the translator as a C# object. The
                    // returned 1 tells Lua that one value is on the stack.
                    ResourceInfo gen_ret = gen_to_be_invoked.getStringByConfigId( _configId );
                    translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_configBag(IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	DataManager gen_to_be_invoked = (DataManager)translator.FastGetCSObj(L, 1);
                // The try block pushes but does not return, so the count of 1 comes from the
                // return after the catch. An exception ends in luaL_error instead.
                translator.Push(L, gen_to_be_invoked.configBag);
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_onConfigLoadComplete(IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	DataManager gen_to_be_invoked = (DataManager)translator.FastGetCSObj(L, 1);
                // Hands the field's current delegate value to the translator unchanged; no
                // delegate is created here.
                translator.Push(L, gen_to_be_invoked.onConfigLoadComplete);
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_configBag(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	DataManager gen_to_be_invoked = (DataManager)translator.FastGetCSObj(L, 1);
				// Slot 2 holds the value being assigned. An object that is not a ResourceBag makes
				// the cast throw, and the catch turns that into a Lua error.
				gen_to_be_invoked.configBag = (ResourceBag)translator.GetObject(L, 2, typeof(ResourceBag));
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_onConfigLoadComplete(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	DataManager gen_to_be_invoked = (DataManager)translator.FastGetCSObj(L, 1);
				// GetDelegate turns the Lua value in slot 2 into a System.Action, so a Lua
				// function can be assigned and later invoked from C# as that delegate.
				gen_to_be_invoked.onConfigLoadComplete = translator.GetDelegate<System.Action>(L, 2);
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Setters push nothing back, so they return 0.
            return 0;
        }
        
    }
}
