// The host's part that Unity and a scene play in the game: builds the scene's objects with their
// fields set as the inspector would, then plays mouse events read from standard input, one frame
// after each, and prints what the scripts changed.
//   press NAME X Y   mouse down on the object NAME (parent/name where names repeat) at screen X Y
//   drag X Y         the held mouse moves to X Y
//   release X Y      the mouse comes up at X Y
//   wait SECONDS     frames pass
// The screen is 1024 by 768 pixels and shows world x from -6.67 to 6.67 and y from -5 to 5.
using System;
using System.Collections.Generic;
using UnityEngine;

// Each mouse command advances the scene by one frame of this length, and wait advances by whole
// frames of it.
const float Frame = 1 / 60f;
// Tagged so that Camera.main finds it; the camera stays at the origin with orthographicSize 5.
GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
camera.AddComponent<Camera>();
GameObject app = new GameObject("App");
// These two come first: Awake runs as each component is added, so MApplication.instance and
// MHelper.instance are set before any script below exists.
app.AddComponent<MApplication>();
MHelper helper = app.AddComponent<MHelper>();
helper.flagPena = helper.flagDrawAtPhoto = true;
helper.step = 4;   // the scene opens at the foam; the mask follows at step 5

GameObject back = Make("Back", 0, 0);
GameObject fons = new GameObject("fons");
// The names 1 to 3 repeat under fons, hairs and tools, so a press should give the parent, as
// fons/2. A bare press 1 gets the first active match in creation order, here fons/1.
for (int i = 1; i <= 3; i++) { Make(i.ToString(), -7 + i, 4.5f, fons).AddComponent<ChangeBack>(); }
GameObject hair = Make("hair", 0, 2);
GameObject hairs = new GameObject("hairs");
MSound up = Sound("up"), down = Sound("down"), wow = Sound("wow");
for (int i = 1; i <= 3; i++)
{
    ChangeHair button = Make(i.ToString(), -7 + i, 3.5f, hairs).AddComponent<ChangeHair>();
    button.up = up;
    button.down = down;
    button.wow = wow;
}

// At 100 pixels a unit, 200 pixels make the tool 2 units wide.
GameObject tool = Make("tool", 3, 2, null, 200);
GameObject tools = new GameObject("tools");
MSprite[] icons = { Make("1", 2, 1, tools).GetComponent<MSprite>(), Make("2", 3, 1, tools).GetComponent<MSprite>() };
// Both category buttons share one pair of icon sprites, so the status shows the icons set by
// whichever button was pressed last.
foreach (string category in new[] { "cream", "paint" }) { Make(category, 4, 4.5f).AddComponent<ChangeState>().btns = icons; }
Make("close", 6, 4.5f).AddComponent<ClosePanel>();
GameObject content = new GameObject("Content");
GameObject menu = Make("menu", 0, 0, content);
// With menu's x scale at 0.5, a local x offset of the child panel moves it only half as far in
// world space.
menu.transform.localScale = new Vector3(0.5f, 1, 1);
ChangePosition panel = Make("panel", 0, 0, menu).AddComponent<ChangePosition>();
panel.menu = menu.GetComponent<MSprite>();
GameObject towel = Make("towel", -3, 1);
towel.AddComponent<Drag>();

// The pictures to wash, paint and foam, 200 pixels (2 units) square along the bottom.
GameObject head = new GameObject("head");
// Each picture is filled with one colour. pattern sits at x 20, outside the view, and serves as
// the brush texture of the scripts below.
SpriteRenderer dirt = Picture("dirt", -5, new Color(0.5f, 0.3f, 0.1f)), face = Picture("face", -2.5f, new Color(1, 0.8f, 0.7f), head);
SpriteRenderer photo = Picture("photo", 0, new Color(1, 1, 1)), glass = Picture("glass", 2.5f, new Color(0.6f, 0.8f, 1));
SpriteRenderer pattern = Picture("pattern", 20, new Color(1, 0.4f, 0.6f));
Clear sponge = dirt.gameObject.AddComponent<Clear>();
sponge.sr = dirt;
sponge.brushTexture = pattern;
// makeup and mask_area lie at the same spot, and both paint into face's texture.
Draw makeup = Make("makeup", -2.5f, -3.5f, head).AddComponent<Draw>();
makeup.sr = face;
makeup.brushTexture = pattern;
DrawMask mask = Make("mask_area", -2.5f, -3.5f, head).AddComponent<DrawMask>();
mask.sr = face;
mask.brushTexture = pattern;
DrawPhoto pencil = photo.gameObject.AddComponent<DrawPhoto>();
pencil.sr = photo;
pencil.brushTexture = pattern;
DrawWater water = glass.gameObject.AddComponent<DrawWater>();
water.sr = glass;
water.brushTexture = pattern;

AddPena body = Make("body", 5, -3.5f).AddComponent<AddPena>();
List<Point> points = new List<Point>();
foreach (float x in new[] { 4.5f, 5.5f })
{
    GameObject point = new GameObject("point") { tag = "point" };
    point.transform.position = new Vector3(x, -3.5f, -1);
    points.Add(point.AddComponent<Point>());
}
body.points = points.ToArray();
// Button gives each tool its own object one unit left of its button. The status reports where
// those tools stand.
DragTool brushTool = Button("brush_tool", 6, 0, "brush"), maskTool = Button("mask_tool", 6, -1, "mask");
body.shower = Button("shower", 6, -2, "shower_head");
body.shower.sound = Sound("water");
mask.tool = maskTool.tool.GetComponent<MSprite>();

