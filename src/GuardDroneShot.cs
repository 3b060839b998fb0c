/*
 * Drives a guard drone's projectile. It plays an explosion sound when spawned and, only while the
 * game is in GLIDER state, flies forward at 30 units per second. A hit on the player costs one
 * point of glider health and destroys the shot. A hit on an enemy destroys both objects. A
 * layer-10 object other than the shooter destroys only the shot. A border zone removes it after
 * five seconds.
 */
using UnityEngine;

public class GuardDroneShot : MonoBehaviour {
    /// <summary>
    /// Cached once in Awake so Update can check the game state every frame without a lookup.
    /// </summary>
    IGameMasterModel gmm;

    public AudioClip explosionAudio;
    public AudioClip[] crashSounds;

    public GameObject hitParticles;
    public GameObject hitParticlesSmall;
    [System.NonSerialized]
    public GameObject initiator;

    public void Awake()
    {
        this.gmm = GetScripts.GetGameMasterView().Model;
        AudioManagerModel.Current.Play(explosionAudio, transform.position, AudioManagerModel.AudioType.SFX3D, false);
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            GetScripts.GetGameMasterView().Model.StatsManager.HealthGlider.ChangeCurrentHealth(-1f);
            AudioManagerModel.Current.Play(crashSounds[Random.Range(0, crashSounds.Length)], transform.position, AudioManagerModel.AudioType.SFX3D);

            GameObject particles = Instantiate(hitParticlesSmall, transform.position, Quaternion.identity);
            Destroy(particles, 3.0f);
            Destroy(gameObject);
        }

        else if (other.gameObject.tag == "Enemy")
        {
            // The enemy branch uses the larger particle effect and keeps it for five seconds,
            // against three for the small player-hit effect.
            AudioManagerModel.Current.Play(crashSounds[Random.Range(0, crashSounds.Length)], transform.position, AudioManagerModel.AudioType.SFX3D);

            GameObject particles = Instantiate(hitParticles, transform.position, Quaternion.identity);
            Destroy(particles, 5.0f);
            Destroy(other.gameObject);
            Destroy(gameObject);
        }
        else if (other.gameObject.layer == 10 && other.gameObject != initiator)
        {
            GameObject particles = Instantiate(hitParticles, transform.position, Quaternion.identity);
            Destroy(particles, 5.0f);

            Destroy(gameObject);
        }

        else if (other.gameObject.tag == "BorderZone")
        {
            // Leaving the play area does not destroy the shot at once; it keeps flying until the
            // five-second delay ends.
            Destroy(gameObject, 5.0f);
        }
    }


    private void Update()
    {
        // Pausing or leaving glider mode freezes the shot in place instead of destroying it.
        if(gmm.GameState != GameMasterModel.GameStates.GLIDER)
        {
            return;
        }
        transform.Translate(Vector3.forward * 30.0f * Time.deltaTime);
    }
}
