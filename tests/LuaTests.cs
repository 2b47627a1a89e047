/*
 * Checks the Lua layer end to end: each test writes a Main.lua, plus required modules where
 * needed, into the data folder and starts Lua. It then calls Lua functions by dotted path and
 * reads the results back through Lua<T>. The scripts call the LuaHelper, CommonTool and
 * DataManager APIs and store what they return in a global table R, so the C# side can assert on
 * each value. The later tests check how Lua tables map onto a C# interface and how C# faults turn
 * into Lua errors that pcall can catch.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The Lua layer as GameMain starts it: scripts read from the data folder's lua/, the wraps
/// registered, C# calling Lua by dotted path and Lua calling the C# API.
/// </summary>
public class LuaTests : GameTest
{
    public LuaTests()
    {
        StartServices();
    }

    [Fact]
    public void MainRunsFromTheDataFolderAndCSharpCallsLuaByDottedPath()
    {
        // require 'ui.login' finds lua/ui/login.lua, so dots in a module name map to folders under
        // lua/. SaveID records math.type(n), which shows that the C# 7 arrives as a Lua integer,
        // and tostring(go), which shows that the GameObject arrives as itself.
        var lua = StartLua("Main", "UILoginModule = require 'ui.login'",
            "ui/login", @"local M = { cfg = { title = 'login' } }
function M.SaveID(id, n, go) M.saved = id .. ':' .. math.type(n) .. n .. ':' .. tostring(go); M.go = go end
function M.SetName(s) M.name = s end
function M.Fail() error('boom') end
return M");
        // isFinish is true only once Main has run without error;
        // ABrokenMainIsLoggedAndLeavesLuaUnfinished checks the other case.
        Assert.True(lua.isFinish);
        var go = new GameObject("Player");
        lua.CallFunction("UILoginModule.SaveID", "abc", 7, go);
        lua.CallFunctionStr("UILoginModule.SetName", "tom");
        Assert.Equal("abc:integer7:Player (UnityEngine.GameObject)", Lua<string>("UILoginModule.saved"));
        Assert.Same(go, Lua<GameObject>("UILoginModule.go"));
        Assert.Equal("tom", Lua<string>("UILoginModule.name"));
        Assert.Equal("login", Lua<string>("UILoginModule.cfg.title"));

        // A missing function, a missing table partway along the path, and a Lua error are each
        // logged rather than thrown. Lua stays usable afterwards, as the call at 235 shows.
        lua.CallFunction("UILoginModule.Nope", 1);
        lua.CallFunction("Missing.Deep.fn");
        lua.CallFunction("UILoginModule.Fail");
        Assert.True(Logged("Lua function not found: UILoginModule.Nope"));
        Assert.True(Logged("Lua function not found: Missing.Deep.fn"));
        Assert.True(Logged("boom"));
        // Reading a path through missing tables gives null rather than an error.
        Assert.Null(Lua<string>("Missing.Deep.fn"));
        lua.CallFunctionStr("UILoginModule.SetName", "ann");
        Assert.Equal("ann", Lua<string>("UILoginModule.name"));
    }

    [Fact]
    public void LuaReachesEveryLuaHelperFunctionWithItsArgumentsAndResults()
    {
        // Objects takes every fixture as an argument and stores each helper's result in R. Later
        // and Values run afterwards, because some effects show only after frames have been
        // stepped.
        var lua = StartLua("Main", @"
local H = CS.LuaHelper
R = {}
function Objects(panel, rect, img, text, childGo, child, group, tex, anim, skel)
    local made = H.NewGameObject('made')
    R.made = made
    R.copy = H.InstiatantGameObject(made)
    R.alive = H.IsObjIsNull(made)
    R.noneAlive = H.IsObjIsNull(nil)
    H.DestroyGameObject(R.copy)
    R.prefab = H.InstiatantPrefab('Hero')
    R.noPrefab = H.InstiatantPrefab('')
    R.clip = H.ResLoadAudio('beep')
    R.audio = H.ResLoadAudio('no/such/clip')
    R.anim = H.IsAnimaIsNull(anim)
    R.noAnim = H.IsAnimaIsNull(nil)
    H.SetParentTrf(child, rect)
    H.SetWidthAndHeight(childGo, 30, 40)
    H.SetSizeWithCurrentAnchors(child, 1, 120.5)
    H.SetNativeSizeImage(img)
    H.DoSize(rect)
    H.ChangeTextLength(text, '  hello  ')
    H.SetDirect(made, {x = 0, y = 0, z = 0}, {x = 0, y = 1, z = 0})
    H.AddCanvasDepth(childGo, 7)
    H.RemoveCanvasDepth(childGo)
    R.toggle = H.GetToggleName(group)
    R.rotated = H.rotateTexture2D(tex)
    R.sound = H.NewSoundController()
    R.hasSource = H.isNullAudioSource(panel)
    R.noSource = H.isNullAudioSource(made)
    R.nilSource = H.isNullAudioSource(nil)
    H.BindSpineCallBack(function() R.spine = (R.spine or 0) + 1 end, skel)
end
function Later(text) R.copyAlive = H.IsObjIsNull(R.copy); H.ChangeTextLength(text, string.rep('a', 45)) end
function Values()
    R.op = H.GetOperatingServer()
    R.dev = H.GetGameServer()
    R.unit = H.GetUnitString(65, 90)
    R.noUnit = H.GetUnitString(64, 90)
    R.up = H.GetUnitAugment('ab')
    R.emptyUp = H.GetUnitAugment('')
    R.down = H.GetUnitAugment('ab', false)
    R.channel = H.GetChannelID()
    R.time = H.GetTimeBySecond(1000)
    R.platform = H.GetPlatFormType()
    R.pow = H.GetPowNumber(2, 0.5)
    local arr = H.UseDoubleArrayToNonRepeatedRandom(5)
    R.arr = arr
    R.sum = 0
    for i = 0, arr.Length - 1 do R.sum = R.sum + arr[i] end
    H.CloseMultiTouch(true)
    H.IphoneVibrate()
    H.ApplicationOpenURL('')
    H.ApplicationOpenURL('http://example.invalid/x')
    H.CleanMemory()
    H.PlayTopOnVideo(3)
end
");
        var panel = new GameObject("Panel");
        var rect = panel.AddComponent<RectTransform>();
        var img = panel.AddComponent<Image>();
        // The sprite is 8 by 6, so SetNativeSizeImage sizes the RectTransform to 8 by 6, as
        // checked at 328.
        img.sprite = Sprite.Create(new Texture2D(8, 6), new Rect(0, 0, 8, 6), Vector2.zero);
        var text = panel.AddComponent<Text>();
        var childGo = new GameObject("Child");
        var child = childGo.AddComponent<RectTransform>();
        var group = new GameObject("Tabs").AddComponent<ToggleGroup>();
        // Both toggles are switched on in one group, and GetToggleName is expected to return the
        // second one, TabB.
        foreach (string name in new[] { "TabA", "TabB" })
        {
            var t = new GameObject(name).AddComponent<Toggle>();
            t.group = group;
            t.isOn = true;
        }
        // A 4 by 2 texture with red at (3,0): after rotation it is expected to be 2 by 4 with red
        // at (0,0).
        var tex = new Texture2D(4, 2);
        tex.SetPixel(3, 0, new Color(1, 0, 0, 1));
        var anim = panel.AddComponent<Animator>();
        panel.AddComponent<AudioSource>();
        var skel = new GameObject("Skel").AddComponent<Spine.Unity.SkeletonAnimation>();
        // The Resources folder now points at the test folder, so ResLoadAudio('beep') and
        // InstiatantPrefab('Hero') read the two files written next. The other names find nothing
        // and return nil.
        EngineHost.ResourcesFolder = TestRoot;
        File.WriteAllText(Path.Combine(TestRoot, "beep.clip"), "{\"length\":1.5}");
        File.WriteAllText(Path.Combine(TestRoot, "Hero.prefab.json"), "{\"children\":[{\"name\":\"Avatar\"}]}");
        lua.CallFunction("Objects", panel, rect, img, text, childGo, child, group, tex, anim, skel);
        // Any failed helper call logs "[Error]", and the assertion message dumps the whole log so
        // the failure can be found.
        Assert.False(Logged("[Error]"), string.Join("\n", Debug.Logged));
        var made = Lua<GameObject>("R.made");
        Assert.Equal("made", made.name);
        Assert.True(Lua<bool>("R.alive"));
        Assert.False(Lua<bool>("R.noneAlive"));
        Assert.Equal(new Vector2(8, 6), rect.sizeDelta);
        // AddCanvasDepth adds a Canvas with overriding sort order 7. RemoveCanvasDepth's removal
        // of the Canvas and the GraphicRaycaster, like the destroyed copy, shows only after
        // EngineHost.Step.
        Assert.Equal(7, childGo.GetComponent<Canvas>().sortingOrder);
        Assert.True(childGo.GetComponent<Canvas>().overrideSorting);
        EngineHost.Step();
        Assert.Null(childGo.GetComponent<Canvas>());
        Assert.Null(childGo.GetComponent<GraphicRaycaster>());
        // The copy is checked with Unity's == null, because a destroyed object is not a C# null.
        Assert.True(Lua<GameObject>("R.copy") == null);
        Assert.NotNull(Lua<GameObject>("R.prefab").transform.Find("Avatar"));
        Assert.Null(Lua<object>("R.noPrefab"));
        Assert.Equal(1.5f, Lua<AudioClip>("R.clip").length);
        // The clip that is returned is a separate instance, not the object that Resources.Load
        // gives.
        Assert.NotSame(Resources.Load("beep"), Lua<AudioClip>("R.clip"));
        Assert.Null(Lua<object>("R.audio"));
        Assert.True(Lua<bool>("R.anim"));
        Assert.False(Lua<bool>("R.noAnim"));
        Assert.Same(rect, child.parent);
        // SetDirect from the origin towards (0,1,0) leaves the object turned to 270 degrees about
        // z.
        Assert.Equal(270f, made.transform.localRotation.eulerAngles.z, 3);
        // ChangeTextLength trims the spaces. Later passes 45 characters, and a line break is
        // expected after the 39th.
        Assert.Equal("hello", text.text);
        lua.CallFunction("Later", text);
        Assert.False(Lua<bool>("R.copyAlive"));
        Assert.Equal(new string('a', 39) + "\n" + new string('a', 6), text.text);
        // SetWidthAndHeight sets 30 by 40, then SetSizeWithCurrentAnchors with axis 1 replaces
        // only the height, giving 30 by 120.5.
        Assert.Equal(new Vector2(30, 120.5f), child.sizeDelta);
        Assert.False(childGo.activeSelf);
        Assert.Equal("TabB", Lua<string>("R.toggle"));
        var rotated = Lua<Texture2D>("R.rotated");
        Assert.Equal((2, 4), (rotated.width, rotated.height));
        Assert.Equal(new Color(1, 0, 0, 1), rotated.GetPixel(0, 0));
        Assert.True(Lua<bool>("R.hasSource"));
        Assert.True(Lua<GameObject>("R.sound").transform.Find("Main_Music").GetComponent<AudioSource>().loop);
        Assert.False(Lua<bool>("R.noSource") || Lua<bool>("R.nilSource"));
        // Raising the Spine completion once runs the bound Lua function once.
        skel.state.RaiseComplete(null);
        Assert.Equal(1, Lua<int>("R.spine"));
        // DoSize animates over engine time. After 2.5 seconds the rect is expected at 42 by 22.
        EngineHost.Run(2.5f);
        Assert.Equal(new Vector2(42, 22), rect.sizeDelta);

        // This setup drives Values. TopOnManager.main records the position PlayTopOnVideo passes,
        // the URL status and OpenDevelop make both server checks true, and two touches let
        // CloseMultiTouch be seen cutting the count to one.
        int ad = -1;
        HttpURLStatus.SetNetEaseUrlStatus(true);
        GameMain.OpenDevelop = true;
        TopOnManager.main = i => ad = i;
        Input.SetTouches(new Touch(), new Touch());
        lua.CallFunction("Values");
        Assert.False(Logged("[Error]"), string.Join("\n", Debug.Logged));
        Assert.Equal(3, ad);
        Assert.True(Lua<bool>("R.op") && Lua<bool>("R.dev"));
        // GetUnitString(65, 90) gives the characters with codes 65 and 90, "AZ". A start of 64
        // gives "".
        Assert.Equal("AZ", Lua<string>("R.unit"));
        Assert.Equal("", Lua<string>("R.noUnit") + Lua<string>("R.emptyUp"));
        // GetUnitAugment raises the last character by one ("ab" to "ac") or, when given false,
        // lowers it ("ab" to "aa"). An empty string stays "".
        Assert.Equal("ac", Lua<string>("R.up"));
        Assert.Equal("aa", Lua<string>("R.down"));
        Assert.Equal(4, Lua<int>("R.channel"));
        // 1000 is read as milliseconds: one second after the epoch, shown to the minute at a fixed
        // eight-hour offset, gives 08:00.
        Assert.Equal("1970-01-01 08:00", Lua<string>("R.time"));
        Assert.Equal(1, Lua<int>("R.platform"));
        Assert.Equal(Math.Sqrt(2), Lua<double>("R.pow"), 5);
        // The array is a shuffle of 1 to 5, so the sum is 15. Lua indexes the C# array from 0
        // through arr.Length - 1.
        Assert.Equal(15, Lua<int>("R.sum"));
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Lua<int[]>("R.arr").OrderBy(i => i));
        Assert.False(Input.multiTouchEnabled);
        Assert.Equal(1, Input.touchCount);
        Assert.Equal(1, Handheld.VibrateCount);
        // The empty URL is not opened; only the real one is recorded.
        Assert.Equal("http://example.invalid/x", Application.OpenedURLs.Single());
    }

    [Fact]
    public void LuaOpensHidesMovesAndClosesScreensAndShowsPopups()
    {
        // OpenUI's second argument decides how the screen shows. With 0, the popup is built but
        // left hidden. With 1, the message screen is open. With 2, GetUI reports the loader as not
        // open. The remaining arguments become the screen's parameters.
        var lua = StartLua("Main", @"
local H = CS.LuaHelper
R = {}
function Screens()
    H.AddEnumUIType('UIShop')
    H.OpenUI('UIPopWindow', 0, 'Program1', 'hidden', nil)
    H.OpenUI('UIMsgModule', 1, 'toast')
    H.OpenUI('UILoadUIModule', 2)
    R.pop = H.GetUIObj('UIPopWindow')
    R.msgOpen = H.GetUI('UIMsgModule')
    R.loadOpen = H.GetUI('UILoadUIModule')
end
function Again() H.OpenUI('UIMsgModule', 1, 'again') end
function Move(msg, item, msgTrf)
    H.HideUI('UIMsgModule')
    H.LayerChangeUI(msg, 2)
    H.SetParentTrf(item, msgTrf)
end
function Closing() H.CloseUIAllAndBao('UIMsgModule') end
function Close() H.CloseUI('UIMsgModule') end
function Popup(which)
    if which == 1 then H.PoPwinShowProgram1('one', function() R.confirmed = true end)
    else H.PoPwinShowProgram3('three') end
end");
        var ui = UIManager.Instance;
        lua.CallFunction("Screens");
        // Screens finish building on a later frame, so engine time is run before anything is read.
        EngineHost.Run(0.1f);
        GameObject pop = ui.GetUIGameObject("UIPopWindow");
        Assert.Same(pop, Lua<GameObject>("R.pop"));
        Assert.False(pop.activeSelf);
        Assert.Equal("hidden", DisplayUtil.GetChildComponent<Text>(pop, "Content1").text);
        Assert.True(Lua<bool>("R.msgOpen"));
        Assert.False(Lua<bool>("R.loadOpen"));
        var msg = ui.GetUI<UIMsgModule>("UIMsgModule");
        Assert.Equal(EnumObjectState.Ready, msg.State);

        // Reused, not made again: the params go to the open screen.
        lua.CallFunction("Again");
        EngineHost.Run(0.1f);
        // Opening an already open screen reuses the same instance and hands the new parameters to
        // it.
        Assert.Same(msg, ui.GetUI<UIMsgModule>("UIMsgModule"));
        Assert.Equal(3, msg.transform.childCount);
        Transform root = msg.transform.parent.parent;
        // The three layer roots sit under the UI root in this order, so layer 2 passed to
        // LayerChangeUI means KeyWindow.
        Assert.Equal(new[] { "Normal", "PopWindow", "KeyWindow" }, new[] { root.GetChild(0).name, root.GetChild(1).name, root.GetChild(2).name });
        var item = new GameObject("item");
        lua.CallFunction("Move", msg.gameObject, item.transform, msg.transform);
        Assert.False(msg.gameObject.activeSelf);
        Assert.Same(root.GetChild(2), msg.transform.parent);
        Assert.Same(msg.transform, item.transform.parent);

        lua.CallFunction("Closing");
        EngineHost.Run(0.1f);
        // CloseUIAllAndBao closes every other screen and shows the one it names again, even though
        // it was hidden.
        Assert.Null(ui.GetUIGameObject("UIPopWindow"));
        Assert.True(msg.gameObject.activeSelf);
        lua.CallFunction("Close");
        EngineHost.Run(0.1f);
        // CloseUI destroys the screen, which Unity's == null detects after a frame.
        Assert.True(msg == null);

        lua.CallFunction("Popup", 1);
        EngineHost.Run(0.1f);
        pop = ui.GetUIGameObject("UIPopWindow");
        Assert.Equal("one", DisplayUtil.GetChildComponent<Text>(pop, "Content1").text);
        // The confirm button runs the callback first and then hides the popup.
        UnityEngine.EventSystems.PointerInput.Click(DisplayUtil.GetChild(pop, "ConfirmBtn1", true));
        Assert.True(Lua<bool>("R.confirmed"));
        Assert.False(pop.activeSelf);
        // A null callback only hides.
        lua.CallFunction("Popup", 3);
        Assert.True(pop.activeSelf);
        Assert.Equal("three", DisplayUtil.GetChildComponent<Text>(pop, "Content1").text);
        UnityEngine.EventSystems.PointerInput.Click(DisplayUtil.GetChild(pop, "ConfirmBtn1", true));
        Assert.False(pop.activeSelf);
        Assert.False(Logged("[Error]"), string.Join("\n", Debug.Logged));
    }

    // The registry lists config Q_Item, served from the test folder.
    void ServeItemConfig()
    {
        // The registry maps the id Q_Item to a path relative to baseAssetURL. The trailing slash
        // on the URL makes that path land in the test folder.
        ResourceManager.init(new JSONInfo("reg", "reg", 0, "") { data = System.Text.Json.Nodes.JsonNode.Parse(
            "[{\"id\":\"Q_Item\",\"path\":\"config/Q_Item.json\",\"type\":\"json\"}]") });
        Directory.CreateDirectory(Path.Combine(TestRoot, "config"));
        File.WriteAllText(Path.Combine(TestRoot, "config", "Q_Item.json"), "{\"sword\":3}");
        LoaderManager.baseAssetURL = TestRoot + "/";
    }

    [Fact]
    public void LuaUsesCommonToolAndDataManagerThroughTheirClassTablesAndObjects()
    {
        ServeItemConfig();
        // Tools calls CommonTool both as a class, through its static functions, and as a
        // constructor. Data replaces the DataManager singleton's bag with a fresh instance's bag,
        // asks for one unknown config and one known config, and wraps onConfigLoadComplete in a
        // second function to check that chaining works.
        var lua = StartLua("Main", @"
local C, D = CS.CommonTool, CS.DataManager
R = {}
function Tools(parent, go)
    R.tool = C()
    C.DestroyAllChilds(parent)
    R.date = C.ConvertTimeStampToDateTime(1000)
    R.ticks = C.GetDateTime('10000000')
    R.text = C.ConvertStringToDateTime('21600000')
    R.short = C.DealName('abcdef')
    R.kept = C.DealName('abcd')
    C.SetActiveGameobject(go, false)
    R.online = C.GetInterChect()
end
function Offline() R.offline = not C.GetInterChect() end
function Data()
    local dm = D.GetInstance()
    dm:Clear()
    R.own = D()
    R.same = dm == D.GetInstance()
    R.bag = dm.configBag
    dm.configBag = R.own.configBag
    dm:AddConfigResource('Q_Missing')
    dm:AddConfigResource('Q_Item')
    dm.onConfigLoadComplete = function() R.item = dm:getStringByConfigId('Q_Item') end
    local first = dm.onConfigLoadComplete
    dm.onConfigLoadComplete = function() first(); R.chained = true end
    dm:load()
end");
        var parent = new GameObject("Parent");
        new GameObject("A").transform.SetParent(parent.transform);
        new GameObject("B").transform.SetParent(parent.transform);
        var go = new GameObject("Shown");
        lua.CallFunction("Tools", parent.transform, go);
        Assert.IsType<CommonTool>(Lua<object>("R.tool"));
        // DestroyAllChilds removes the children at once; no frame is stepped before this check.
        Assert.Equal(0, parent.transform.childCount);
        Assert.Equal(new DateTime(1970, 1, 1, 8, 0, 1), Lua<DateTime>("R.date"));
        // '10000000' is read as ticks, so one second after the epoch in the local time zone.
        // '21600000' is read as milliseconds: six hours plus the eight-hour offset gives 14:00:00.
        Assert.Equal(TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(1), Lua<DateTime>("R.ticks"));
        Assert.Equal("1970-01-01 14:00:00", Lua<string>("R.text"));
        // DealName keeps names of up to four characters and cuts longer ones to four characters
        // plus "..".
        Assert.Equal("abcd..", Lua<string>("R.short"));
        Assert.False(go.activeSelf);
        Assert.Equal("abcd", Lua<string>("R.kept"));
        Assert.True(Lua<bool>("R.online"));
        Application.internetReachability = NetworkReachability.NotReachable;
        lua.CallFunction("Offline");
        Assert.True(Lua<bool>("R.offline"));

        // The bag is saved before Data runs, so the check at 529 shows that Clear replaced it, and
        // the check at 530 shows that Lua's assignment reached the singleton.
        ResourceBag bag = DataManager.GetInstance().configBag;
        lua.CallFunction("Data");
        var own = Lua<DataManager>("R.own");
        Assert.NotSame(DataManager.GetInstance(), own);
        Assert.True(Lua<bool>("R.same"));
        Assert.NotSame(bag, Lua<ResourceBag>("R.bag"));
        Assert.Same(own.configBag, DataManager.GetInstance().configBag);
        // Configs load asynchronously, so frames run for up to 5 seconds until the callback has
        // stored the item.
        Assert.True(EngineHost.RunUntil(() => Lua<object>("R.item") != null, 5f));
        Assert.Equal("{\"sword\":3}", Lua<JSONInfo>("R.item").text);
        Assert.True(Lua<bool>("R.chained"));
        // The unknown id is logged and skipped, and loading still completes for Q_Item.
        Assert.True(Logged("config not in the registry: Q_Missing"));
    }

    [Fact]
    public void LuaUsesTheMembersOfObjectsWithNoWrapAndAnUnknownOneIsAnError()
    {
        ServeItemConfig();
        // Lua reaches pop.transform, Transform:Find and gameObject.name although these objects
        // have no generated wrap. Reading a member that does not exist raises an error, which
        // pcall turns into the message stored in err.
        StartLua("Main", @"
local H, dm = CS.LuaHelper, CS.DataManager.GetInstance()
dm:Clear()
dm:AddConfigResource('Q_Item')
dm.onConfigLoadComplete = function() text = dm:getStringByConfigId('Q_Item').text end
dm:load()
H.OpenUI('UILoadUIModule', 1)
H.OpenUI('UIPopWindow', 1, 'Program1', 'hi', nil)
local load, pop = H.GetUIObj('UILoadUIModule'), H.GetUIObj('UIPopWindow')
local moved = pop.transform:Find('Program2')
H.SetParentTrf(moved, load.transform)
moved.gameObject.name = 'Moved'
err = select(2, pcall(function() return pop.nosuch end))");
        Assert.True(EngineHost.RunUntil(() => Lua<string>("text") != null, 5f));
        Assert.Equal("{\"sword\":3}", Lua<string>("text"));
        Assert.Equal("Moved", UIManager.Instance.GetUIGameObject("UILoadUIModule").transform.Find("Moved").name);
        Assert.Contains("no such member nosuch in UnityEngine.GameObject", Lua<string>("err"));
    }

    [Fact]
    public void ALuaTableServesAsCSCallLuaItfD()
    {
        // Calc stands in for the C# interface. add is called with the table as self, and field
        // reads and writes go straight to the table, so after f1 = 10, add(2, 3) gives 2 + 3 + 10
        // = 15.
        StartLua("Main", @"Calc = { f1 = 1, f2 = 2 }
function Calc:add(a, b) return a + b + self.f1 end");
        var calc = Lua<CSCallLua.ItfD>("Calc");
        Assert.Equal(6, calc.add(2, 3));
        calc.f1 = 10;
        Assert.Equal(10, Lua<int>("Calc.f1"));
        Assert.Equal(15, calc.add(2, 3));
        Assert.Equal(2, calc.f2);
        calc.f2 = 5;
        Assert.Equal(5, Lua<int>("Calc.f2"));
    }

    [Fact]
    public void CSharpFaultsAndWrongArgumentsBecomeLuaErrorsThatPcallCatches()
    {
        // Each pcall keeps only the error message. A C# exception arrives prefixed with "c#
        // exception:", a wrong argument type or constructor call gets an "invalid arguments"
        // message, and calling load without its object fails inside C#. R.after shows that Lua
        // still works after these errors. The final unprotected call escapes Errors and is logged
        // by CallFunction.
        var lua = StartLua("Main", @"
local H = CS.LuaHelper
R = {}
function Errors()
    R.exc = select(2, pcall(H.GetUnitAugment, 'Ā'))
    R.kind = select(2, pcall(H.GetUnitAugment, 5))
    R.ctor = select(2, pcall(H, 1))
    R.self = select(2, pcall(CS.DataManager.GetInstance().load))
    R.nofunc = select(2, pcall(H.NoSuch))
    R.after = H.GetChannelID()
    H.GetUnitAugment(nil)
end
Calc = {}");
        lua.CallFunction("Errors");
        Assert.Contains("c# exception:System.OverflowException", Lua<string>("R.exc"));
        Assert.Equal("invalid arguments to LuaHelper.GetUnitAugment!", Lua<string>("R.kind"));
        Assert.Equal("invalid arguments to LuaHelper constructor!", Lua<string>("R.ctor"));
        Assert.Contains("NullReferenceException", Lua<string>("R.self"));
        Assert.Contains("attempt to call a nil value", Lua<string>("R.nofunc"));
        Assert.Equal(4, Lua<int>("R.after"));
        Assert.True(Logged("Lua Errors: c# exception:System.NullReferenceException"));
        // An interface method that the table does not define throws LuaException in C#.
        Assert.Contains("no such function add", Assert.Throws<XLua.LuaException>(() => Lua<CSCallLua.ItfD>("Calc").add(1, 2)).Message);
    }

    [Fact]
    public void ABrokenMainIsLoggedAndLeavesLuaUnfinished()
    {
        // A runtime error in Main is logged with the "Lua Main:" prefix and leaves isFinish false.
        Assert.False(StartLua("Main", "local x = nil + 1").isFinish);
        Assert.True(Logged("Lua Main:"));
    }
}
