using UnityEngine;

public class ChangePosition : MonoBehaviour {

    public MSprite menu;
    public int k=1;
	// Use this for initialization
	void Start () {
        Invoke("pos", 0.05f);
	}

    void pos()
    {
        // Shifts k view widths to the left, divided by menu.scaleX. For example, width 10, k 2 and
        // scaleX 0.5 give x = -40.
        transform.localPosition = new Vector3(-MApplication.instance.worldViewArea.width * k / menu.scaleX, 0, 0);
    }
	// Update is called once per frame
	void Update () {
	
	}
}
