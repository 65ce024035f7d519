/*
 * Tests the resource layer. Packages map keys to asset paths per quality, and the cache loads
 * those paths at once or queued until a frame, freeing only what nothing references. Auto
 * references spawn and tint the asset for their key from the package their manager assigns. Pools,
 * the recycling plant and ResourceDatabase hand out or look up objects. Database registers the
 * prefabs a package needs, and Package creates the shared cache when there is none, so several
 * packages in one test use one cache.
 */
using System.Collections.Generic;

using Xunit;

using UnityEngine;

public class ResourceTests : SceneTest
{
    // Each key names a prefab (a renderer, bounds as wide as the quality's rank) at "<quality>/<key>".
    public static ResourcePackage.Level Database(ResourcePackage.Quality quality, params string[] keys)
    {
        ResourcePackage.Level level = new ResourcePackage.Level();
        level.quality = quality;
        level.entries = new ResourcePackage.DatabaseEntry[keys.Length];
        for (int i = 0; i < keys.Length; i++)
        {
            ResourcePackage.DatabaseEntry entry = level.entries[i] = new ResourcePackage.DatabaseEntry();
            entry.name = keys[i];
            // The path is quality then key, for example "Mid/peg", and the prefab is registered
            // under it.
            entry.assetPath = quality + "/" + keys[i];
            GameObject prefab = Host.Prefab(keys[i]);
            prefab.AddComponent<Renderer>();
            // Width is the quality's rank plus one, so the later assertion of width 2 for the Mid
            // default shows which database served.
            prefab.AddComponent<NMBounds>().width = (int)quality + 1;
            Host.RegisterResource(entry.assetPath, prefab);
        }
        return level;
    }

    // A package, and the resource cache if there is none yet.
    public static ResourcePackage Package(params ResourcePackage.Level[] databases)
    {
        if (ResourceCache.Instance == null)
        {
            Build("cache").AddComponent<ResourceCache>().gameObject.active = true;
        }
        GameObject go = Build("package");
        ResourcePackage package = go.AddComponent<ResourcePackage>();
        package.databases = databases;
        go.active = true;
        return package;
    }

    [Fact]
    public void ReferencesSpawnTheAssetsOfTheDetectedQualityTinted()
    {
        // Two qualities of the same keys, and a second package holding only "inner".
        ResourcePackage package = Package(Database(ResourcePackage.Quality.Low, "peg", "star"),
            Database(ResourcePackage.Quality.Mid, "peg", "star"));
        ResourcePackage other = Package(Database(ResourcePackage.Quality.Mid, "inner"));

        GameObject level = Build("level");
        level.AddComponent<DetectQualityLevel>().defaultQuality = ResourcePackage.Quality.Mid;
        AutoResourceManager manager = level.AddComponent<AutoResourceManager>();
        manager.package = package;
        ResourceAutoReference peg = Build("peg", level.transform).AddComponent<ResourceAutoReference>();
        peg.key = "peg";
        TintedAutoReference star = Build("star", level.transform).AddComponent<TintedAutoReference>();
        star.key = "star";
        star.tint = Color.red;
        GameObject nested = Build("nested", level.transform);
        nested.AddComponent<AutoResourceManager>().package = other;
        ResourceAutoReference inner = Build("inner", nested.transform).AddComponent<ResourceAutoReference>();
        // inner gets no explicit key; after Reset its spawned child is named "inner".
        inner.Reset();
        // Assigns packages before activation; inner sits under the nested manager and is served
        // from the other package.
        manager.AssignPackages();

        level.SetActiveRecursively(true);
        Host.Frame();
        Assert.Equal("peg", peg.transform.GetChild(0).name);
        // Width 2 comes from the Mid database, the detected default.
        Assert.Equal(2f, peg.Bounds.Width);
        Renderer tinted = star.transform.GetChild(0).GetComponent<Renderer>();
        Assert.Equal(Color.red, tinted.material.color);
        // Changing Tint recolours the spawned renderer after a frame.
        star.Tint = Color.blue;
        Host.Frame();
        Assert.Equal(Color.blue, tinted.material.color);
        Assert.Equal("inner", inner.transform.GetChild(0).name);

        // Spawned while loads are queued, as during a level load, it is tinted once its asset arrives.
        ResourceCache.Instance.Async = true;
        TintedAutoReference queued = Build("queued", level.transform).AddComponent<TintedAutoReference>();
        queued.key = "star";
        queued.tint = Color.red;
        // Set by hand because it was built after AssignPackages ran.
        queued.package = package;
        queued.gameObject.active = true;
        Host.Frames(2);
        Assert.Equal(Color.red, queued.transform.GetChild(0).GetComponent<Renderer>().material.color);
        // With no database of the detected quality, the nearest serves.
        Assert.NotNull(Package(Database(ResourcePackage.Quality.Low, "moon")).FindAsset("moon"));
    }

