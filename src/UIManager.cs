using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the open screens by name under one UI root ("Canvas", a Canvas) that has one child per
/// EnumLayer, bottom to top. New screens go under the Normal layer; they move themselves with LayerChange.
/// </summary>
public class UIManager : Singleton<UIManager>
{
    /// <summary>
    /// Where screen prefabs come from: Resources (path = screen name) or, once L_AssetBundle, the asset
    /// bundle the registry lists under the lower-cased name (Resources when it lists none).
    /// </summary>
    public EnumLoadType loadtype = EnumLoadType.L_Resources;

    /// <summary>
    /// Whether the device screen has a cutout (notch).
    /// </summary>
    public bool isHaveLiuHaiSceen;

    private GameObject root;
    private readonly Dictionary<string, GameObject> openUIs = new Dictionary<string, GameObject>();
    // Screens whose bundle is on its way, with the latest show flag and params asked for them.
    private readonly Dictionary<string, KeyValuePair<bool, object[]>> loadingUIs = new Dictionary<string, KeyValuePair<bool, object[]>>();
    private readonly HashSet<string> uiTypes = new HashSet<string>();

    /// <summary>
    /// Records name as a known UI type.
    /// </summary>
    public void AddEnumUIType(string name)
    {
        uiTypes.Add(name);
    }

    /// <summary>
    /// Shows (isShow) or hides the open screen of that name, else loads, names and places it first;
    /// then hands args to its BaseUI.SetUIWhenOpenning.
    /// </summary>
    public void OpenUI(string name, bool isShow, params object[] args)
    {
        GameObject go = GetUIGameObject(name);
        if (go != null)
        {
            ShowUI(go, isShow, args);
            return;
        }
        if (loadingUIs.ContainsKey(name))
        {
            loadingUIs[name] = new KeyValuePair<bool, object[]>(isShow, args);
            return;
        }
        ResourceInfo info = loadtype == EnumLoadType.L_AssetBundle ? ResourceManager.getInfoById(name.ToLower()) : null;
        if (info == null)
        {
            CreateUI(name, Resources.Load(name) as GameObject, isShow, args);
            return;
        }
        loadingUIs[name] = new KeyValuePair<bool, object[]>(isShow, args);
        LoaderManager.instance().loadInfo(info, loaded =>
        {
            KeyValuePair<bool, object[]> request;
            // Closed while loading: nothing to open.
            if (!loadingUIs.TryGetValue(name, out request))
            {
                return;
            }
            loadingUIs.Remove(name);
            GameObject prefab = ((AssetBundleInfo)loaded).assetBundle.LoadAsset<GameObject>(loaded.id);
            CreateUI(name, prefab, request.Key, request.Value);
        }, null, 1);
    }

    private void CreateUI(string name, GameObject prefab, bool isShow, object[] args)
    {
        if (prefab == null)
        {
            LogUtil.error("UI prefab not found: " + name);
            return;
        }
        GameObject go = Object.Instantiate(prefab, GetLayer(EnumLayer.Normal));
        go.name = name;
        openUIs[name] = go;
        ShowUI(go, isShow, args);
    }

    private void ShowUI(GameObject go, bool isShow, object[] args)
    {
        Show(go, isShow);
        BaseUI ui = go.GetComponent<BaseUI>();
        if (ui != null)
        {
            ui.SetUIWhenOpenning(args);
        }
    }

    private void Show(GameObject go, bool isShow)
    {
        BaseUI ui = go.GetComponent<BaseUI>();
        if (ui == null)
        {
            go.SetActive(isShow);
        }
        else if (isShow)
        {
            ui.show();
        }
        else
        {
            ui.hide();
        }
    }

    /// <summary>
    /// Releases the screen (BaseUI.Release, else Destroy) and forgets it.
    /// </summary>
    public void CloseUI(string name)
    {
        loadingUIs.Remove(name);
        GameObject go = GetUIGameObject(name);
        if (go == null)
        {
            return;
        }
        openUIs.Remove(name);
        BaseUI ui = go.GetComponent<BaseUI>();
        if (ui != null)
        {
            ui.Release();
        }
        else
        {
            Object.Destroy(go);
        }
    }

    public void CloseUIAll()
    {
        loadingUIs.Clear();
        foreach (string name in new List<string>(openUIs.Keys))
        {
            CloseUI(name);
        }
    }

    /// <summary>
    /// Closes every screen but name, which is kept and shown, or opened when it is not open.
    /// </summary>
    public void CloseUIAllAndBao(string name)
    {
        List<string> names = new List<string>(openUIs.Keys);
        names.AddRange(loadingUIs.Keys);
        foreach (string other in names)
        {
            if (other != name)
            {
                CloseUI(other);
            }
        }
        GameObject kept = GetUIGameObject(name);
        if (kept != null)
        {
            // Kept as it is, only shown: its params were handed when it was opened.
            Show(kept, true);
        }
        else if (!loadingUIs.ContainsKey(name))
        {
            OpenUI(name, true);
        }
    }

    public T GetUI<T>(string name) where T : Component
    {
        GameObject go = GetUIGameObject(name);
        return go != null ? go.GetComponent<T>() : null;
    }

    /// <summary>
    /// The open screen of that name, or null (a screen destroyed meanwhile is forgotten).
    /// </summary>
    public GameObject GetUIGameObject(string name)
    {
        GameObject go;
        if (!openUIs.TryGetValue(name, out go))
        {
            return null;
        }
        if (go == null)
        {
            openUIs.Remove(name);
            return null;
        }
        return go;
    }

    /// <summary>
    /// Moves go under the layer's child of the UI root, keeping its local layout; it ends on top of that layer.
    /// </summary>
    public void LayerChange(GameObject go, EnumLayer layer)
    {
        go.transform.SetParent(GetLayer(layer), false);
    }

    private Transform GetLayer(EnumLayer layer)
    {
        if (root == null)
        {
            root = new GameObject("Canvas");
            // An overlay Canvas covers the screen: its centre at the screen's centre, so taps land in screen pixels.
            root.AddComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
            root.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            root.AddComponent<Canvas>();
            root.AddComponent<GraphicRaycaster>();
            Object.DontDestroyOnLoad(root);
            foreach (EnumLayer value in System.Enum.GetValues(typeof(EnumLayer)))
            {
                RectTransform child = new GameObject(value.ToString()).AddComponent<RectTransform>();
                child.SetParent(root.transform, false);
                // Stretched over the whole root.
                child.anchorMin = Vector2.zero;
                child.anchorMax = Vector2.one;
                child.sizeDelta = Vector2.zero;
            }
        }
        return root.transform.GetChild((int)layer);
    }
}
