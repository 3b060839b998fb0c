/*
 * Fades the music's volume from its current level to a target over some seconds; Current points to
 * the last instance awakened.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The music. FadeBack brings its volume back over a number of seconds.
/// </summary>
public class PrototypeSound : MonoBehaviour
{
    public static PrototypeSound Current { get; private set; }

    public AudioSource music;
    private Coroutine fade;

    void Awake()
    {
        Current = this;
    }

    public void FadeBack(int volume, int seconds)
    {
        // Stops a running fade so that two coroutines don't set the volume in the same frames.
        if (fade != null)
        {
            StopCoroutine(fade);
        }
        fade = StartCoroutine(Fade(volume, seconds));
    }

    private IEnumerator Fade(float volume, float seconds)
    {
        float start = music.volume;
        for (float time = 0; time < seconds; time += Time.deltaTime)
        {
            music.volume = Mathf.Lerp(start, volume, time / seconds);
            yield return null;
        }
        // Lands exactly on the target, even when seconds is zero or less and the loop never runs.
        music.volume = volume;
    }
}