    [Fact]
    public void CacheLoadsQueuedAndFreesOnlyUnreferencedAssets()
    {
        ResourcePackage package = Package(Database(ResourcePackage.Quality.Ultra, "peg", "star"));
        ResourceCache cache = ResourceCache.Instance;
        // peg is loaded straight from Resources and star through the cache, to compare against
        // later loads.
        Object peg = Resources.Load("Ultra/peg", typeof(GameObject));
        Object star = cache.Load("Ultra/star");

        cache.Async = true;
        List<Object> loaded = new List<Object>();
        package.FindAsset("peg", o => loaded.Add(o));
        package.FindAsset("none", o => loaded.Add(o));
        // With Async on, both requests wait: the cache reports loading and no callback runs until
        // a frame passes, and the unknown key never calls back.
        Assert.True(cache.Loading);
        Assert.Empty(loaded);
        Host.Frame();
        Assert.False(cache.Loading);
        Assert.Equal(new[] { peg }, loaded.ToArray());

        // Releases the one cache reference to star. Fresh prefabs are then registered at both
        // paths, so an asset that gets freed reloads as a different object.
        cache.Unload("Ultra/star");
        Host.RegisterResource("Ultra/peg", Host.Prefab("peg"));
        Host.RegisterResource("Ultra/star", Host.Prefab("star"));
        FreeSpaceAction free = Build("free").AddComponent<FreeSpaceAction>();
        free.PerformAction();
        // peg survives because the package still references it from FindAsset, while star is freed
        // and reloads as a new object.
        Assert.Same(peg, cache.Load("Ultra/peg"));
        // Releases the reference the Load just took.
        cache.Unload("Ultra/peg");
        Assert.NotSame(star, cache.Load("Ultra/star"));

        // A package gives back its references once, unloaded or gone: what another holds stays cached.
        ResourcePackage shared = Package(package.databases);
        // The second package gets the same cached peg.
        Assert.Same(peg, shared.FindAsset("peg"));
        package.UnloadAll();
        Object.Destroy(package.gameObject);
        // Unloading then destroying the first package gives its reference back once; the second
        // still holds peg, so freeing keeps it.
        Host.Frame();
        free.PerformAction();
        Assert.Same(peg, cache.Load("Ultra/peg"));
        cache.Unload("Ultra/peg");
        Object.Destroy(shared.gameObject);
        Host.Frame();
        free.PerformAction();
        // With both packages gone, freeing drops peg and the next load is a new object.
        Assert.NotSame(peg, cache.Load("Ultra/peg"));
    }

    [Fact]
    public void PoolPreCachesReusesAndOverflows()
    {
        ResourcePackage package = Package(Database(ResourcePackage.Quality.Ultra, "digit"));
        GameObject go = Build("pool");
        ResourcePool pool = go.AddComponent<ResourcePool>();
        pool.package = package;
        pool.toCache = new[] { new ResourcePool.PreCacheData { key = "digit", instances = 2 } };
        // Activation pre-creates the two requested instances, inactive, as children of the pool.
        go.active = true;
        Assert.Equal(2, go.transform.childCount);
        Assert.False(go.transform.GetChild(0).gameObject.active);

        ResourcePool.InstanceInfo first = pool.Instantiate("digit");
        ResourcePool.InstanceInfo second = pool.Instantiate("digit");
        Assert.True(first.instance.active);
        Assert.NotSame(first.instance, second.instance);
        // A third request past the two cached grows the pool to three, and an unknown key gives
        // null.
        pool.Instantiate("digit");
        Assert.Equal(3, go.transform.childCount);
        Assert.Null(pool.Instantiate("star"));

        first.instance.transform.parent = Build("number").transform;
        // Storing an instance deactivates it and moves it back under the pool, and it is handed
        // out again next.
        pool.Store(first);
        Assert.False(first.instance.active);
        Assert.Same(go.transform, first.instance.transform.parent);
        Assert.Same(first.instance, pool.Instantiate("digit").instance);
    }

