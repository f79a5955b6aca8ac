using UnityEngine;

/// <summary>
/// Sits beside a SpriteRenderer: src picks the sprite from Resources, and the sizes are read in
/// world units at 100 texture pixels a unit.
/// </summary>
public class MSprite : MonoBehaviour {

    string source;

    public string src
    {
        get { return source; }
        set
        {
            source = value;
            GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(value);
        }
    }

    public float scaleX { get { return transform.localScale.x; } }

    public float x { get { return transform.position.x; } }

    // The sprite's own size, without the object's scale.
    public float width_clear { get { return sprite.texture.width / sprite.pixelsPerUnit; } }

    public float height_clear { get { return sprite.texture.height / sprite.pixelsPerUnit; } }

    public float height { get { return height_clear * transform.localScale.y; } }

    Sprite sprite { get { return GetComponent<SpriteRenderer>().sprite; } }
}
