// Stand-ins for two third-party tween scripts that no registry serves, iTween and LeanTween: only
// the calls that the game makes. A tween is a component on the moved object that moves it
// evenly on the engine's frames and removes itself when done.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from, to;
    float duration, elapsed;

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.to = position;
        tween.duration = time;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float done = Mathf.Min(elapsed / duration, 1);
        transform.position = from + (to - from) * done;
        if (done >= 1) { Destroy(this); }
    }
}

public static class LeanTween
{
    // Moves x alone; y and z stay where they are at the call.
    public static void moveX(GameObject target, float x, float time)
    {
        Vector3 position = target.transform.position;
        iTween.MoveTo(target, new Vector3(x, position.y, position.z), time);
    }
}
