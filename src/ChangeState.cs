/*
 * Pressing selects a state named after this object and raises flagPanel. It then loads that
 * state's icons onto btns in order and slides the "tool" sprite off the right edge of the view.
 */
using UnityEngine;

public class ChangeState : MonoBehaviour
{

    public MSprite []btns;
    MSprite tool;
	// Use this for initialization
	void Start () {
        tool = GameObject.Find("tool").GetComponent<MSprite>();
	}

    void OnMouseDown()
    {
        MHelper.instance.state = renderer.name;
        MHelper.instance.flagPanel = true;
        generateBtns();
        CloseTool();
    }

    void generateBtns()
    {
        for (int i = 0; i < btns.Length; i++) {
            // Button i gets icon i+1, so btns[0] shows ".../icon/1".
            btns[i].src = "img/" + MHelper.instance.state+"/icon/"+(i+1);
        }
    }

    void CloseTool()
    {
        // The tween runs only while the tool is still left of the view's right edge, so repeated
        // presses leave it parked at xMax plus three quarters of its width.
        if (tool.x < MApplication.instance.worldViewArea.xMax) 
        {
            LeanTween.moveX(tool.gameObject, MApplication.instance.worldViewArea.xMax + tool.width_clear * 0.75f, 0.5f);
        }
    }
	// Update is called once per frame
	void Update () {
	
	}
}
