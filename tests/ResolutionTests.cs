/*
 * Sets a 1280 by 960 screen and checks how the HUD adapts. The target projects a width of 640, and
 * the edge-aligned object has its x doubled from 100 to 200 with y and z kept. The uniformly
 * scaled logo keeps scale one, and the stretched bar gets x scale 2 while its y of 3 stays.
 */
using Xunit;

using UnityEngine;

public class ResolutionTests : SceneTest
{
    [Fact]
    public void LayoutAdaptsToAScreenWiderThanTheTarget()
    {
        Host.SetScreen(1280, 960);
        GameObject hud = Build("hud");
        NMTargetResolution target = hud.AddComponent<NMTargetResolution>();
        GameObject edge = Build("edge", hud.transform);
        edge.transform.localPosition = new Vector3(100f, 40f, 1f);
        edge.AddComponent<NMEdgeAlign>();
        NMUniformScaling uniform = Build("logo", hud.transform).AddComponent<NMUniformScaling>();
        NMNonUniformScaling stretch = Build("bar", hud.transform).AddComponent<NMNonUniformScaling>();
        stretch.transform.localScale = new Vector3(1f, 3f, 1f);
        hud.SetActiveRecursively(true);
        Host.Frame();

        Assert.Equal(640f, target.ProjectedResolution.x, 3);
        Assert.Equal(new Vector3(200f, 40f, 1f), edge.transform.localPosition);
        Assert.Equal(Vector3.one, uniform.transform.localScale);
        Assert.Equal(new Vector3(2f, 3f, 1f), stretch.transform.localScale);
    }
}
