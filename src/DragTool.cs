/*
 * Lets the pointer carry a separate tool object while this button hides its own renderer and its
 * first child, with an optional sound playing. On release, the tool, the button and the child all
 * return to their earlier state.
 */
using UnityEngine;

public class DragTool : MonoBehaviour
{
    public GameObject tool;
     Vector3 oldPos;
    Vector3 p;
    public bool block=false;
    /// <summary>
    /// Set to true by AddPena once all its points are covered.
    /// </summary>
    public bool active = false;
    public MSound sound=null;
    MSprite sprite;
    void Start()
    {
        sprite=GetComponent<MSprite>();
    }
    void OnMouseDown()
    {
       
        if (!block)
        {
            if (sound != null) { sound.play(); }
            
            // The tool's position is saved, not this button's, because the tool is what moves.
            oldPos = tool.transform.position;
            p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            p.z = -1;
            tool.transform.position = p;
            renderer.enabled = false;
            // GetChild(0) is used here and on release, so the button needs at least one child.
            transform.GetChild(0).gameObject.SetActive(false);
        }
      
    }

    void OnMouseDrag()
    {
        if (!block)
        {
            p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            p.z = -1;
            tool.transform.position = p;
        }
    }
    void OnMouseUp()
    {
        if (!block) 
        {
            
            if(sound!=null){sound.stop();}
            tool.transform.position = oldPos;
            renderer.enabled = true;
            transform.GetChild(0).gameObject.SetActive(true);
            // Releasing "mask_tool" while the step is 5 moves the step to 6 and calls MHelper's
            // left on "Content". Because the step changes at once, this runs a single time.
            if (renderer.name == "mask_tool" && MHelper.instance.step == 5) 
            {
                MHelper.instance.step++;
                MHelper.instance.left(GameObject.Find("Content"));
            }
        }
        
    }
    
	
	// Update is called once per frame
	void Update () {
	}
}
