using UnityEngine;

public class ClosePanel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    void OnMouseDown()
    {
        // Only clears flagPanel. ChangeState sets it when a category is picked.
        if (MHelper.instance.flagPanel)
        {
            MHelper.instance.flagPanel = false;
        }
             
    }
	// Update is called once per frame
	void Update () {
	
	}
}
