using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps the first instance in current; later instances stay usable but never replace it.
/// </summary>
public class CoroutineRunner : MonoBehaviour
{
    public static CoroutineRunner current;    

    // Use this for initialization
    void Awake()
    {
        if (current == null)
        {
            current = this;
        }
    }

    /// <summary>
    /// Once the runner is there, the content server is asked for new languages and for new content
    /// of the current one, with the version of the file loaded now.
    /// </summary>
    void Start()
    {
        ExecRoutine(JsonGetter.CheckServerLanguages());
        JsonGetter.CheckForNewJson(uint.Parse(PlayerPrefs.GetString("JsonTimestamp")));
    }

    /// <summary>
    /// Starts the routine on this object and hands back the same enumerator, so it stops if this
    /// object is disabled or destroyed.
    /// </summary>
    public IEnumerator ExecRoutine(IEnumerator cor)
    {
        this.StartCoroutine(cor);
        return cor;
    }
}
