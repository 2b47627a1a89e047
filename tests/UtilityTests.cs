using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class UtilityTests : GameTest
{
    static GameObject Child(string name, GameObject parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    [Fact]
    public void AccountRulesForPhonePasswordAndUserName()
    {
        Assert.True(AccountCheck.IsHandset("13800138000"));
        Assert.False(AccountCheck.IsHandset("1380013800"));
        Assert.False(AccountCheck.IsHandset("23800138000"));
        Assert.True(AccountCheck.IsPassword("abc123"));
        Assert.False(AccountCheck.IsPassword("ab"));
        Assert.False(AccountCheck.IsPassword("abc 123"));
        Assert.False(AccountCheck.IsValidUserName("ab_"));
        Assert.False(AccountCheck.IsValidUserName("张"));
        Assert.True(AccountCheck.IsValidUserName("张三"));
        Assert.True(AccountCheck.IsValidUserName("abcd"));
    }

    [Fact]
    public void CommonToolClearsChildrenConvertsTimesAndShortensNames()
    {
        var list = new GameObject("List");
        Child("a", list);
        Child("b", list);
        CommonTool.DestroyAllChilds(list.transform);
        Assert.Equal(0, list.transform.childCount);
        Assert.Equal(new DateTime(1970, 1, 1, 8, 0, 1), CommonTool.ConvertTimeStampToDateTime(1000));
        Assert.Equal("1970-01-01 01:00:00", CommonTool.ConvertStringToDateTime("18000000"));
        Assert.Equal(TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(1), CommonTool.GetDateTime("10000000"));
        Assert.Equal("abcd..", CommonTool.DealName("abcdef"));
        Assert.Equal("abcd", CommonTool.DealName("abcd"));
        CommonTool.SetActiveGameobject(list, false);
        Assert.False(list.activeSelf);
        Assert.True(CommonTool.GetInterChect());
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.False(CommonTool.GetInterChect());
    }

    [Fact]
    public void FilesAreWrittenAppendedReadAndDeletedUnderTheDataFolder()
    {
        SystemFileIO.WriteFileContents("/save/slot.txt", "one");
        SystemFileIO.WriteFileContents("save/slot.txt", "+two", true);
        Assert.Equal("one+two", File.ReadAllText(Path.Combine(DataPath, "save", "slot.txt")));
        SystemFileIO.WriteFileContents("save/slot.txt", "new");
        Assert.Equal("new", SystemFileIO.ReadFileContents("save/slot.txt"));
        Assert.True(SystemFileIO.GetFileInfo("save/slot.txt").Exists);
        SystemFileIO.DeleteFile("save/slot.txt");
        Assert.Null(SystemFileIO.ReadFileContents("save/slot.txt"));
        Assert.False(SystemFileIO.DirectoryExists("logs"));
        SystemFileIO.CreateDirectory("logs");
        Assert.True(SystemFileIO.DirectoryExists("logs"));
    }

    [Fact]
    public void InstanceFindsBonesParentsSetsLayersReplacesAndTakesAMatrix()
    {
        var hero = new GameObject("Hero");
        var spine = Child("Spine", hero);
        var head = Child("Head", spine);
        var hand = Child("Hand", hero);
        var instance = new Instance();
        instance.Cast(hero);
        Assert.Same(head.transform, instance.GetBoneByID(1));
        Assert.Same(hand.transform, instance.GetBoneByName("Hand"));
        Assert.Null(instance.GetBoneByID(3));
        Assert.Equal(Instance.InvalidBoneID, instance.GetBoneIDByName("Tail"));
        spine.layer = 5;
        instance.SetLayer(5);
        Assert.Equal(new[] { 5, 5, 0, 5 }, new[] { hero, spine, head, hand }.Select(g => g.layer));

        var m = new Matrix4x4();
        m.m00 = m.m11 = m.m22 = 1;
        m.m03 = 1; m.m13 = 2; m.m23 = 3;
        instance.SetMatrix(m);
        Assert.Equal(new Vector3(1, 2, 3), instance.GetTransform().position);

        var world = new Instance();
        world.Cast(new GameObject("World"));
        instance.Parent(world);
        Assert.Same(world.GetTransform(), hero.transform.parent);
        instance.Parent(world.GetTransform(), new Vector3(4, 5, 6));
        instance.scale = 2;
        var skin = new GameObject("Skin");
        Assert.Same(hero, instance.ReplaceInstanceObject(skin));
        Assert.Same(world.GetTransform(), skin.transform.parent);
        Assert.Equal(new Vector3(4, 5, 6), skin.transform.localPosition);
        Assert.Equal(Vector3.one * 2, skin.transform.localScale);
        Assert.Null(instance.GetBoneByName("Head"));
        instance.Cast(hero);
        EngineHost.Step();
        Assert.True(skin == null);
        Assert.True(hero != null);
    }

    [Fact]
    public void LuaHelperTextTimeNumberAndPictureHelpers()
    {
        Assert.Equal("AZ", LuaHelper.GetUnitString(65, 90));
        Assert.Equal("", LuaHelper.GetUnitString(64, 90));
        Assert.Equal("AC", LuaHelper.GetUnitAugment("AB"));
        Assert.Equal("AA", LuaHelper.GetUnitAugment("AB", false));
        Assert.Equal("", LuaHelper.GetUnitAugment(""));
        Assert.Equal("1970-01-01 08:01", LuaHelper.GetTimeBySecond(60000));
        Assert.Equal(Enumerable.Range(1, 20), LuaHelper.UseDoubleArrayToNonRepeatedRandom(20).OrderBy(x => x));
        Assert.Equal(1024f, LuaHelper.GetPowNumber(2, 10));

        var picture = new Texture2D(4, 2);
        Color red = new Color(1, 0, 0, 1), blue = new Color(0, 0, 1, 1);
        picture.SetPixel(0, 0, red);
        picture.SetPixel(3, 0, blue);
        Texture2D turned = LuaHelper.rotateTexture2D(picture);
        Assert.Equal((2, 4), (turned.width, turned.height));
        Assert.Equal(red, turned.GetPixel(0, 3));
        Assert.Equal(blue, turned.GetPixel(0, 0));
        var arrow = new GameObject("Arrow");
        LuaHelper.SetDirect(arrow, Vector3.zero, Vector3.up);
        Assert.Equal(270f, arrow.transform.localEulerAngles.z, 2);
    }

    [Fact]
    public void LuaHelperObjectsResourcesAndDevice()
    {
        GameObject sound = LuaHelper.NewSoundController();
        GameObject music = sound.transform.Find("Main_Music").gameObject;
        Assert.True(music.GetComponent<AudioSource>().loop);
        Assert.True(LuaHelper.isNullAudioSource(music));
        Assert.False(LuaHelper.isNullAudioSource(sound));
        Assert.False(LuaHelper.isNullAudioSource(null));
        GameObject made = LuaHelper.NewGameObject("Made");
        Assert.True(LuaHelper.IsObjIsNull(made));
        UnityEngine.Object.Destroy(made);
        EngineHost.Step();
        Assert.False(LuaHelper.IsObjIsNull(made));
        Assert.True(LuaHelper.IsAnimaIsNull(sound.AddComponent<Animator>()));
        Assert.False(LuaHelper.IsAnimaIsNull(null));

        EngineHost.ResourcesFolder = TestRoot;
        File.WriteAllText(Path.Combine(TestRoot, "beep.clip"), "{\"length\":1.5}");
        File.WriteAllText(Path.Combine(TestRoot, "Hero.prefab.json"), "{\"children\":[{\"name\":\"Avatar\"}]}");
        GameObject hero = LuaHelper.InstiatantPrefab("Hero");
        Assert.True(hero.activeInHierarchy);
        Assert.NotNull(hero.transform.Find("Avatar"));
        Assert.Null(LuaHelper.InstiatantPrefab(""));
        AudioClip clip = LuaHelper.ResLoadAudio("beep");
        Assert.Equal(1.5f, clip.length);
        Assert.NotSame(Resources.Load("beep"), clip);
        Assert.Null(LuaHelper.ResLoadAudio("missing"));
        LuaHelper.CleanMemory();

        Input.SetTouches(new Touch(), new Touch());
        LuaHelper.CloseMultiTouch(false);
        Assert.Equal(1, Input.touchCount);
        LuaHelper.IphoneVibrate();
        Assert.Equal(1, Handheld.VibrateCount);
        LuaHelper.ApplicationOpenURL("");
        LuaHelper.ApplicationOpenURL("https://example.com/help");
        Assert.Equal(new[] { "https://example.com/help" }, Application.OpenedURLs);
    }
}
