/*
 * Drives a sand and a glow particle system, starting each on its own and clearing and stopping
 * both together.
 */
using UnityEngine;

public class ParticleSpawner : MonoBehaviour {
    public ParticleSystem myParticleSand;
    public ParticleSystem myParticleGlow;

    public void StopParticles()
    {
        myParticleGlow.Clear();
        myParticleSand.Clear();
        myParticleGlow.Stop();
        myParticleSand.Stop();
    }
    public void SandEffectSpawn()
    {
        myParticleSand.Play();
    }
    public void GlowEffectSpawn()
    {
        myParticleGlow.Play();
    }


}
