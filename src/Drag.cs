/*
 * While block is false, the object follows the pointer at z -1 from press to release and then
 * snaps back to where it stood when pressed.
 */
using UnityEngine;

public class Drag : MonoBehaviour {

    Vector3 oldPos;
    Vector3 p;
    public bool block;
	// Use this for initialization
	void Start () {
	
	}

    void OnMouseDown()
    {
        if (!block) 
        {
            // The press position is saved before moving, so OnMouseUp can put the object back
            // there.
            oldPos = transform.position;
            p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            p.z = -1;
            transform.position = p;
        }
    }

    void OnMouseDrag()
    {
       if(!block)
        {
            p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            p.z = -1;
            transform.position = p;
        }
    }
    void OnMouseUp()
    {
       if(!block) 
        {
        transform.position = oldPos;
        }
    }
}
