/*
 * Plays a sound on press and another on release, followed by a random exclamation. It then sets
 * the "hair" sprite to the first image of the style named after this object and records that
 * number in MHelper.
 */
using System;
using UnityEngine;

public class ChangeHair : MonoBehaviour {

    MSprite hair;
    public MSound up;
    public MSound down;
    public MSound wow;
	// Use this for initialization
	void Start () {
        hair = GameObject.Find("hair").GetComponent<MSprite>();
	}

    void OnMouseDown() { down.play(); }
    void OnMouseUp()
    {
        up.play();
        // Integer Random.Range excludes its upper bound, so the clip loaded is one of wow1 to
        // wow5.
        wow.GetComponent<AudioSource>().clip= Resources.Load<AudioClip>("sounds/wow"+UnityEngine.Random.Range(1,6));
        wow.play();
        hair.src = "img/hair/"+renderer.name+"/1";
        MHelper.instance.hair = Convert.ToInt32(renderer.name);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
