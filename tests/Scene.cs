using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a new scene as the game's would hold it: a camera showing world x and y from
// -4 to 4 on a 1024 by 1024 pixel screen, so world (x, y) is screen pixel (128x + 512, 128y + 512).
public class Scene
{
    protected MHelper helper;

    public Scene()
    {
        Engine.Clear();
        Screen.width = Screen.height = 1024;
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>().orthographicSize = 4;
        GameObject app = new GameObject("App");
        app.AddComponent<MApplication>();
        helper = app.AddComponent<MHelper>();
    }

    // An object with a sprite of the given size in pixels.
    protected static GameObject Sprite(string name, int width = 100, int height = 100)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite(new Texture2D(width, height));
        go.AddComponent<MSprite>();
        return go;
    }

    protected static void AssertAt(Vector3 expected, GameObject go)
    {
        Assert.True((go.transform.position - expected).magnitude < 1e-4f, go.name + " at " + go.transform.position);
    }

    // The mouse at a world point, one message, then one frame, as the engine delivers it.
    protected static void Mouse(GameObject target, string message, float x, float y)
    {
        Input.mousePosition = new Vector3(x * 128 + 512, y * 128 + 512, 0);
        target.SendMessage(message);
        Engine.Step(0.02f);
    }
}
