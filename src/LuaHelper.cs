/*
 * Gives Lua scripts static entry points into Unity and the game's own managers. Most methods are
 * thin pass-throughs: UI calls go to the UIManager singleton, popups go to GameController.popwin,
 * and timers go to TimerHeap. A few methods carry real logic: text wrapping, letter shifting,
 * direction angles, timestamp formatting, texture rotation and shuffled number arrays. No state is
 * shared between calls, so Lua may call the methods in any order.
 */
using System;
using Game;
using UnityEngine;
using LuaInterface;
using UnityEngine.UI;
using System.Linq;
using System.Text;
using Spine.Unity;
using UnityEngine.Events;
using UnityEngine.Assertions.Must;
using XLua;
using DG.Tweening;

/// <summary>
/// Lua API接口
/// </summary>
[LuaCallCSharp]
public class LuaHelper
{
    public LuaHelper()
    {
    }

    /// <summary>
    /// 添加定时器
    /// </summary>
    /// <param name="time">Time.</param>
    /// <param name="interval">Interval.</param>
    /// <param name="luafunc">Lua function.</param>
    public static uint AddTimeHeap(int time, int interval, XLua.LuaFunction luafunc)
    {
        // Lua passes plain ints, and time is cast to uint. The returned id is the handle DelTimer
        // needs to cancel this timer. The wrapper checks luafunc on every tick, so a null function
        // gives a timer that does nothing.
        return TimerHeap.AddTimer((uint)time, interval, () =>
        {
            if (luafunc != null)
            {
                luafunc.Call();
            }
        });
    }

    public static void DelTimer(uint Index)
    {
        TimerHeap.DelTimer(Index);
    }

    /// <summary>
    /// 销毁指定物体
    /// </summary>
    /// <param name="obj"></param>
    public static void DestroyGameObject(GameObject obj)
    {
        // Unity destroys the object at the end of the current frame, not at once. Setting the
        // parameter to null below only clears this local copy; Lua's own reference still points at
        // the now-destroyed object.
        GameObject.Destroy(obj);
        obj = null;
    }

    /// <summary>
    /// 实例化物体
    /// </summary>
    /// <returns>The instiatant game object.</returns>
    /// <param name="obj">Object.</param>
    public static GameObject InstiatantGameObject(GameObject obj)
    {
        return GameObject.Instantiate(obj);
    }

    /// <summary>
    /// 通过预设路径实例化GameObject
    /// </summary>
    /// <returns>The instiatant prefab.</returns>
    /// <param name="path">Path.</param>
    public static GameObject InstiatantPrefab(string path)
    {
        if (string.IsNullOrEmpty(path))
            return null;
        // Resources.Load looks under a Resources folder. If the path does not resolve, or the
        // asset is not a GameObject, null is returned.
        UnityEngine.Object prefab = Resources.Load(path);
        var obj = prefab != null ? GameObject.Instantiate(prefab) as GameObject : null;
        return obj;
    }

    /// <summary>
    /// 通过预设路径实例化Audio
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static AudioClip ResLoadAudio(string path)
    {
        AudioClip audio = null;
        UnityEngine.Object obj = Resources.Load(path);
        if (obj != null)
            audio = GameObject.Instantiate(obj) as AudioClip;
        return audio;
    }

