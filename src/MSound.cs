using UnityEngine;

/// <summary>
/// Plays and stops the AudioSource beside it.
/// </summary>
public class MSound : MonoBehaviour {

    public void play() {
        GetComponent<AudioSource>().Play();
    }

    public void stop() {
        GetComponent<AudioSource>().Stop();
    }
}
