/*
 * Drives the brush components and the foam tool AddPena through mouse messages and checks the
 * results in the shared photo texture or in tagged objects. The constructor builds a fresh red
 * photo, a gradient brush and a small brush for each test. Each test wires a component's fields,
 * steps the engine once with zero time, and then sends strokes. Some behaviour depends on flags on
 * the Scene's helper, which tests switch on partway through.
 */
using System;
using UnityEngine;
using Xunit;

// The brushes work on a 200 by 200 red photo at the world's origin, 100 pixels a world unit.
// The pointer is put on pixels whose world places are exact in binary (multiples of 12.5 pixels). The brush texture is a gradient, each pixel its own
// colour, and every brush is 50 pixels across. The brushes that only erase or blacken get a brush
// texture smaller than the photo, or none.
public class SpaTests : Scene
{
    /// <summary>
    /// Compared with exact Color equality, so a painted pixel must match to the last bit.
    /// </summary>
    static readonly Color Red = new Color(1, 0, 0, 1);
    static readonly Color Transparent = new Color(0, 0, 0, 0);
    Texture2D photo;
    SpriteRenderer photoRenderer, brush, small;

    public SpaTests()
    {
        GameObject face = new GameObject("face");
        photoRenderer = Sprite("photo", 200, 200).GetComponent<SpriteRenderer>();
        photoRenderer.transform.parent = face.transform;
        photo = photoRenderer.sprite.texture;
        // Fill covers all 200 × 200 pixels, so the whole photo starts red.
        photo.SetPixels(0, 0, 200, 200, Fill((x, y) => Red));
        brush = Sprite("brush", 200, 200).GetComponent<SpriteRenderer>();
        brush.sprite.texture.SetPixels(0, 0, 200, 200, Fill(Gradient));
        // The small brush's texture is left as created. The tests that use it only check for
        // transparency or black.
        small = Sprite("small brush", 50, 50).GetComponent<SpriteRenderer>();
    }

    static Color Gradient(int x, int y) { return new Color(x / 255f, y / 255f, 0, 1); }

    static Color[] Fill(Func<int, int, Color> colour)
    {
        Color[] pixels = new Color[200 * 200];
        // The index is walked with x fastest, matching SetPixels' row-by-row order from the
        // bottom. For example, i = 201 gives pixel (1, 1).
        for (int i = 0; i < pixels.Length; i++) { pixels[i] = colour(i % 200, i / 200); }
        return pixels;
    }

    static void Stroke(Component script, string message, float x, float y)
    {
        // Turns a photo pixel into a world point, since the 200-pixel photo is centred on the
        // origin at 100 pixels a unit. Pixel (150, 150) becomes world (0.5, 0.5), which is screen
        // pixel (576, 576).
        Mouse(script.gameObject, message, (x - 100) / 100f, (y - 100) / 100f);
    }

    static void Click(Component script, float x, float y)
    {
        Stroke(script, "OnMouseDown", x, y);
        Stroke(script, "OnMouseUp", x, y);
    }

    // Every pixel within 25 of a centre, in the 50 pixel square from 25 left of and below it,
    // holds inside's colour; every other pixel is still red.
    void AssertPainted(Func<int, int, Color> inside, params (int x, int y)[] centres)
    {
        for (int x = 0; x < 200; x++)
        {
            for (int y = 0; y < 200; y++)
            {
                // The strict `< 25` cuts off the right and top rim of the disc. For centre (100,
                // 100), pixel (75, 100) counts but (125, 100) does not, even though both are 25
                // away.
                bool painted = Array.Exists(centres, c => x - c.x < 25 && y - c.y < 25
                    && (x - c.x) * (x - c.x) + (y - c.y) * (y - c.y) <= 25 * 25);
                // Passing null for inside works only with no centres, because then painted is
                // never true and inside is never called.
                Assert.True(photo.GetPixel(x, y).Equals(painted ? inside(x, y) : Red), "pixel " + x + ", " + y);
            }
        }
    }

    // At z -1, the depth AddPena lays foam at and measures from.
    static Point MakePoint(float x, float y)
    {
        GameObject go = new GameObject("point") { tag = "point" };
        go.transform.position = new Vector3(x, y, -1);
        return go.AddComponent<Point>();
    }

    [Fact]
    public void WashingErasesAlongTheDragAndDropsWaterOnEachPoint()
    {
        Clear sponge = new GameObject("sponge").AddComponent<Clear>();
        sponge.sr = photoRenderer;
        sponge.brushTexture = small;
        Point[] points = { MakePoint(1, 1), MakePoint(-1, 2) };
        Engine.Step(0);

        Stroke(sponge, "OnMouseDown", 50, 100);
        // Moving 12.5 pixels paints nothing. Once the drag reaches 100, only the disc at the
        // pointer is erased, not the places passed through.
        Stroke(sponge, "OnMouseDrag", 62.5f, 100);
        AssertPainted(null);
        Stroke(sponge, "OnMouseDrag", 100, 100);
        AssertPainted((x, y) => Transparent, (100, 100));
        Stroke(sponge, "OnMouseUp", 100, 100);
        AssertPainted((x, y) => Transparent, (100, 100));

        // The click leaves two objects tagged `kaplya`, one per point. Pairing drops[i] with
        // points[i] relies on the search returning them in creation order.
        Click(sponge, 150, 150);
        GameObject[] drops = GameObject.FindGameObjectsWithTag("kaplya");
        Assert.Equal(2, drops.Length);
        Engine.Step(1);
        // After one second, each drop rests 0.2 units below its point.
        for (int i = 0; i < 2; i++) { AssertAt(points[i].transform.position - new Vector3(0, 0.2f, 0), drops[i]); }
    }

