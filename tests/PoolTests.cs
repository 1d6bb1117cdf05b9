/*
 * Checks two kinds of object pool: a single-template pool with a click hook, and a keyed pool with
 * one template per name, timed recycling and loading from Resources. The Element subclass logs
 * each lifecycle callback, so the order generate, recycle, get can be checked. ClickPool records
 * which elements report a click. Templates are kept under the inactive Prefabs holder, so the
 * clones are made from an inactive source.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// Object pools.
public class PoolTests : NguiWorld
{
    /// <summary>
    /// Logs each pool callback by name; OnGenerateObj still calls the base, so the click hook
    /// passed in by the pool is kept.
    /// </summary>
    class Element : PoolElementBase
    {
        public readonly List<string> Calls = new List<string>();
        public override void OnGenerateObj(System.Action<PoolElementBase> onClickEvent) { base.OnGenerateObj(onClickEvent); Calls.Add("generate"); }
        public override void OnGetObj() => Calls.Add("get");
        public override void OnRecycleObj() => Calls.Add("recycle");
        public override void Clear() => Calls.Add("clear");
    }

    /// <summary>
    /// Pool that records every element passed to OnElementClicked, in order.
    /// </summary>
    class ClickPool : ObjectPoolBase
    {
        public readonly List<PoolElementBase> Clicked = new List<PoolElementBase>();
        public override void OnElementClicked(PoolElementBase element) => Clicked.Add(element);
    }

    GameObject Template(string name)
    {
        var go = Obj(name, Prefabs.transform);
        go.AddComponent<Element>();
        return go;
    }

    [Fact]
    public void ObjectsAreHandedOutRecycledReusedAndCleared()
    {
        var shown = Obj("Shown");
        var pool = Scripted<ClickPool>("Pool", p =>
        {
            p.ElementTemplateObj = Template("Item");
            // Two elements are made up front and parked under an inactive child named "Pool";
            // handed-out elements move to ActiveParent.
            p.FirstTimeGenerateCount = 2;
            p.ActiveParent = shown.transform;
        });
        var poolParent = pool.transform.Find("Pool");
        Assert.False(poolParent.gameObject.activeSelf);
        Assert.Equal(2, poolParent.childCount);

        var a = pool.GetPoolObjScript<Element>();
        var b = pool.GetPoolObjScript<Element>(new Vector3(5, 0, 0), Vector3.zero, Vector3.one);
        // The third request finds the pool empty and generates a new element.
        var c = pool.GetPoolObjScript<Element>();
        Assert.Equal(3, shown.transform.childCount);
        Assert.Equal(new Vector3(5, 0, 0), b.transform.localPosition);
        // The first element was generated, parked through recycle, and then handed out through
        // get.
        Assert.Equal(new[] { "generate", "recycle", "get" }, a.Calls);

        // Two clicks at the same moment count once, and a click 0.25 s later counts again, so a
        // short gap between counted clicks is enforced.
        UICamera.StandInClick(b.gameObject);
        UICamera.StandInClick(b.gameObject);
        Assert.Equal(new PoolElementBase[] { b }, pool.Clicked);
        Seconds(0.25f);
        UICamera.StandInClick(b.gameObject);
        Assert.Equal(2, pool.Clicked.Count);

        // Recycling moves the object back under the pool child, and the next request returns that
        // same object.
        pool.RecycleObj(a.gameObject);
        Assert.Same(poolParent, a.transform.parent);
        Assert.Same(a, pool.GetPoolObjScript<Element>());

        // Clear calls Clear on the elements and destroys both parked and handed-out objects;
        // destroyed Unity objects compare equal to null.
        pool.Clear();
        Assert.Equal(0, shown.transform.childCount);
        Assert.Equal(0, poolParent.childCount);
        Assert.Contains("clear", a.Calls);
        Assert.True(a == null && b == null && c == null);
    }

    [Fact]
    public void MultiplePoolKeepsOneRecordPerTemplate()
    {
        var pool = Scripted<MultipleObjectsPoolBase>("Pools", null);
        pool.SetTemplateDirectly("Coin", Template("Coin"));
        pool.SetTemplateDirectly("Gem", Template("Gem"));
        // A second template for an existing key is ignored, so "Coin" clones keep the first
        // template's name.
        pool.SetTemplateDirectly("Coin", Template("Other"));
        var coin = pool.GetPoolGameObj("Coin");
        var gem = pool.GetPoolGameObj("Gem");
        Assert.Equal("Coin(Clone)", coin.name);
        Assert.Equal("Gem(Clone)", gem.name);
        Assert.Equal(new[] { coin }, pool.GetAllActiveObjs("Coin"));

        // The second call at 0.3 s restarts the timer instead of adding another one. At 0.6 s the
        // coin is still active, and by 0.9 s it has been recycled, 0.5 s after the second call.
        pool.AutoRecycleObj("Coin", coin, 0.5f);
        Seconds(0.3f);
        pool.AutoRecycleObj("Coin", coin, 0.5f);
        Seconds(0.3f);
        Assert.Single(pool.GetAllActiveObjs("Coin"));
        Seconds(0.3f);
        Assert.Empty(pool.GetAllActiveObjs("Coin"));
        // The recycled coin is the one handed out next.
        Assert.Same(coin, pool.GetPoolGameObj("Coin"));

        // Clearing a key drops its record, so lookups on it return null, just as they do for a key
        // that was never set.
        pool.ClearPoolObjectData("Gem");
        Assert.Null(pool.GetAllActiveObjs("Gem"));
        Assert.Null(pool.GetPoolGameObj("Nothing"));
    }

    [Fact]
    public void AnObjectTakenAgainAfterAHandRecycleIsNotRecycledByTheOldTimer()
    {
        var pool = Scripted<MultipleObjectsPoolBase>("Pools", null);
        pool.SetTemplateDirectly("Coin", Template("Coin"));
        var coin = pool.GetPoolGameObj("Coin");
        // The coin is recycled by hand at 0.2 s and taken again; when the old timer would have
        // fired at 0.5 s, the coin must stay active.
        pool.AutoRecycleObj("Coin", coin, 0.5f);
        Seconds(0.2f);
        pool.RecycleObj("Coin", coin);
        Assert.Same(coin, pool.GetPoolGameObj("Coin"));
        Seconds(0.5f);
        Assert.Equal(new[] { coin }, pool.GetAllActiveObjs("Coin"));
    }

    [Fact]
    public void PoolWithoutTemplateLoadsItFromResourcesOrReportsIt()
    {
        Resources.StandInRegister("Pool/Star", Template("Star"));
        var pool = Scripted<MultipleObjectsPoolBase>("Pools", null);
        pool.LoadTemplateFromResources("Star", "Pool/Star");
        Assert.Equal("Star(Clone)", pool.GetPoolGameObj("Star").name);
        pool.LoadTemplateFromResources("Missing", "Pool/Missing");
        Assert.Null(pool.GetPoolGameObj("Missing"));
    }
}
