/*
 * Checks display components by building small GameObject trees and stepping the engine with
 * EngineHost so that their enable, start and update code runs. It covers CanvasScaler matching for
 * short and tall content, notch and wide-screen fitting through AndroidManager and AdaptiveIphone,
 * and the shader finders, some of which swap shaders at activation and some a few frames later. It
 * also covers WaterEffect's three-second ripple window, the unmask animator state that lifts a
 * canvas and then reports to Lua, EDelay's delayed activation, and the draw calls of
 * ExampleWindow.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;
using Xunit;

public class DisplayTests : LuaGameTest
{
    [Fact]
    public void ScreensFitShortContentAndNotchedOrWideDevices()
    {
        // Content at 720 x 1200 is shorter than the 1280 reference, so its scaler matches height
        // (1); Tall at 720 x 1280 keeps width matching (0).
        var content = new GameObject("Content");
        content.AddComponent<RectTransform>().sizeDelta = new Vector2(720, 1200);
        var scaler = content.AddComponent<CanvasScaler>();
        content.AddComponent<AdaptiveScreen>();
        var tall = new GameObject("Tall");
        tall.AddComponent<RectTransform>().sizeDelta = new Vector2(720, 1280);
        tall.AddComponent<CanvasScaler>();
        tall.AddComponent<AdaptiveScreen>();
        // The notch fitting finds the UI root ("Canvas", 720 x 1280 here) by its name.
        var mask = new GameObject("BlackMask").AddComponent<RectTransform>();
        // Moving the mask into the Normal layer puts it under the UI root that the notch fitting
        // measures.
        UIManager.Instance.LayerChange(mask.gameObject, EnumLayer.Normal);
        // Anchors stretched from zero to one with a zero size make the mask fill its parent, 1280
        // high.
        mask.anchorMin = Vector2.zero;
        mask.anchorMax = Vector2.one;
        mask.sizeDelta = Vector2.zero;
        var panel = Child("Panel", mask.gameObject).AddComponent<RectTransform>();
        var fit = mask.gameObject.AddComponent<AdaptiveIphone>();
        EngineHost.Step();
        Assert.Equal(1, scaler.matchWidthOrHeight);
        Assert.Equal(0, tall.GetComponent<CanvasScaler>().matchWidthOrHeight);

        new GameObject("Android").AddComponent<AndroidManager>();
        AndroidJavaObject.SetAnswer("com.tencent.tmgp.obrotia.AndroidUnityTools", "hasCutout", args => true);
        // With a cutout the mask loses 46 units at the top and 46 at the bottom: 1280 - 46 - 46 =
        // 1188, and offsetMax.y becomes -46.
        AndroidManager.OnScreenAdapation();
        Assert.Equal(1280 - 92, mask.rect.height);
        Assert.Equal(new Vector2(0, -46), mask.offsetMax);
        // For a 1080 x 2400 screen the panel keeps a height of 1280 and gets the screen's ratio as
        // width: 1280 * 1080 / 2400 = 576.
        Screen.width = 1080;
        Screen.height = 2400;
        fit.SceenAdaptionResotion();
        Assert.Equal(new Vector2(576, 1280), panel.sizeDelta);
    }

    [Fact]
    public void ShaderFindersSetTheNamedShaderOnTheirMaterials()
    {
        var root = new GameObject("Effects");
        // The root starts inactive so that no finder runs before SetActive(true); all six
        // materials begin with UI/Default.
        root.SetActive(false);
        Material[] m = new Material[6];
        for (int i = 0; i < m.Length; i++)
        {
            m[i] = new Material(Shader.Find("UI/Default"));
        }
        var icon = Child("Icon", root);
        icon.AddComponent<Image>().material = m[0];
        icon.AddComponent<FindShader>().shaderName = "UI/Gray";
        var masked = Child("Masked", root);
        masked.AddComponent<Image>().material = m[1];
        masked.AddComponent<FindMaskShader>();
        var fx = Child("Fx", root);
        fx.AddComponent<ParticleSystem>();
        fx.AddComponent<Renderer>().material = m[2];
        // Here the shader name is given through the component's name, and the finder applies it to
        // the renderer's material.
        fx.AddComponent<FindEffectShader>().name = "Particles/Additive";
        var hero = Child("Hero", root);
        hero.AddComponent<MeshRenderer>().materials = new[] { m[3], m[4] };
        hero.AddComponent<SkeletonGraphic>().material = m[5];
        hero.AddComponent<FindMaterialShader>().name = "Spine/Skeleton";
        // Images with no material of their own: only the finder's own Image changes.
        var plain = Child("Plain", root).AddComponent<Image>();
        var gray = Child("Gray", root).AddComponent<Image>();
        gray.gameObject.AddComponent<FindShader>().shaderName = "UI/Gray";
        var mask = Child("Mask", root).AddComponent<Image>();
        mask.gameObject.AddComponent<FindMaskShader>();

        // On activation FindShader, FindMaskShader and FindEffectShader change their shaders at
        // once, while FindMaterialShader has changed nothing after one step and has set both mesh
        // materials and the skeleton's material by 0.05 s.
        root.SetActive(true);
        Assert.Equal(new[] { "UI/Default", "UI/Gray", "Alpha Masked/Sprites Alpha Masked - World Coords" },
            new[] { plain, gray, mask }.Select(i => i.material.shader.name));
        Assert.Equal("UI/Gray", m[0].shader.name);
        Assert.Equal("Alpha Masked/Sprites Alpha Masked - World Coords", m[1].shader.name);
        Assert.Equal("Particles/Additive", m[2].shader.name);
        EngineHost.Step();
        Assert.Equal("UI/Default", m[5].shader.name);
        EngineHost.Run(0.05f);
        Assert.All(new[] { m[3], m[4], m[5] }, x => Assert.Equal("Spine/Skeleton", x.shader.name));
    }

    [Fact]
    public void WaterRipplesEachRenderedFrameForThreeSecondsFromItsLastEnable()
    {
        // After 2 s the wave distance is about 1, measured to two decimals, with the start at the
        // screen centre and a width of 0.25.
        var water = new GameObject("Camera").AddComponent<WaterEffect>();
        water.shader = Shader.Find("Custom/Water");
        EngineHost.Run(2f);
        Material m = water._Material;
        Assert.Equal(1f, m.GetFloat("_curWaveDis"), 2);
        Assert.Equal(new Vector4(0.5f, 0.5f, 0, 0), m.GetVector("_startPos"));
        Assert.Equal(0.25f, m.GetFloat("_waveWidth"));

        // Turning the effect off and on restarts its three-second window: it is still enabled 2 s
        // later, disabled by 3.05 s, and the wave distance stops changing after that.
        water.enabled = false;
        water.enabled = true;
        EngineHost.Run(2f);
        Assert.True(water.enabled);
        Assert.Equal(1f, m.GetFloat("_curWaveDis"), 2);
        EngineHost.Run(1.05f);
        Assert.False(water.enabled);
        float last = m.GetFloat("_curWaveDis");
        EngineHost.Run(0.5f);
        Assert.Equal(last, m.GetFloat("_curWaveDis"));

        // With no shader the frames pass through.
        new GameObject("Camera2").AddComponent<WaterEffect>();
        // A WaterEffect with no shader runs a frame without logging an exception.
        EngineHost.Step();
        Assert.False(Logged("[Exception]"));
    }

    [Fact]
    public void UnmaskLiftsTheCanvasOnEnterAndOnExitTellsLuaAndSendsTheParentBack()
    {
        var menu = new GameObject("Menu");
        Child("Cake", menu);
        var dessert = Child("Dessert2", menu);
        var animator = Child("Unmask", dessert).AddComponent<Animator>();
        var state = new UIUnmaskModuleEnd();
        // Entering the state adds a Canvas with sorting override and order 230, plus a
        // GraphicRaycaster, to the animator's object.
        state.OnStateEnter(animator, default, 0, default);
        Canvas canvas = animator.GetComponent<Canvas>();
        Assert.True(canvas.overrideSorting);
        Assert.Equal(230, canvas.sortingOrder);
        Assert.NotNull(animator.GetComponent<GraphicRaycaster>());

        // Exiting the state passes the parent's name to Lua as dessert and moves the parent from
        // sibling index 1 to 0; the Canvas and raycaster are gone only after the next step.
        state.OnStateExit(animator, default, 0, default);
        Assert.Equal("Dessert2", Arg<string>("dessert"));
        Assert.Equal(0, dessert.transform.GetSiblingIndex());
        EngineHost.Step();
        Assert.Null(animator.GetComponent<Canvas>());
        Assert.Null(animator.GetComponent<GraphicRaycaster>());
    }

    [Fact]
    public void DelayedObjectsAndTheDebuggerWindow()
    {
        var popup = new GameObject("Popup");
        popup.SetActive(false);
        var late = new GameObject("Late");
        var now = new GameObject("Now");
        // Activating the popup turns on Now at once, and Late only after its 0.5 s delay, between
        // the checks at 0.45 s and 0.55 s.
        popup.AddComponent<EDelay>().GameObjectParams = new[]
        {
            new EDelay.GameObjectParam { go = late, delayTime = 0.5f }, new EDelay.GameObjectParam { go = now }
        };
        popup.SetActive(true);
        Assert.True(now.activeSelf);
        Assert.False(late.activeSelf);
        EngineHost.Run(0.45f);
        Assert.False(late.activeSelf);
        EngineHost.Run(0.1f);
        Assert.True(late.activeSelf);

        // GUILayout.drawn collects every draw call, so clearing it first leaves only the window's
        // own calls, checked in order.
        GUILayout.drawn.Clear();
        new ExampleWindow().OnDraw();
        Assert.Equal(new[] { "BeginScrollView", "Label <b>Example</b>", "BeginVertical box", "BeginHorizontal",
            "Label This is an example.", "EndHorizontal", "EndVertical", "EndScrollView" }, GUILayout.drawn);
    }
}
