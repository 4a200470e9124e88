/*
 * One scene holds each cosmetic component tested here: fixed and random material colours, a random
 * material, a rotator, a texture scaler on a mask and two frame counters. After 50 frames the test
 * checks the effect of each one on its target.
 */
using UnityEngine;
using Xunit;

public class LooksTest : GameTest
{
    [Fact]
    public void ColoursMaterialsRotationMaskAndFrameRate()
    {
        GameObject a = null, b = null, c = null, d = null, spinner = null, mask = null, counter = null, bare = null;
        // chrome is the only entry in materialList, so the random pick has to return this exact
        // instance, which Assert.Same checks.
        Material chrome = new Material { color = new Color(0.5f, 0.5f, 0.5f) };
        Host.Build(() =>
        {
            a = Make("A"); b = Make("B"); c = Make("C"); d = Make("D");
            foreach (GameObject g in new[] { a, b, c, d }) Add<Renderer>(g);
            MaterialColor colours = Add<MaterialColor>(Make("Colours"));
            colours.targets = new[] { a, b };
            colours.colors = new[] { new Color(1, 0, 0), new Color(0, 0, 1) };
            RandomMaterial material = Add<RandomMaterial>(Make("Random material"));
            material.target = c;
            material.materialList = new[] { chrome };
            RandomMaterialColor colour = Add<RandomMaterialColor>(Make("Random colour"));
            colour.target = d;
            colour.colors = new[] { new Color(0, 1, 0) };
            spinner = Make("Spinner");
            RotateTarget rotate = Add<RotateTarget>(Make("Rotate"));
            // The @ lets the C# keyword object be used as the field name.
            rotate.@object = spinner;
            // The yaw must end at 90. If the 90-degree turn were applied on each of the 50 runs,
            // the yaw would end at 4500 mod 360 = 180.
            rotate.rotationPerUpdate = new Vector3(0, 90, 0);
            mask = Make("Mask");
            Add<Renderer>(mask);
            Add<MaskScaling>(mask);
            counter = Make("FPS");
            Add<GUIText>(counter);
            Add<fps>(counter);
            bare = Make("FPS without text");
            Add<fps>(bare);
        });
        // The resolution is set before running, and at 1600x1200 the mask's texture scale is
        // expected to be 0.8 on both axes.
        Screen.SetResolution(1600, 1200, true, 30);
        Host.Run(50);

        Assert.Equal(1, a.renderer.material.color.r);
        Assert.Equal(1, b.renderer.material.color.b);
        Assert.Same(chrome, c.renderer.material);
        Assert.Equal(1, d.renderer.material.color.g);
        Assert.Equal(90, spinner.transform.localEulerAngles.y, 1);
        Assert.Equal(0.8f, mask.renderer.material.mainTextureScale.x, 4);
        Assert.Equal(0.8f, mask.renderer.material.mainTextureScale.y, 4);
        // The counter shows "50.00". bare has an fps component but no GUIText, and that component
        // must disable itself.
        Assert.Equal("50.00", counter.guiText.text);
        Assert.False(bare.GetComponent<fps>().enabled);
    }
}