    [Fact]
    public void DatabaseFindsAssetsByKey()
    {
        GameObject star = Host.Prefab("star");
        GameObject ring = Host.Prefab("ring");
        ResourceDatabase database = Build("database").AddComponent<ResourceDatabase>();
        // ring is added twice under the same key.
        foreach (GameObject asset in new[] { Host.Prefab("peg"), star, ring, ring })
        {
            ResourceDatabase.Association association = new ResourceDatabase.Association();
            association.key = asset.name;
            association.asset = asset;
            database.resources.Add(association);
        }
        database.gameObject.active = true;
        Assert.Null(database.FindAsset("moon"));
        // Remove drops peg; the duplicate ring entries still resolve to ring.
        database.Remove("peg");
        Assert.Null(database.FindAsset("peg"));
        Assert.Same(star, database.FindAsset("star"));
        Assert.Same(ring, database.FindAsset("ring"));
        database.Replace("star", ring);
        Assert.Same(ring, database.FindAsset("star"));
        // Replace on a missing key adds it.
        database.Replace("moon", star);
        Assert.Same(star, database.FindAsset("moon"));
    }

    [Fact]
    public void PlantHandsOutAndTakesBackPooledObjects()
    {
        GameObject flag = Build("reverted");
        GameObject go = Build("plant");
        RecyclingPlant plant = go.AddComponent<RecyclingPlant>();
        plant.requiredObjects = new RecyclingPlant.TaggedObject[0];
        for (int i = 0; i < 2; i++)
        {
            // Exactly two pooled pulses, each able to play a clip and particles, switch flag on
            // through its unique-changes invoker and recycle itself into the plant.
            GameObject pulse = Build("pulse", go.transform);
            Recyclable recyclable = pulse.AddComponent<Recyclable>();
            recyclable.animations = new[] { pulse.AddComponent<Animation>() };
            Host.AddClip(recyclable.animations[0], "pulse", 1f);
            recyclable.particleSystems = new[] { pulse.AddComponent<ParticleSystem>() };
            recyclable.uniqueChanges = pulse.AddComponent<NMManualInvoker>();
            pulse.AddComponent<NMSetObjectsActiveAction>().targets = new[] { flag };
            recyclable.uniqueChanges.Reset();
            RecycleObjectAction recycle = pulse.AddComponent<RecycleObjectAction>();
            recycle.plant = plant;
            recycle.root = pulse;
        }
        go.active = true;

        // The request uses a separate prefab also named pulse and gets the pooled children.
        GameObject prefab = Host.Prefab("pulse");
        GameObject used = plant.Instantiate(prefab, Vector3.one, Quaternion.identity);
        Assert.True(used.active);
        Assert.Equal(Vector3.one, used.transform.position);
        Assert.NotSame(used, plant.Instantiate(prefab, Vector3.zero, Quaternion.identity));
        // With both pulses out the plant gives null rather than growing, and an object it holds no
        // copies of also gives null.
        Assert.Null(plant.Instantiate(prefab, Vector3.zero, Quaternion.identity));
        Assert.Null(plant.Instantiate(flag, Vector3.zero, Quaternion.identity));

        used.animation.Play("pulse");
        used.GetComponent<ParticleSystem>().Play();
        used.transform.parent = Build("peg").transform;
        // Recycling stops the animation and particles, deactivates the pulse and returns it under
        // the plant. It also runs its unique changes, which activate flag, and the same pulse is
        // then handed out again.
        used.GetComponent<RecycleObjectAction>().PerformAction();
        Assert.False(used.active || used.animation.isPlaying || used.GetComponent<ParticleSystem>().isPlaying);
        Assert.Same(go.transform, used.transform.parent);
        Assert.True(flag.active);
        Assert.Same(used, plant.Instantiate(prefab, Vector3.zero, Quaternion.identity));
    }
}