// The snapshots are taken before the first frame, so each status counts changes against the
// starting colours, out of 40000 pixels per picture.
SpriteRenderer[] pictures = { dirt, face, photo, glass };
Color[][] before = Array.ConvertAll(pictures, p => p.sprite.texture.GetPixels(0, 0, 200, 200));
// This first frame runs every script's Start and Update before any input is read.
Engine.Step(Frame);

GameObject held = null;
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) { continue; }
    // wait also maps to null here, so it is tested before the unknown-command branch.
    string message = words[0] == "press" ? "OnMouseDown" : words[0] == "drag" ? "OnMouseDrag" : words[0] == "release" ? "OnMouseUp" : null;
    if (words[0] == "wait")
    {
        // A remainder shorter than a frame still takes a whole frame: wait 0.02 steps twice, once
        // with 0.02 left and once with about 0.0033 left.
        for (float left = float.Parse(words[1]); left > 0; left -= Frame) { Engine.Step(Frame); }
    }
    else if (message == null) { Console.WriteLine("unknown command " + words[0]); continue; }
    else
    {
        // Only press looks an object up; drag and release go to the object still held.
        if (words[0] == "press") { held = GameObject.Find(words[1]); }
        // A name that matches nothing prints a message and no status, and it leaves held null, so
        // later drags reach nothing.
        if (words[0] == "press" && held == null) { Console.WriteLine("no object " + words[1]); continue; }
        // press carries the name before its coordinates, so they start one word later.
        int at = words[0] == "press" ? 2 : 1;
        // The pointer is set before the message is sent, so the handlers read the new position.
        Input.mousePosition = new Vector3(float.Parse(words[at]), float.Parse(words[at + 1]), 0);
        // With nothing held, the message goes nowhere, yet the frame below still runs.
        held?.SendMessage(message);
        if (words[0] == "release") { held = null; }
        Engine.Step(Frame);
    }
    // Unknown commands and failed presses skip this through continue.
    Console.WriteLine(Status());
}

// For each picture, counts the pixels whose colour differs from its snapshot. The tag searches
// count only active objects.
string Status()
{
    string changed = "";
    for (int p = 0; p < pictures.Length; p++)
    {
        Color[] now = pictures[p].sprite.texture.GetPixels(0, 0, 200, 200);
        int count = 0;
        // Equals on the Color struct compares all four channels exactly, so any change at all
        // counts.
        for (int i = 0; i < now.Length; i++) { if (!now[i].Equals(before[p][i])) { count++; } }
        changed += " " + pictures[p].name + " " + count;
    }
    GameObject[] drops = GameObject.FindGameObjectsWithTag("kaplya");
    // The sounds field lists the playing sources among down, up and wow, in that order, then the
    // name of wow's clip, or nothing while it has none.
    return string.Format("step {0} fon {1} hair {2} state {3} flagPanel {4} | Back {5} | hair {6} sounds {7} | tool.x {8:F2} icons {9} {10}"
        + " | Content.x {11:F2} panel.x {12:F2} | towel {13} brush {14} mask {15} shower {16} | pena {17} kaplya {18}{19} | changed{20}",
        helper.step, helper.fon, helper.hair, helper.state, helper.flagPanel, back.GetComponent<MSprite>().src,
        hair.GetComponent<MSprite>().src, Playing(down) + Playing(up) + Playing(wow) + wow.GetComponent<AudioSource>().clip?.name,
        tool.transform.position.x, icons[0].src, icons[1].src, content.transform.position.x, panel.transform.position.x,
        towel.transform.position, brushTool.tool.transform.position, maskTool.tool.transform.position,
        body.shower.active ? "on" : "off", GameObject.FindGameObjectsWithTag("pena").Length,
        drops.Length, drops.Length > 0 ? " first at " + drops[0].transform.position : "", changed);
}

string Playing(MSound sound)
{
    return sound.GetComponent<AudioSource>().isPlaying ? sound.name + " " : "";
}

// The sprite is size pixels square, which is size / 100 world units. The parent is set before the
// position, so x and y are world coordinates under any parent scale.
GameObject Make(string name, float x, float y, GameObject parent = null, int size = 100)
{
    GameObject go = new GameObject(name);
    if (parent != null) { go.transform.parent = parent.transform; }
    go.transform.position = new Vector3(x, y, 0);
    go.AddComponent<SpriteRenderer>().sprite = new Sprite(new Texture2D(size, size));
    go.AddComponent<MSprite>();
    return go;
}

SpriteRenderer Picture(string name, float x, Color colour, GameObject parent = null)
{
    SpriteRenderer picture = Make(name, x, -3.5f, parent, 200).GetComponent<SpriteRenderer>();
    // The new array serves only for its length of 40000; each element is replaced by colour.
    picture.sprite.texture.SetPixels(0, 0, 200, 200, Array.ConvertAll(new Color[200 * 200], c => colour));
    return picture;
}

// AudioSource goes on first, because MSound's play and stop look it up on the same object.
MSound Sound(string name)
{
    GameObject go = new GameObject(name);
    go.AddComponent<AudioSource>();
    return go.AddComponent<MSound>();
}

// The icon is a child of the button at the same spot. The tool is a separate object one unit to
// the left, with no parent.
DragTool Button(string name, float x, float y, string toolName)
{
    DragTool button = Make(name, x, y).AddComponent<DragTool>();
    Make("icon", x, y, button.gameObject);
    button.tool = Make(toolName, x - 1, y);
    return button;
}
