using UnityEngine;

/// <summary>
/// Plays sound effects. Every sound gets a GameObject of its own with an AudioSource, so callers
/// can change or stop it; a sound that doesn't loop removes its object when its clip has played.
/// </summary>
public class AudioManagerModel : MonoBehaviour
{
    public enum AudioType
    {
        SFX2D,
        SFX3D
    }

    public static AudioManagerModel Current { get; private set; }

    void Awake()
    {
        Current = this;
    }

    /// <summary>
    /// The sound follows the transform.
    /// </summary>
    public AudioSource Play(AudioClip clip, Transform parent, AudioType type, bool loop = false)
    {
        AudioSource source = CreateSource(clip, type, loop);
        source.transform.SetParent(parent, false);
        return source;
    }

    public AudioSource Play(AudioClip clip, Vector3 position, AudioType type, bool loop = false)
    {
        AudioSource source = CreateSource(clip, type, loop);
        source.transform.SetParent(transform, false);
        source.transform.position = position;
        return source;
    }

    private AudioSource CreateSource(AudioClip clip, AudioType type, bool loop)
    {
        GameObject soundObject = new GameObject("Sound " + (clip != null ? clip.name : ""));
        AudioSource source = soundObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = loop;
        // 2D sounds play at the same volume everywhere; 3D sounds fade with distance.
        source.spatialBlend = type == AudioType.SFX3D ? 1f : 0f;
        source.Play();
        if (!loop)
        {
            Destroy(soundObject, clip != null ? clip.length : 0f);
        }
        return source;
    }
}
