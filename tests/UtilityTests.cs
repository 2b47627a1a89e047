/*
 * Tests static helpers and the Instance wrapper. It checks the account format rules, file reads
 * and writes under the data folder, and how Instance finds bones, sets layers, places its object,
 * swaps it for another and destroys the one it drops. File paths are given relative to the data
 * folder, and the expected file is read back with System.IO.
 */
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
        // A valid handset number has 11 digits and starts with 1. A 10-digit number, an 11-digit
        // one starting with 2 and a 14-digit one all fail.
        Assert.True(AccountCheck.IsHandset("13800138000"));
        Assert.False(AccountCheck.IsHandset("1380013800"));
        Assert.False(AccountCheck.IsHandset("23800138000"));
        Assert.False(AccountCheck.IsHandset("13800138000123"));
        Assert.True(AccountCheck.IsPassword("abc123"));
        Assert.False(AccountCheck.IsPassword("ab"));
        Assert.False(AccountCheck.IsPassword("abc 123"));
        // A single Chinese character fails while two pass, and "abcd" passes while a trailing "!"
        // or "_" fails it.
        Assert.False(AccountCheck.IsValidUserName("ab_"));
        Assert.False(AccountCheck.IsValidUserName("张"));
        Assert.False(AccountCheck.IsValidUserName("a!"));
        Assert.False(AccountCheck.IsValidUserName("abcd!"));
        Assert.True(AccountCheck.IsValidUserName("张三"));
        Assert.True(AccountCheck.IsValidUserName("abcd"));
    }

    [Fact]
    public void FilesAreWrittenAppendedReadAndDeletedUnderTheDataFolder()
    {
        // A leading slash changes nothing: both paths land on save/slot.txt under DataPath. The
        // true argument appends, and leaving it out overwrites.
        SystemFileIO.WriteFileContents("/save/slot.txt", "one");
        SystemFileIO.WriteFileContents("save/slot.txt", "+two", true);
        Assert.Equal("one+two", File.ReadAllText(Path.Combine(DataPath, "save", "slot.txt")));
        SystemFileIO.WriteFileContents("save/slot.txt", "new");
        Assert.Equal("new", SystemFileIO.ReadFileContents("save/slot.txt"));
        Assert.True(SystemFileIO.GetFileInfo("save/slot.txt").Exists);
        SystemFileIO.DeleteFile("save/slot.txt");
        // Reading a deleted file gives null rather than throwing.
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
        // The Animator is added after Cast, yet ObjAnimator returns it.
        Assert.Same(hero.AddComponent<Animator>(), instance.ObjAnimator);
        // In this tree Head is bone 1, Hand can be found by name, there is no bone 3, and an
        // unknown name gives InvalidBoneID.
        Assert.Same(head.transform, instance.GetBoneByID(1));
        Assert.Same(hand.transform, instance.GetBoneByName("Hand"));
        Assert.Null(instance.GetBoneByID(3));
        Assert.Equal(Instance.InvalidBoneID, instance.GetBoneIDByName("Tail"));
        spine.layer = 5;
        // SetLayer sets every object in the tree, the root included, even one already on layer 5.
        instance.SetLayer(5);
        Assert.Equal(new[] { 5, 5, 5, 5 }, new[] { hero, spine, head, hand }.Select(g => g.layer));

        var m = new Matrix4x4();
        m.m00 = m.m11 = m.m22 = 1;
        m.m03 = 1; m.m13 = 2; m.m23 = 3;
        // The translation column (1, 2, 3) of the matrix becomes the world position.
        instance.SetMatrix(m);
        Assert.Equal(new Vector3(1, 2, 3), instance.GetTransform().position);

        var world = new Instance();
        world.Cast(new GameObject("World"));
        instance.Parent(world);
        Assert.Same(world.GetTransform(), hero.transform.parent);
        instance.Parent(world.GetTransform(), new Vector3(4, 5, 6));
        instance.scale = 2;
        var skin = new GameObject("Skin");
        var skinAnimator = skin.AddComponent<Animator>();
        // ReplaceInstanceObject returns the old object. The new one takes the old one's parent,
        // local position and scale, and its Animator, while bones of the old tree can no longer be
        // found.
        Assert.Same(hero, instance.ReplaceInstanceObject(skin));
        Assert.Same(skinAnimator, instance.ObjAnimator);
        Assert.Same(world.GetTransform(), skin.transform.parent);
        Assert.Equal(new Vector3(4, 5, 6), skin.transform.localPosition);
        Assert.Equal(Vector3.one * 2, skin.transform.localScale);
        Assert.Null(instance.GetBoneByName("Head"));
        // Casting back to hero marks the replaced skin for destruction. After one step the skin
        // compares equal to null and hero does not.
        instance.Cast(hero);
        EngineHost.Step();
        Assert.True(skin == null);
        Assert.True(hero != null);
    }
}
