/*
 * Controller is a base for feature controllers that register network response handlers, by command
 * code, with the socket or HTTP event handlers, and it refuses a second registration of a code.
 * CoroutineController is a MonoBehaviour singleton with UI helpers. It loads gray and normal
 * button materials in Awake, swaps Image sprites from streaming assets in a coroutine, reads
 * toggle groups, and returns the sibling index that BaseUI.show uses to put panels on top.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Controller
{
    //添加网络监听
    public virtual void AddGateServerListener(int cmdCode, Action<ClientResponse> cmd)
    {
        // An existing handler for the code is kept; the duplicate is only logged with the code and
        // the registering controller's type name.
        if (SocketEventHandle.Instance.GetNetCommandAction(cmdCode))
        {
            LogUtil.error("命令重复注册：" + cmdCode + "___" + this.GetType().Name);
            return;
        }

        SocketEventHandle.Instance.AddNetResponse(cmdCode, cmd);
    }
    public virtual void AddHttpServerListener(string cmdCode, Action<ClientResponse> cmd)
    {
        // Same duplicate rule as for the socket handlers, keyed by a string command.
        if (HttpEventHandle.Instance.GetNetCommandAction(cmdCode))
        {
            LogUtil.error("命令重复注册：" + cmdCode + "___" + this.GetType().Name);
            return;
        }

        HttpEventHandle.Instance.AddNetResponse(cmdCode, cmd);
    }
}



/// <summary>
/// 协程控制器
/// </summary>
public class CoroutineController : SingletonMono<CoroutineController>
{
    Material gray;
    Material normal;
    protected override void Awake()
    {
        base.Awake();

        gray = Resources.Load("Material/UIButtonGray") as Material;
        normal = Resources.Load("Material/UIButtonNormal") as Material;
    }


    /// <summary>
    /// Returns the smaller of the two counts. For example, 7 data items with 5 slots gives 5, and 3
    /// items gives 3.
    /// </summary>
    public int GetItemCount(int DataCount, int MaxItemCount)
    {
        int itemNum = 0;

        if (DataCount < MaxItemCount)
        {
            itemNum = DataCount;
        }
        else if (DataCount >= MaxItemCount)
        {
            itemNum = MaxItemCount;
        }

        return itemNum;
    }

    /// <summary>
    /// 换图
    /// </summary>
    /// <param name="img"></param>
    /// <param name="path"></param>
    public void ChangeImage(UnityEngine.UI.Image img, string path)
    {
        // The path is appended without a separator, so it must start with one.
        path = UnityEngine.Application.streamingAssetsPath + path;
        StartCoroutine(GetImage(img, path));
    }

    /// <summary>
    /// 协程换图
    /// </summary>
    /// <param name="img"></param>
    /// <param name="url"></param>
    /// <returns></returns>
    IEnumerator GetImage(UnityEngine.UI.Image img, string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Texture2D tex = www.texture;
            // The sprite covers the whole texture with its pivot at the bottom-left corner. On a
            // load error the image is left unchanged.
            Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
            img.sprite = sprite;
            img.SetNativeSize();
        }
        www.Dispose();
    }

    /// <summary>
    /// 设置组件为暗淡
    /// </summary>
    public void ImageGray(UnityEngine.UI.Image img)
    {
        if (gray != null)
        {
            img.material = gray;
        }
    }

    /// <summary>
    /// 设置组件为原色的
    /// </summary>
    public void ImageNormal(UnityEngine.UI.Image img)
    {
        if (normal != null)
        {
            img.material = normal;
        }
    }

    public string GetToggleName(UnityEngine.UI.ToggleGroup TabGroup)
    {
        string ret = string.Empty;
        var enums = TabGroup.ActiveToggles();
        foreach (var item in enums)
        {
            // When several toggles are on, the last one enumerated wins; when none is on, the
            // result is empty.
            if (item.isOn)
            {
                ret = item.name;
            }
        }
        return ret;
    }

    /// <summary>
    /// 设置UI层级
    /// </summary>
    /// <param name="UIobj"></param>
    public int SetLayerBestTop(UnityEngine.GameObject UIobj)
    {
        int siblingIndex = 0;
        // The returned index is childCount - 1 whenever the object has children, and 0 otherwise.
        int i = UIobj.transform.childCount - 1;
        if (i >= 0)
        {
            UnityEngine.Transform t = UIobj.transform.GetChild(i);
            siblingIndex = t.transform.GetSiblingIndex();
        }
        return siblingIndex;
    }
}
