using UnityEngine;

/// <summary>
/// The game's state, shared through instance. The scene sets the flags; the scripts read them and
/// keep the step, background, hairstyle and category.
/// </summary>
public class MHelper : MonoBehaviour {

    public static MHelper instance;
    public bool flagPena;
    public bool flagPanel;
    public bool flagDrawAtPhoto;
    public int step;
    public int fon;
    public int hair;
    public string state;

    void Awake () {
        instance = this;
    }

    // Panels lie one view width apart to the left (see ChangePosition), so sliding their holder
    // one view width to the right brings the next one into view.
    public void left(GameObject go)
    {
        LeanTween.moveX(go, go.transform.position.x + MApplication.instance.worldViewArea.width, 0.5f);
    }
}
