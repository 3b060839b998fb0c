/*
 * Counts down from effectDuration each time the object is enabled and, when the count reaches
 * zero, stops this particle system with its children and disables any CFX_Demo_Translate on the
 * same object.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{

    private float d;

    public float effectDuration = 2.5f;

    void OnEnable()
    {
        d = effectDuration;
    }

    // Update is called once per frame
    void Update()
    {

        // With an effectDuration of zero or less the countdown never starts, so the effect is
        // never stopped.
        if (d > 0f)
        {
            d -= Time.deltaTime;
            if (d <= 0f)
            {
                GetComponent<ParticleSystem>().Stop(true);
                CFX_Demo_Translate cdt = gameObject.GetComponent<CFX_Demo_Translate>();
                if (cdt != null)
                    cdt.enabled = false;
            }
        }

    }
}