    [Fact]
    public void BrushNearAnEdgeChangesOnlyThePartInsideTheTexture()
    {
        Clear sponge = new GameObject("sponge").AddComponent<Clear>();
        sponge.sr = photoRenderer;
        Engine.Step(0);

        // Both clicks are 150 pixels outside the photo, out of the brush's 25-pixel reach, so
        // nothing changes.
        Click(sponge, -50, 100);
        Click(sponge, 250, 100);
        AssertPainted(null);
        Click(sponge, 12.5f, 100);
        Click(sponge, 187.5f, 187.5f);
        // Pointers at 12.5 and 187.5 are expected to centre their discs on pixels 12 and 187. The
        // disc at x 12 is clipped at the left edge.
        AssertPainted((x, y) => Transparent, (12, 100), (187, 187));
    }

    [Fact]
    public void PaintShowsTheBrushRaisedByTheToolsHeight()
    {
        Draw lipstick = Sprite("lipstick", 100, 100).AddComponent<Draw>();
        lipstick.sr = photoRenderer;
        lipstick.brushTexture = brush;
        Engine.Step(0);

        // height_clear 1 raises it (50 - 25 - 15) pixels.
        Click(lipstick, 100, 100);

        // The photo pixels equal Gradient at the same coordinates, so the brush pixel is copied to
        // the matching photo pixel. The centre sits 10 pixels above the click.
        AssertPainted(Gradient, (100, 110));
    }

    [Fact]
    public void MaskShowsTheBrushRaisedByTheToolsScaledHeight()
    {
        DrawMask mask = new GameObject("mask").AddComponent<DrawMask>();
        mask.sr = photoRenderer;
        mask.brushTexture = brush;
        mask.tool = Sprite("mask_tool", 100, 100).GetComponent<MSprite>();
        mask.tool.transform.localScale = new Vector3(1, 2, 1);
        Engine.Step(0);

        // height 2 raises it (100 - 25) pixels.
        Click(mask, 100, 50);

        // The click at y 50 lands its disc centred at y 125.
        AssertPainted(Gradient, (100, 125));
    }

    [Fact]
    public void PhotoTakesBlackOnlyWhileDrawingAtThePhotoIsAllowed()
    {
        DrawPhoto pencil = new GameObject("pencil").AddComponent<DrawPhoto>();
        pencil.sr = photoRenderer;
        pencil.brushTexture = small;
        Engine.Step(0);

        // With the helper flag still off, the click leaves the photo red.
        Click(pencil, 100, 100);
        AssertPainted(null);
        helper.flagDrawAtPhoto = true;
        Click(pencil, 100, 100);
        AssertPainted((x, y) => new Color(0, 0, 0, 1), (100, 100));
    }

    [Fact]
    public void WaterErasesBesideThePointer()
    {
        DrawWater shower = new GameObject("shower").AddComponent<DrawWater>();
        shower.sr = photoRenderer;
        shower.brushTexture = small;
        Engine.Step(0);

        Click(shower, 175, 50);

        // The erased disc is centred 150 pixels left of and 100 pixels above the pointer.
        AssertPainted((x, y) => Transparent, (25, 150));
    }

    [Fact]
    public void FoamOverEveryPointAdvancesTheStepOnceAndStartsTheShower()
    {
        AddPena body = Sprite("body").AddComponent<AddPena>();
        body.points = new[] { MakePoint(1, 0), MakePoint(2, 0) };
        body.shower = Sprite("shower").AddComponent<DragTool>();
        Engine.Step(0);

        Mouse(body.gameObject, "OnMouseDown", 0, 0);
        Mouse(body.gameObject, "OnMouseDrag", 1.1f, 0);
        Assert.Empty(GameObject.FindGameObjectsWithTag("pena"));
        // With the foam flag off, coming within 0.1 of the first point leaves it inactive and lays
        // no foam.
        Assert.False(body.points[0].isActive);

        helper.flagPena = true;
        Mouse(body.gameObject, "OnMouseDrag", 1.15f, 0);
        Mouse(body.gameObject, "OnMouseUp", 1.15f, 0);
        Assert.True(body.points[0].isActive);
        // Activating only the first point does not advance the step or show the shower.
        Assert.Equal(0, helper.step);
        Assert.False(body.shower.active);

        Mouse(body.gameObject, "OnMouseDown", 1.15f, 0);
        Mouse(body.gameObject, "OnMouseDrag", 1.5f, 0);
        Mouse(body.gameObject, "OnMouseDrag", 1.9f, 0);
        Mouse(body.gameObject, "OnMouseUp", 1.9f, 0);
        GameObject[] foam = GameObject.FindGameObjectsWithTag("pena");
        Assert.Equal(2, foam.Length);
        // The second foam object sits at the last drag position, at z −1.
        AssertAt(new Vector3(1.9f, 0, -1), foam[1]);
        Assert.Equal("img/result_bubbles", foam[1].GetComponent<MSprite>().src);
        Assert.True(body.points[1].isActive);
        Assert.Equal(1, helper.step);
        Assert.True(body.shower.active);

        Mouse(body.gameObject, "OnMouseDown", 1.9f, 0);
        Mouse(body.gameObject, "OnMouseUp", 1.9f, 0);
        // With every point already active, another click leaves the step at 1.
        Assert.Equal(1, helper.step);
    }
}
