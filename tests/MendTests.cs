using UnityEngine;
using Xunit;

public class MendTests : GameTest
{
    [Fact]
    public void SetMatrixTakesTheTranslationColumn()
    {
        var instance = new Instance();
        instance.Cast(new GameObject("Hero"));
        var m = new Matrix4x4();
        m.m00 = m.m11 = m.m22 = 1;
        m.m03 = 1; m.m13 = 2; m.m23 = 3;
        instance.SetMatrix(m);
        Assert.Equal(new Vector3(1, 2, 3), instance.GetTransform().position);
    }
}
