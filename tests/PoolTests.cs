/*
 * Tests of the object pool and the EDestroy timer component. Each test makes its own pool on a
 * fresh "GameMain" object, registers a model by name and then takes objects out and gives them
 * back. Destruction is deferred by the engine, so EngineHost.Step or Run must advance time before
 * a destroyed object compares equal to null. EDestroy acts on pooled objects through the pool, so
 * the last test destroys the pool to show what changes without one.
 */
using UnityEngine;
using Xunit;

public class PoolTests : GameTest
{
    static _ObjectPool MakePool()
    {
        return new GameObject("GameMain").AddComponent<_ObjectPool>();
    }

    [Fact]
    public void PoolHandsOutTakesBackAndReusesObjects()
    {
        _ObjectPool pool = MakePool();
        var model = new GameObject("Bullet");
        // With an initial count of 1, the second GetObject below still returns a new object, so
        // this pool grows past that count.
        pool.InstantiateObjectPool(model, 1, true);
        Assert.Same(pool, _ObjectPool.Main);
        Assert.Equal(1, pool.GetCount());

        var first = (GameObject)pool.GetObject("Bullet");
        var second = (GameObject)pool.GetObject("Bullet");
        Assert.NotSame(first, second);
        Assert.True(first.activeSelf);
        Assert.Equal("Bullet", first.name);

        // Giving an object back deactivates it and makes it the next one GetObject hands out under
        // that name.
        pool.RetrunObject(first);
        Assert.False(first.activeSelf);
        Assert.Same(first, pool.GetObject("Bullet"));
        // Registering a second pool under a name already in use throws.
        Assert.Throws<System.Exception>(() => pool.InstantiateObjectPool(model, 1, true));

        Assert.True(pool.Clear());
        EngineHost.Step();
        Assert.True(first == null && second == null);
        Assert.Equal(0, pool.GetCount());
        Assert.Null(pool.GetObject("Bullet"));
    }

    [Fact]
    public void LimitedPoolStopsAtItsLimit()
    {
        _ObjectPool pool = MakePool();
        // Here the last argument is a limit of 2, so the third request gets null instead of a new
        // object.
        pool.InstantiateObjectPool(new GameObject("Coin"), 1, 2);
        Assert.NotNull(pool.GetObject("Coin"));
        Assert.NotNull(pool.GetObject("Coin"));
        Assert.Null(pool.GetObject("Coin"));
        Assert.True(pool.DestroyPool("Coin"));
        Assert.False(pool.Contains("Coin"));
    }

    [Fact]
    public void EDestroyRecyclesPooledObjectsAndDestroysOthers()
    {
        _ObjectPool pool = MakePool();
        pool.InstantiateObjectPool(new GameObject("Spark"), 1, true);
        var pooled = (GameObject)pool.GetObject("Spark");
        var stray = new GameObject("Stray");
        var gone = (GameObject)pool.GetObject("Spark");
        foreach (GameObject go in new[] { pooled, stray, gone })
        {
            Doom(go, go == gone);
        }
        // After 1.1 s the 1 s timers have fired. The pooled object with isDestroy false went back
        // to the pool inactive, and the one with isDestroy true was destroyed.
        EngineHost.Run(1.1f);
        Assert.True(pooled != null && gone == null);
        Assert.False(pooled.activeSelf);
        Assert.Same(pooled, pool.GetObject("Spark"));
        EngineHost.Run(0.6f);
        Assert.True(stray == null);

        // Without a pool, an object with isDestroy false is only deactivated, not destroyed.
        Object.Destroy(pool.gameObject);
        var left = Doom(new GameObject("Left"), false);
        EngineHost.Run(1.1f);
        Assert.True(left != null);
        Assert.False(left.activeSelf);
    }

    static GameObject Doom(GameObject go, bool isDestroy)
    {
        // The object is inactive while the component is added, so the fields below are set before
        // it enables. Reactivating it starts the timer with these values.
        go.SetActive(false);
        var doom = go.AddComponent<EDestroy>();
        doom.destroyTime = 1f;
        doom.isDestroy = isDestroy;
        go.SetActive(true);
        return go;
    }
}
