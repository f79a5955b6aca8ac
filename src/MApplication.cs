using UnityEngine;

/// <summary>
/// The application's view, shared through instance.
/// </summary>
public class MApplication : MonoBehaviour {

    public static MApplication instance;

    void Awake () {
        instance = this;
    }

    // The part of world space that Camera.main shows.
    public Rect worldViewArea
    {
        get
        {
            Vector3 min = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
            Vector3 max = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
            return new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
        }
    }
}
