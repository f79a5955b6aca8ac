/*
 * On release, sets the "Back" sprite to the background named after this object and stores that
 * name in MHelper's fon as an integer.
 */
using System;
using UnityEngine;

public class ChangeBack : MonoBehaviour {

    MSprite back;
	void Start () {
        back = GameObject.Find("Back").GetComponent<MSprite>();
	}

    void OnMouseUp()
    {
        back.src = "img/fons/" + renderer.name;
        MHelper.instance.fon = Convert.ToInt32(renderer.name);
    }
	
	void Update () {
	
	}
}
