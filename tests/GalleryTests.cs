/*
 * Checks that the gallery viewer lays out one tile per unlock, choosing the unlocked or locked
 * prefab from the local total_rainbows board. It also checks that a tile's preview loads its image
 * into the overlay. The resource package holds the UNLOCKED and LOCKED images, the full image b
 * and the digit images used by the locked tile's count.
 */
using Xunit;

using UnityEngine;

public class GalleryTests : SceneTest
{
    [Fact]
    public void ViewerLaysOutImagesUnlockedByRainbowsAndPreviewsOne()
    {
        Boot();
        CALTATRO.Score rainbows = new CALTATRO.Score();
        // Five rainbows on the local board decide which unlocks are open.
        rainbows.score = 5;
        NMLeaderboardLookup.Instance["local"].Submit("total_rainbows", rainbows);

        ResourcePackage package = ResourceTests.Package(ResourceTests.Database(ResourcePackage.Quality.Ultra,
            "a_UNLOCKED", "b_UNLOCKED", "c_UNLOCKED", "d_UNLOCKED", "d_LOCKED", "b", "n0", "n1"));

        GameObject registry = Build("registry");
        GalleryRegistry.Unlock[] unlocks = new GalleryRegistry.Unlock[4];
        for (int i = 0; i < 4; i++)
        {
            unlocks[i] = new GalleryRegistry.Unlock();
            unlocks[i].image = "abcd".Substring(i, 1);
            // a, b, c and d need 3, 4, 5 and 10 rainbows, so with five only d stays locked.
            unlocks[i].rainbows = i == 3 ? 10 : i + 3;
        }
        registry.AddComponent<GalleryRegistry>().unlocks = unlocks;
        registry.active = true;

        GameObject unlocked = Host.Prefab("unlocked");
        unlocked.AddComponent<ResourceAutoReference>();
        unlocked.AddComponent<PreviewGalleryImage>();
        GameObject locked = Host.Prefab("locked");
        locked.AddComponent<ResourceAutoReference>();
        GameObject number = new GameObject("count");
        number.transform.parent = locked.transform;
        MultiColouredNumbers.IndexKeys digits = new MultiColouredNumbers.IndexKeys();
        digits.keys = new[] { "n0", "n1" };
        number.AddComponent<MultiColouredNumbers>().indices = new[] { digits };

        GameObject overlay = Build("overlay");
        GameObject viewerObject = Build("viewer");
        GalleryViewer viewer = viewerObject.AddComponent<GalleryViewer>();
        viewer.unlockedPrefab = unlocked;
        viewer.lockedPrefab = locked;
        viewer.package = package;
        viewer.overlayParent = overlay;
        viewer.imageReference = Build("image", overlay.transform).AddComponent<ResourceAutoReference>();
        viewer.imageReference.package = package;
        viewer.imagesPerRow = 3;
        viewerObject.active = true;
        Host.Frames(2);

        // Rows of three, centred; the locked one shows the rainbows it needs.
        Transform shown = viewerObject.transform;
        Assert.Equal(4, shown.childCount);
        string[] names = { "a", "b", "c", "locked(Clone)" };
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(names[i], shown.GetChild(i).name);
            // Tiles sit five units apart and centred: x is -5, 0, 5 in the first row, and d wraps
            // to x -5, y -5.
            Assert.Equal(i % 3 * 5f - 5f, shown.GetChild(i).localPosition.x, 4);
            Assert.Equal(i / 3 * -5f, shown.GetChild(i).localPosition.y, 4);
        }
        // An unlocked tile holds its UNLOCKED image. The locked tile keeps its clone name, with
        // the number first and its LOCKED image second.
        Assert.Equal("c_UNLOCKED", shown.GetChild(2).GetChild(0).name);
        Transform count = shown.GetChild(3).GetChild(0);
        Assert.Equal("d_LOCKED", shown.GetChild(3).GetChild(1).name);
        Assert.Equal(new[] { "n0", "n1" }, new[] { count.GetChild(0).name, count.GetChild(1).name });

        // Previewing b shows the overlay and puts the full b image under imageReference.
        shown.GetChild(1).GetComponent<PreviewGalleryImage>().PerformAction();
        Host.Frame();
        Assert.True(overlay.active);
        Assert.Equal(1, viewer.imageReference.transform.childCount);
        Assert.Equal("b", viewer.imageReference.transform.GetChild(0).name);
    }
}
