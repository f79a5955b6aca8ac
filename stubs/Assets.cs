// Stand-in for the Unity engine's rendering, camera, input, sound and resources (not to be had
// here): the members that the game's scripts call. Nothing is drawn or heard; textures hold their
// pixels, and Resources.Load gives a blank placeholder named by its path, as the game's art and
// sounds are not here.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        public Sprite(Texture2D texture) { this.texture = texture; }

        public float pixelsPerUnit { get { return 100; } }
    }

    // Pixels row by row from the bottom left.
    public class Texture2D : Object
    {
        public int width, height;
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y) { return pixels[y * width + x]; }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            Color[] block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
            {
                System.Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            }
            return block;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            for (int row = 0; row < blockHeight; row++)
            {
                System.Array.Copy(colors, row * blockWidth, pixels, (y + row) * width + x, blockWidth);
            }
        }

        // Uploads to the graphics card in the engine; nothing to do here.
        public void Apply(bool updateMipmaps) { }

        void CheckBlock(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || x + blockWidth > width || y + blockHeight > height)
            {
                throw new System.ArgumentException("Texture rectangle is out of bounds");
            }
        }
    }

    // Orthographic: orthographicSize is half the view's height in world units.
    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                GameObject[] cameras = GameObject.FindGameObjectsWithTag("MainCamera");
                return cameras.Length == 0 ? null : cameras[0].GetComponent<Camera>();
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float viewHeight = orthographicSize * 2, viewWidth = viewHeight * Screen.width / Screen.height;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x / Screen.width - 0.5f) * viewWidth,
                centre.y + (position.y / Screen.height - 0.5f) * viewHeight, centre.z + position.z);
        }
    }

    // Set by the host.
    public static class Screen
    {
        public static int width = 1024, height = 768;
    }

    // Set by the host.
    public static class Input
    {
        public static Vector3 mousePosition;
    }

    public class BoxCollider2D : Component
    {
        public bool isTrigger;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            Object asset = typeof(T) == typeof(Sprite) ? new Sprite(new Texture2D(100, 100)) : new AudioClip();
            asset.name = path;
            return (T)asset;
        }
    }
}
