/*
 * Exposes CommonTool's static helpers to Lua. __Register builds a class table holding a
 * constructor and seven class-level functions. Each function is a static callback that reads its
 * arguments from the Lua stack starting at index 1, calls the matching CommonTool method and
 * pushes any result back. No instance members are registered, so Lua reaches everything through
 * the class table rather than through an object. Every callback returns the number of values it
 * pushed (0 or 1) and turns a thrown C# exception into a Lua error.
 */
using System;
using XLua.LuaDLL;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    public class CommonToolWrap
    {
	    /// <summary>
	    /// Each delegate is created once and kept in a static field. This keeps it reachable while
	    /// Lua holds the native function pointer, and later __Register calls for other Lua states
	    /// reuse the same delegate.
	    /// </summary>
	    private static LuaDLL.lua_CSFunction createInstanceFunc;
	    private static LuaDLL.lua_CSFunction destroyAllChildsFunc;
	    private static LuaDLL.lua_CSFunction convertTimeStampToDateTimeFunc;
	    private static LuaDLL.lua_CSFunction getDateTimeFunc;
	    private static LuaDLL.lua_CSFunction convertStringToDateTimeFunc;
	    private static LuaDLL.lua_CSFunction dealNameFunc;
	    private static LuaDLL.lua_CSFunction setActiveGameobjectFunc;
	    private static LuaDLL.lua_CSFunction getInterChectFunc;
	
	    public CommonToolWrap()
	    {
		}
		
		
		public static void __Register(IntPtr L)
		{
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(CommonTool);
			// The object-side tables are opened and closed with all counts at zero, so CommonTool
			// gets no instance methods, getters or setters in Lua.
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0);
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            if (createInstanceFunc == null) {
				createInstanceFunc = new LuaDLL.lua_CSFunction(__CreateInstance);
			}
			// Opens the class table with __CreateInstance as its constructor. The seven
			// RegisterFunc calls under CLS_IDX that follow fill it until EndClassRegister closes
			// it.
			Utils.BeginClassRegister(type, L, createInstanceFunc, 8, 0, 0);
			
            if (destroyAllChildsFunc == null) {
				destroyAllChildsFunc = new LuaDLL.lua_CSFunction(_m_DestroyAllChilds_xlua_st_);
			}
			Utils.RegisterFunc(L, Utils.CLS_IDX, "DestroyAllChilds", destroyAllChildsFunc);
			
            if (convertTimeStampToDateTimeFunc == null) {
				convertTimeStampToDateTimeFunc = new LuaDLL.lua_CSFunction(_m_ConvertTimeStampToDateTime_xlua_st_);
			}
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ConvertTimeStampToDateTime", convertTimeStampToDateTimeFunc);
			
            if (getDateTimeFunc == null) {
				getDateTimeFunc = new LuaDLL.lua_CSFunction(_m_GetDateTime_xlua_st_);
			}
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetDateTime", getDateTimeFunc);
			
            if (convertStringToDateTimeFunc == null) {
				convertStringToDateTimeFunc = new LuaDLL.lua_CSFunction(_m_ConvertStringToDateTime_xlua_st_);
			}
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ConvertStringToDateTime", convertStringToDateTimeFunc);
			
            if (dealNameFunc == null) {
				dealNameFunc = new LuaDLL.lua_CSFunction(_m_DealName_xlua_st_);
			}
			Utils.RegisterFunc(L, Utils.CLS_IDX, "DealName", dealNameFunc);
			
            if (setActiveGameobjectFunc == null) {
				setActiveGameobjectFunc = new LuaDLL.lua_CSFunction(_m_SetActiveGameobject_xlua_st_);
			}
			Utils.RegisterFunc(L, Utils.CLS_IDX, "SetActiveGameobject", setActiveGameobjectFunc);
			
            if (getInterChectFunc == null) {
				getInterChectFunc = new LuaDLL.lua_CSFunction(_m_GetInterChect_xlua_st_);
			}
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetInterChect", getInterChectFunc);
			
			
			Utils.EndClassRegister(type, L, translator);
            
		}
		
		/// <summary>
		/// The attribute marks the method as a native callback, which ahead-of-time compiled Unity
		/// builds need for a static method handed to Lua as a function pointer.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(IntPtr L)
        {
			try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				// A new instance is created only when the stack holds exactly one value. Any other
				// count skips this block and ends in the invalid-arguments error below.
				if(LuaAPI.lua_gettop(L) == 1)
				{
					
					CommonTool gen_ret = new CommonTool();
					translator.Push(L, gen_ret);
                    
					return 1;
				}
				
			}
			catch(System.Exception gen_e) {
				// Converting the exception into a Lua error keeps it from crossing the native
				// boundary. luaL_error raises the error in Lua, so its return value only satisfies
				// the signature.
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
            return LuaAPI.luaL_error(L, "invalid arguments to CommonTool constructor!");
            
        }
		
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_DestroyAllChilds_xlua_st_(IntPtr L)
        {
            try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Argument 1 is fetched through the translator and cast to Transform. If it holds
                // an object of another type, the cast throws and the catch reports it as a Lua
                // error.
                UnityEngine.Transform _tran = (UnityEngine.Transform)translator.GetObject(L, 1, typeof(UnityEngine.Transform));
                
                    CommonTool.DestroyAllChilds( _tran );
                    
                    
                    // Returns 0 because nothing is pushed back to Lua.
                    return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
        
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ConvertTimeStampToDateTime_xlua_st_(IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                // The value is read as a 64-bit integer, so timestamps beyond the 32-bit int range
                // survive the crossing from Lua.
                long _timeStamp = LuaAPI.lua_toint64(L, 1);
                
                
                
                    System.DateTime gen_ret = CommonTool.ConvertTimeStampToDateTime( _timeStamp );
                    // The DateTime goes back through the translator because Lua has no native type
                    // for it. The returned 1 tells Lua that one value was pushed.
                    translator.Push(L, gen_ret);
                    
                    
                    return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
        
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetDateTime_xlua_st_(IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                // As in standard Lua, lua_tostring also accepts a number argument and yields its
                // string form.
                string _time = LuaAPI.lua_tostring(L, 1);
                
                
                
                    System.DateTime gen_ret = CommonTool.GetDateTime( _time );
                    translator.Push(L, gen_ret);
                    
                    
                    return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
        
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ConvertStringToDateTime_xlua_st_(IntPtr L)
        {
            try {
            
                string _time = LuaAPI.lua_tostring(L, 1);
                
                
                
                    string gen_ret = CommonTool.ConvertStringToDateTime( _time );
                    // A string result is pushed directly with lua_pushstring, so this method needs
                    // no translator lookup, unlike the DateTime-returning ones.
                    LuaAPI.lua_pushstring(L, gen_ret);
                    
                    
                    return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
        
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_DealName_xlua_st_(IntPtr L)
        {
            try {
            
                string _name = LuaAPI.lua_tostring(L, 1);
                
                
                
                    string gen_ret = CommonTool.DealName( _name );
                    LuaAPI.lua_pushstring(L, gen_ret);
                    
                    
                    return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
        
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetActiveGameobject_xlua_st_(IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                UnityEngine.GameObject _obj = (UnityEngine.GameObject)translator.GetObject(L, 1, typeof(UnityEngine.GameObject));
                // lua_toboolean follows Lua truthiness: nil and false give false, and everything
                // else, including 0, gives true. Omitting the second argument therefore passes
                // false.
                bool _isVisible = LuaAPI.lua_toboolean(L, 2);
                
                
                    CommonTool.SetActiveGameobject( _obj, _isVisible );
                    
                    
                    return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
        
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetInterChect_xlua_st_(IntPtr L)
        {
            try {
            
                
                
                    // No stack slot is read, so any arguments Lua passes are ignored. The bool
                    // result is pushed as a native Lua boolean.
                    bool gen_ret = CommonTool.GetInterChect(  );
                    LuaAPI.lua_pushboolean(L, gen_ret);
                    
                    
                    return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
    }
}