    /// <summary>
    /// 判断物体是否为空
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static bool IsObjIsNull(GameObject go)
    {
        bool result = false;
        // This uses Unity's bool conversion, which is false for null and for destroyed objects.
        // The method returns true when the object is alive.
        if (go)
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// 判断动画是否为空
    /// </summary>
    /// <param name="anima"></param>
    /// <returns></returns>
    public static bool IsAnimaIsNull(Animator anima)
    {
        bool result = false;
        // Unity overloads the != operator, so a destroyed Animator also compares equal to null
        // here. The method returns true only for a live Animator.
        if (anima != null)
        {
            result = true;
        }
        return result;
    }

    public static bool GetOperatingServer()
    {
        return HttpURLStatus.GetZenvaLorUrlStatus();
    }

    /// <summary>
    /// 获取是开发服还是线上服
    /// </summary>
    /// <returns></returns>
    public static bool GetGameServer()
    {
        return GameMain.OpenDevelop;
    }

    private static Action rx;
    public static void AddEnumUIType(string uiName)
    {
        Singleton<UIManager>.Instance.AddEnumUIType(uiName);
    }


    #region --UI管理器--

    /// <summary>
    /// 打开指定UI
    /// 参数0:UI名字
    /// 参数1:是否先关闭UI
    /// </summary>
    /// <param name="name"></param>
    public static void OpenUI(string name, int isShow, params object[] _params)
    {
        // isShow 0 opens without closing first, and 1 closes first. Any other value does nothing.
        // An empty _params array goes to the overload without extra arguments.
        if (isShow == 0)
        {
            if (_params.Length == 0)
            {
                Singleton<UIManager>.Instance.OpenUI(name, false);
            }
            else
            {
                Singleton<UIManager>.Instance.OpenUI(name, false, _params);
            }
        }
        else if (isShow == 1)
        {
            if (_params.Length == 0)
            {
                Singleton<UIManager>.Instance.OpenUI(name, true);
            }
            else
            {
                Singleton<UIManager>.Instance.OpenUI(name, true, _params);
            }
        }

    }

    /// <summary>
    /// 关闭指定UI
    /// 参数1:UI名字
    /// </summary>
    /// <param name="name"></param>
    public static void CloseUI(string name)
    {
        Singleton<UIManager>.Instance.CloseUI(name);
    }

    /// <summary>
    /// 打开UI且关闭所有UI
    /// 参数1:UI名字
    /// </summary>
    /// <param name="name"></param>
    public static void CloseUIAllAndBao(string name)
    {
        Singleton<UIManager>.Instance.CloseUIAllAndBao(name);
    }


    /// <summary>
    /// Returns true when UIManager currently holds a GameObject registered under this name.
    /// </summary>
    public static bool GetUI(string name)
    {
        bool result = false;

        GameObject go = Singleton<UIManager>.Instance.GetUIGameObject(name);
        if (go != null)
        {
            result = true;
        }

        return result;
    }

    public static GameObject GetUIObj(string name)
    {
        GameObject go = Singleton<UIManager>.Instance.GetUIGameObject(name);
        return go;
    }

    /// <summary>
    /// 设置父子关系
    /// </summary>
    /// <param name="child"></param>
    /// <param name="parent"></param>
    public static void SetParentTrf(Transform child, Transform parent)
    {
        if (child == null || parent == null)
            return;
        child.SetParent(parent);
    }

    /// <summary>
    /// 隐藏指定UI
    /// </summary>
    /// <param name="name"></param>
    public static void HideUI(string name)
    {
        var go = Singleton<UIManager>.Instance.GetUIGameObject(name);
        if (go != null)
        {
            // A Lua-driven panel is tried first. Otherwise the code falls back to a component
            // whose type name equals the UI name, treated as BaseUI. If neither exists, nothing is
            // hidden.
            LuaBaseUI ll = go.GetComponent<LuaBaseUI>();
            if (ll != null)
                ll.hide();
            else
            {
                var bb = go.GetComponent(name) as BaseUI;
                if (bb != null)
                {
                    bb.hide();
                }
            }
        }
    }

    /// <summary>
    /// 改变UI所在层
    /// </summary>
    /// <param name="go"></param>
    /// <param name="uiLayer"></param>
    public static void LayerChangeUI(GameObject go, int uiLayer)
    {
        // The int is cast without a range check, so the caller must pass a value that EnumLayer
        // defines.
        EnumLayer layer = (EnumLayer)uiLayer;
        Singleton<UIManager>.Instance.LayerChange(go, layer);
    }

    /// <summary>
    /// 响应界面
    /// </summary>
    /// <param name="message"></param>
    public static void PoPwinShowProgram3(string message)
    {
        GameController.popwin.ShowProgram1(message, null);
    }

    /// <summary>
    /// 响应界面
    /// </summary>
    /// <param name="message"></param>
    public static void PoPwinShowProgram1(string message, XLua.LuaFunction function1)
    {
        // function1 must be a non-null Lua function, because Cast is called on it directly.
        // PoPwinShowProgram3 is the variant with no callback.
        GameController.popwin.ShowProgram1(message, function1.Cast<Action>());
    }

    #endregion
    #region --功能模块--
    /// <summary>
    /// 设置UI组件尺寸
    /// </summary>
    /// <param name="rtrf"></param>
    /// <param name="axisEnum"></param>
    /// <param name="value"></param>
    public static void SetSizeWithCurrentAnchors(RectTransform rtrf, int axisEnum, float value)
    {
        // axisEnum maps to RectTransform.Axis: 0 is Horizontal and 1 is Vertical.
        rtrf.SetSizeWithCurrentAnchors((RectTransform.Axis)axisEnum, value);
    }

    /// <summary>
    /// 设置Image组件的尺寸适配
    /// </summary>
    /// <param name="img"></param>
    public static void SetNativeSizeImage(Image img)
    {
        img.SetNativeSize();
    }


    /// <summary>
    /// 设置字符的长度
    /// </summary>
    /// <param name="text"></param>
    /// <param name="textContent"></param>
    public static void ChangeTextLength(Text text, string textContent)
    {
        // Length is measured in bytes under Encoding.Default, not in characters. Characters that
        // take more than one byte therefore use up the 40-byte budget faster.
        int createdLength = System.Text.Encoding.Default.GetBytes(textContent).Length;
        char[] likeCharArray = textContent.ToCharArray();
        string resultString = string.Empty;
        if (createdLength > 40)
        {
            int currentLength = 0;
            int geshi = 0;
            // The loop stops once the running byte total exceeds 40. With one-byte characters and
            // a 50-character string, it counts 41 characters, so geshi is 41 and the break goes in
            // at index 39.
            for (int i = 0; i < likeCharArray.Length; i++)
            {
                if (currentLength > 40)
                    break;
                currentLength += System.Text.Encoding.Default.GetBytes(likeCharArray[i].ToString()).Length;
                geshi++;
            }
            resultString = textContent.Insert(geshi - 2, "\n");
        }
        else
            resultString = textContent;
        // Trim removes leading and trailing whitespace, including a newline that lands at either
        // end.
        text.text = resultString.Trim();
    }



    /// <summary>
    /// 字符串ascii码转换,Ascii码有128个字符，而char的值可以从0到65535
    /// </summary>
    /// <param name="ascii1"></param>
    /// <param name="ascii2"></param>
    public static string GetUnitString(int ascii1, int ascii2)
    {
        string result = string.Empty;

        // Only codes 65 to 90, the ASCII capitals A to Z, are accepted. If either code is outside
        // that range, an empty string is returned. For example, 65 and 66 give "AB".
        if ((ascii1 < 65 || ascii1 > 90) || (ascii2 < 65 || ascii2 > 90))
        {
            return result;
        }

        result = Convert.ToChar(ascii1).ToString() + Convert.ToChar(ascii2).ToString();
        return result;
    }

    /// <summary>
    /// 计算方向
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="a1"></param>
    /// <param name="a2"></param>
    public static void SetDirect(GameObject obj, Vector3 a1, Vector3 a2)
    {
        // Vector3.Angle is unsigned (0 to 180), so the angle is negated when v points below the
        // x-axis, giving a signed angle. Adding 180 turns the object to face from a2 back toward
        // a1. For example, with a1 at (0,0) and a2 at (0,1), the angle is 90 and the z rotation is
        // 270.
        Vector3 v = a2 - a1;
        float angle = Vector3.Angle(Vector3.right, v);
        if (v.y < 0)
        {
            angle = -angle;
        }

        obj.transform.localRotation = Quaternion.Euler(0f, 0f, angle + 180);
    }

    /// <summary>
    /// 改变字母
    /// </summary>
    /// <param name="letter"></param>
    /// <param name="isAugment"></param>
    /// <returns></returns>
    public static string GetUnitAugment(string letter, bool isAugment = true)
    {
        // Every character except the last is copied unchanged. The last one has its code moved up
        // or down by one, so "A1" becomes "A2", and "Z" becomes "[". An empty string skips the
        // loop and returns empty.
        char[] likeCharArray = letter.ToCharArray();
        string resultString = string.Empty;
        for (int i = 0; i < likeCharArray.Length; i++)
        {
            if (i == likeCharArray.Length - 1)
            {
                // Convert.ToByte throws OverflowException for characters whose code is above 255.
                int ascii = Convert.ToByte(likeCharArray[i]);
                if (isAugment == false)
                    ascii = ascii - 1;
                else
                    ascii = ascii + 1;

                resultString = resultString + Convert.ToChar(ascii);
                Debug.Log(ascii);
                return resultString;
            }
            else
                resultString = resultString + likeCharArray[i];

        }

        return resultString;
    }

    public static int GetChannelID()
    {
        // Returns the fixed value 4 on every call.
        return 4;
    }

    /// <summary>
    /// 设置spien回调函数
    /// </summary>
    /// <param name="action"></param>
    /// <param name="skeletonAnimation"></param>
    public static void BindSpineCallBack(UnityAction action, SkeletonAnimation skeletonAnimation)
    {
        // Each call adds one more handler and nothing here removes it. Binding twice makes action
        // run twice, and the handler fires on completion of any track.
        skeletonAnimation.state.Complete += (Spine.TrackEntry trackEntry) =>
        {
            action.Invoke();
        };
    }

    /// <summary>
    /// 广告事件类型
    /// </summary>
    /// <param name="posIndex"></param>
    public static void PlayTopOnVideo(int posIndex)
    {
        TopOnManager.main.Invoke(posIndex);
    }

    /// <summary>
    /// 响应2按钮
    /// </summary>
    /// <param name="message"></param>
    private static void PoPwinShowProgram2(string message, XLua.LuaFunction function1, XLua.LuaFunction function2)
    {
        GameController.popwin.ShowProgram2(message, function1.Cast<Action>(), function2.Cast<Action>());
    }

    /// <summary>
    /// 检查多触点动画，默认是开启
    /// </summary>
    /// <param name="close"></param>
    public static void CloseMultiTouch(bool close)
    {
        Input.multiTouchEnabled = !close;
    }

    /// <summary>
    /// 通过秒获取时间
    /// </summary>
    /// <param name="second"></param>
    /// <returns></returns>
    public static string GetTimeBySecond(long second)
    {
        // Each unit of second adds 10000 ticks, which is one millisecond. The result is then
        // shifted by eight hours. For example, 60000 gives "1970-01-01 08:01".
        DateTime dtStart = new DateTime(1970, 1, 1, 0, 0, 0);
        long lTime = dtStart.Ticks;
        long curTime = lTime + second * 10000;
        DateTime dt = new DateTime(curTime);
        DateTime newDt = dt.AddHours(8);

        string result = newDt.ToString("yyyy-MM-dd HH:mm");
        return result;
    }

    /// <summary>
    /// 手机振动
    /// </summary>
    public static void IphoneVibrate()
    {
        Handheld.Vibrate();
    }

    /// <summary>
    /// 获取平台类型
    ///  0 Windows 1 Android 2 ios
    /// </summary>
    /// <returns></returns>
    public static int GetPlatFormType()
    {
        int result = 0;
        // The result is always 1, which the summary maps to Android, whatever the real platform.
        result = 1;

        return result;
    }

    /// <summary>
    /// 打开URL界面
    /// </summary>
    /// <param name="URL"></param>
    public static void ApplicationOpenURL(string URL)
    {
        if (!string.IsNullOrEmpty(URL))
        {
            Debug.Log("打开URL界面");
            Application.OpenURL(URL);
        }
    }

    /// <summary>
    /// 主要对ToggleGruop进行操作
    /// </summary>
    public static string GetToggleName(ToggleGroup TabGroup)
    {
        string tname = string.Empty;
        var colors = TabGroup.ActiveToggles();
        // If several active toggles report isOn, the name of the last one wins. If none do, the
        // result is an empty string.
        foreach (Toggle s in colors)
        {
            if (s.isOn == true)
            {
                tname = s.name;
            }
        }

        return tname;
    }

    /// <summary>
    /// 旋转图片90度
    /// </summary>
    /// <param name="preTexture2D"></param>
    /// <returns></returns>
    public static Texture2D rotateTexture2D(Texture2D preTexture2D)
    {
        // GetPixel requires the source texture to be readable, which is set in its import
        // settings.
        int pw = preTexture2D.width;   //原图的宽度和高度
        int ph = preTexture2D.height;

        Debug.Log("宽 width: " + pw + " 高 height: " + ph);

        Texture2D rotImage = new Texture2D(ph, pw);//对应宽高

        for (int w = 0; w < pw; w++)   //设置新区域的每一小块
        {
            for (int h = 0; h < ph; h++)
            {
                Color pixel = preTexture2D.GetPixel(w, h);   //得到老区域的颜色
                // Source pixel (w,h) moves to (h, pw-1-w), a clockwise quarter turn. For a 4×2
                // texture, pixel (3,0) lands at (0,0) of the 2×4 result. Apply uploads the changed
                // pixels to the GPU.
                rotImage.SetPixel(h, (pw - 1) - w, pixel);   //设置新区域对应的颜色
            }
        }
        rotImage.Apply();

        // 旋转后
        Debug.Log("宽 width: " + rotImage.width + " 高 height: " + rotImage.height);
        return rotImage;
    }

    /// <summary>
    /// 退出登录账号
    /// </summary>
    /// <param name="message"></param>
    public static void QuitLogin(string message)
    {
        // The first callback runs on confirm, and null means the second button has no action. On
        // confirm, all UI is closed, the login module opens, the saved playerInfo is blanked and
        // the heartbeat timer is stopped and cleared.
        GameController.popwin.ShowProgram2(message, () =>
        {

            Debug.Log("取消心跳定时器3：" + Defines.CheckHeart);
            Singleton<UIManager>.Instance.CloseUIAll();
            Singleton<UIManager>.Instance.OpenUI("UILoginModule", true, "Login");
            PlayerPrefs.SetString("playerInfo", string.Empty);

            Debug.Log("取消心跳定时器2：" + Defines.CheckHeart);
            GlobalDataScript.CloseHeartTime();
            GlobalDataScript.ClearHeartTime();
        }, null);
    }

    /// <summary>
    /// 创建声音控制器
    /// </summary>
    public static GameObject NewSoundController()
    {
        // The root survives scene loads, so one controller can serve every scene. Lua finds the
        // looping music source through the child named "Main_Music".
        GameObject obj = new GameObject("SoundController");
        GameObject.DontDestroyOnLoad(obj); //加载新场景对象不会销毁
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;

        //MainBGM: 多场景的主要机制使用的背景音乐
        GameObject musicObj = new GameObject("Main_Music");
        musicObj.transform.SetParent(obj.transform);
        musicObj.transform.localPosition = Vector3.zero;
        musicObj.transform.localScale = Vector3.one;

        AudioSource source = musicObj.AddComponent<AudioSource>();
        source.pitch = 1f;
        source.loop = true;

        return obj;
    }

    /// <summary>
    /// 判断AudioSource是否为null
    /// </summary>
    /// <param name="obj"></param>
    public static bool isNullAudioSource(GameObject obj)
    {
        // Returns true only when the object exists and has an AudioSource attached.
        if (obj == null)
            return false;

        var audio = obj.GetComponent<AudioSource>();
        if (audio == null)
            return false;

        return true;
    }

    /// <summary>
    /// 新建物体
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static GameObject NewGameObject(string name)
    {
        GameObject gameObject = new GameObject(name);
        return gameObject;
    }

    /// <summary>
    /// 清理垃圾
    /// </summary>
    public static void CleanMemory()
    {
        // UnloadUnusedAssets runs asynchronously. GC.Collect runs at once, so managed memory may
        // be collected before the asset unload finishes.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// 运用双数组的Hash表来生成非重复的随机数组
    /// </summary>
    /// <param name="length"></param>
    /// <returns></returns>
    public static int[] UseDoubleArrayToNonRepeatedRandom(int length)
    {
        int key;  //随机密钥
        // The seed comes from a new Guid's hash, so calls made in quick succession still get
        // different sequences.
        Guid guid = Guid.NewGuid();
        key = guid.GetHashCode();
        System.Random random = new System.Random(key);   //Random为不重复的随机数  此方式获取的随机数是允许重复得到的
        //初始化存储指定长度的数组
        int[] temps = new int[length];
        for (int i = 0; i < length; i++)
        {
            temps[i] = i + 1;
        }
        //存储的1到length长度的真正随机数组
        int[] rands = new int[length];
        int temp = length;   //真是长度的临时副本
        // This is a partial Fisher-Yates shuffle. Each draw takes a random slot from the first
        // temp entries, then fills that slot with the last live entry. For length 3 with draws 1,
        // 0, 0 the result is [2,1,3]. A length of 0 returns an empty array, and a negative length
        // throws.
        for (int j = 0; j < length; j++)
        {
            int rand = random.Next(0, temp);  //随机获取0到temp-1之间的索引编号
            rands[j] = temps[rand];   //注意这里每次返回的是随机的索引编号   //随机将temps中的某一元素赋值给rands[j]
            temps[rand] = temps[temp - 1];  //每次选出一个随机数 都将rand+1处的元素（下标为rand）替换为当前temps中的末尾元素
            temp--;   //下一次随机从temps前temp个中随机抽取
        }
        return rands;
    }

    /// <summary>
    /// 缩小扩大缩放到正常大小
    /// </summary>
    /// <param name="trf"></param>
    public static void DoSize(Transform trf)
    {
        var rc = trf.GetComponent<RectTransform>();
        var ss = rc.sizeDelta;
        // The tween animates the local copy ss from the current sizeDelta to 42×22 over two
        // seconds. OnUpdate writes each step back into the RectTransform.
        DOTween.To(() => ss, x => ss = x, new Vector2(42, 22), 2f).OnUpdate(() =>
        {
            rc.sizeDelta = ss;
        });
    }

    /// <summary>
    /// 增加画布深度，用于遮罩处理
    /// </summary>
    public static void AddCanvasDepth(GameObject obj, int depth)
    {
        Canvas canavs = obj.GetComponent<Canvas>();
        if (canavs == null)
        {
            // overrideSorting lets sortingOrder apply independently of the parent canvas. The
            // raycaster keeps children clickable under the new canvas. When a Canvas already
            // exists, only its sortingOrder changes.
            canavs = obj.AddComponent<Canvas>();
            canavs.overrideSorting = true;
            obj.AddComponent<GraphicRaycaster>();
        }


        canavs.sortingOrder = depth;
    }

    /// <summary>
    /// 移除画布深度
    /// </summary>
    /// <param name="obj"></param>
    public static void RemoveCanvasDepth(GameObject obj)
    {
        Canvas canavs = obj.GetComponent<Canvas>();
        if (canavs != null)
        {
            // The canvas is removed only if a GraphicRaycaster is present too. Both removals
            // happen at the end of the frame, and the object is deactivated in every case.
            var ray = obj.GetComponent<GraphicRaycaster>();
            if (ray != null)
            {
                GameObject.Destroy(ray);
                GameObject.Destroy(canavs);
            }
        }
        obj.SetActive(false);
    }

    /// <summary>
    /// 获取平方坐标
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public static float GetPowNumber(float x, float y)
    {
        return Mathf.Pow(x, y);
    }

    /// <summary>
    /// 给游戏物体组件赋值
    /// </summary>
    /// <returns>The width and height.</returns>
    /// <param name="obj">Object.</param>
    /// <param name="width">Width.</param>
    /// <param name="height">Height.</param>
    public static void SetWidthAndHeight(GameObject obj, float width, float height)
    {
        if (obj != null)
        {
            // The object must have a RectTransform, since item is used without a null check.
            var item = obj.GetComponent<RectTransform>();
            item.sizeDelta = new Vector2(width, height);
        }
    }
    #endregion
}
