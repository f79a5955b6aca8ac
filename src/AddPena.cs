/*
 * Drops a trail of bubble sprites while the pointer is dragged and MHelper's flagPena is set, and
 * marks each Point the pointer passes close to as active. On release, once every point is active,
 * it advances MHelper's step and sets active on the DragTool in shower. Because of that flag, this
 * happens only once.
 */
using UnityEngine;

public class AddPena : MonoBehaviour {

    Vector3 pos, oldPos;
    Vector3 p;
    public Point[] points;
    public DragTool shower;
	void Start () {
	}

    void OnMouseDown()
    {
         p= Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // A z of -1 keeps both the bubbles and the distance checks in a fixed plane in front of
        // the scene.
        p.z = -1f;
        oldPos = pos=p;
    }

    void OnMouseDrag()
    {
        p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        p.z = -1f;
        pos = p;
       
        // A new bubble appears only after the pointer has moved more than 0.5 world units from the
        // last one, which keeps the bubbles spaced out.
        if (((pos - oldPos).magnitude > 0.5f)&&MHelper.instance.flagPena)
        {
            oldPos = pos;
            foreach (Point point in points)
            {
                // A point counts as covered when the pointer is within 0.2 units of it.
                if ((point.transform.position - pos).magnitude < 0.2f) 
                {
                    point.isActive = true;
                }
            }
            
            GameObject go = new GameObject("pena");
            go.transform.position = pos;
            go.AddComponent<SpriteRenderer>();
            MSprite ms = go.AddComponent<MSprite>();
            ms.src = "img/result_bubbles";
            go.tag = "pena";
            go.renderer.sortingLayerName = "ui";
            go.renderer.sortingOrder = 4;
            BoxCollider2D bx = go.AddComponent<BoxCollider2D>();
            bx.isTrigger = true;
        }
    }
    void OnMouseUp()
    {
      
         
            // Any uncovered point ends the check early. An empty points array passes at once.
            if (!shower.active)
            {
                foreach (Point point in points)
                {
                    if (!point.isActive)
                    {
                        return;
                    }
                }
                MHelper.instance.step++;
                shower.active = true;
            }
        
    }
	
	void Update () {
	
	}
}
