/*
 * Open waits the clip's length in game time, checking once per frame, and then destroys the whole
 * GameObject.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Aurora/Game/Ball/Voices/Mouth")]
public class Mouth : MonoBehaviour
{
    public AudioClip clip;

    public void Open()
    {
        StartCoroutine(Speak());
    }

    IEnumerator Speak()
    {
        float end = Time.time + clip.length;
        while (Time.time < end)
            yield return null;

        Destroy(gameObject);
    }
}
