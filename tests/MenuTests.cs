/*
 * Tests the menu and drag scripts one at a time. Each test builds only the objects its script
 * needs and runs Engine.Step(0), so Start runs with no time passing. Most then send mouse messages
 * through Mouse and check sprite sources, MHelper fields, sounds and positions. Moves made by
 * tweens are checked after a further frame long enough for them to end. The panel test steps time
 * in small spans to catch a delayed call.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MenuTests : Scene
{
    [Fact]
    public void BackgroundButtonShowsItsBackground()
    {
        GameObject back = Sprite("Back");
        GameObject button = Sprite("3");
        button.AddComponent<ChangeBack>();
        // A zero-length frame runs Start without moving Time.time.
        Engine.Step(0);

        Mouse(button, "OnMouseUp", 0, 0);

        Assert.Equal("img/fons/3", back.GetComponent<MSprite>().src);
        Assert.Equal("img/fons/3", back.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(3, helper.fon);
    }

    [Fact]
    public void HairstyleButtonPlaysSoundsAndShowsTheHairstyle()
    {
        GameObject hair = Sprite("hair");
        ChangeHair button = Sprite("2").AddComponent<ChangeHair>();
        button.down = Sound("down");
        button.up = Sound("up");
        button.wow = Sound("wow");
        Engine.Step(0);

        Mouse(button.gameObject, "OnMouseDown", 0, 0);
        Assert.True(button.down.GetComponent<AudioSource>().isPlaying);
        Assert.False(button.up.GetComponent<AudioSource>().isPlaying);

        HashSet<string> clips = new HashSet<string>();
        // Two hundred releases collect every clip name the wow source has been given; the set must
        // hold all five names and nothing else.
        for (int i = 0; i < 200; i++)
        {
            Mouse(button.gameObject, "OnMouseUp", 0, 0);
            clips.Add(button.wow.GetComponent<AudioSource>().clip.name);
        }
        Assert.Equal(new HashSet<string> { "sounds/wow1", "sounds/wow2", "sounds/wow3", "sounds/wow4", "sounds/wow5" }, clips);
        Assert.True(button.up.GetComponent<AudioSource>().isPlaying);
        Assert.True(button.wow.GetComponent<AudioSource>().isPlaying);
        Assert.Equal("img/hair/2/1", hair.GetComponent<MSprite>().src);
        Assert.Equal(2, helper.hair);
    }

    /// <summary>
    /// AudioSource is added before MSound, which looks it up when asked to play.
    /// </summary>
    static MSound Sound(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<AudioSource>();
        return go.AddComponent<MSound>();
    }

    [Theory]
    [InlineData(0, 5.5f)]   // inside the view: slides to xMax 4 plus 0.75 of its 2 units' width
    [InlineData(8, 8)]      // already off the right edge: stays
    public void CategoryButtonSetsStateIconsAndClosesTheTool(float toolX, float expectedX)
    {
        GameObject tool = Sprite("tool", 200);
        tool.transform.position = new Vector3(toolX, 0, 0);
        ChangeState category = Sprite("face").AddComponent<ChangeState>();
        category.btns = new[] { Sprite("b1").GetComponent<MSprite>(), Sprite("b2").GetComponent<MSprite>() };
        Engine.Step(0);

        Mouse(category.gameObject, "OnMouseDown", 0, 0);

        Assert.Equal("face", helper.state);
        Assert.True(helper.flagPanel);
        Assert.Equal("img/face/icon/1", category.btns[0].src);
        Assert.Equal("img/face/icon/2", category.btns[1].src);
        // One 0.5-second frame takes a tween of that length or less to its end, since the tween's
        // progress is clamped at 1.
        Engine.Step(0.5f);
        Assert.Equal(expectedX, tool.transform.position.x, 4);
    }

    [Fact]
    public void CloseButtonClearsFlagPanel()
    {
        GameObject close = Sprite("close");
        close.AddComponent<ClosePanel>();
        helper.flagPanel = true;
        Engine.Step(0);

        Mouse(close, "OnMouseDown", 0, 0);

        Assert.False(helper.flagPanel);
    }

    [Fact]
    public void PanelIsPlacedKViewWidthsLeftAfterAFifthOfATenthOfASecond()
    {
        GameObject menu = Sprite("menu");
        menu.transform.localScale = new Vector3(0.5f, 1, 1);
        ChangePosition panel = new GameObject("panel").AddComponent<ChangePosition>();
        panel.transform.parent = menu.transform;
        panel.menu = menu.GetComponent<MSprite>();
        panel.k = 2;

        Engine.Step(0);
        // Time stands at 0.04 after this step and at 0.06 after the next, so the placement must
        // come due between them.
        Engine.Step(0.04f);
        // This must be exactly 0: nothing may move before the delayed call.
        Assert.Equal(0, panel.transform.localPosition.x);
        Engine.Step(0.02f);
        Assert.Equal(-32, panel.transform.localPosition.x, 4);
    }

    [Theory]
    [InlineData(false, 2, 3)]
    [InlineData(true, 1, 1)]
    public void ItemFollowsThePointerAndSnapsBackUnlessBlocked(bool block, float heldX, float heldY)
    {
        Drag item = Sprite("item").AddComponent<Drag>();
        item.transform.position = new Vector3(1, 1, 0);
        item.block = block;
        Engine.Step(0);

        Mouse(item.gameObject, "OnMouseDown", 0, 0);
        Mouse(item.gameObject, "OnMouseDrag", 2, 3);
        // Unblocked, the item takes the pointer's place at z -1; blocked, it stays where it
        // started.
        AssertAt(new Vector3(heldX, heldY, block ? 0 : -1), item.gameObject);

        Mouse(item.gameObject, "OnMouseUp", 2, 3);
        // In both cases, release puts the item back at its start.
        AssertAt(new Vector3(1, 1, 0), item.gameObject);
    }

    [Fact]
    public void ToolFollowsThePointerWhileItsButtonHides()
    {
        GameObject tool = Sprite("brush");
        tool.transform.position = new Vector3(3, 0, 0);
        DragTool button = Sprite("brush_tool").AddComponent<DragTool>();
        GameObject icon = new GameObject("icon");
        icon.transform.parent = button.transform;
        button.tool = tool;
        Engine.Step(0);

        Mouse(button.gameObject, "OnMouseDown", 0, 0);
        // While dragging, the button hides its own sprite and deactivates its icon child.
        Assert.False(button.renderer.enabled);
        Assert.False(icon.activeSelf);
        Mouse(button.gameObject, "OnMouseDrag", 1, 2);
        AssertAt(new Vector3(1, 2, -1), tool);

        Mouse(button.gameObject, "OnMouseUp", 1, 2);
        AssertAt(new Vector3(3, 0, 0), tool);
        Assert.True(button.renderer.enabled);
        Assert.True(icon.activeSelf);
    }

    [Fact]
    public void MaskToolReleasedAtStepFiveBringsTheNextPanel()
    {
        GameObject content = new GameObject("Content");
        DragTool button = Sprite("mask_tool").AddComponent<DragTool>();
        new GameObject("icon").transform.parent = button.transform;
        button.tool = Sprite("mask");
        button.sound = new GameObject("sound").AddComponent<MSound>();
        button.sound.gameObject.AddComponent<AudioSource>();
        helper.step = 5;
        Engine.Step(0);

        Mouse(button.gameObject, "OnMouseDown", 0, 0);
        Assert.True(button.sound.GetComponent<AudioSource>().isPlaying);
        Mouse(button.gameObject, "OnMouseUp", 0, 0);
        Assert.False(button.sound.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(6, helper.step);
        // One 0.5-second frame lets the slide finish, so Content is checked at its end point.
        Engine.Step(0.5f);
        Assert.Equal(8, content.transform.position.x, 4);

        // A second drop at step 6 changes neither the step nor Content's position, so the advance
        // does not repeat once step 5 is past.
        Mouse(button.gameObject, "OnMouseDown", 0, 0);
        Mouse(button.gameObject, "OnMouseUp", 0, 0);
        Engine.Step(0.5f);
        Assert.Equal(6, helper.step);
        Assert.Equal(8, content.transform.position.x, 4);
    }
}
