/*
 * Lets a glider's net harvest a cloud. While a collider tagged GliderNet stays inside the trigger,
 * each remaining particle whose horizontal distance to the net is below the net range is shrunk to
 * zero size and moved to a shrunk list, raising OnCloudCollision. The shadow material's alpha
 * follows the fraction of particles left, and once none remain the cloud is passed to the glider
 * game manager for removal. RestoreCloud gives each shrunk particle back its stored size and sets
 * full shadow alpha. Start must run before any trigger, as it records each particle's index and
 * original size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Edelweiss.CloudSystem;

public class CloudHarvest : MonoBehaviour
{
    /// <summary>
    /// Pairs of particle index and original size for particles not yet harvested; shrinkedParticles
    /// holds harvested ones as the same pairs.
    /// </summary>
    private List<KeyValuePair<int, Vector2>> _cloudParticles;
    private List<KeyValuePair<int, Vector2>> shrinkedParticles = new List<KeyValuePair<int, Vector2>>();

    private IGameMasterModel gmm;

    private CS_Cloud _myCloud;
    private Material shadowMaterial;

    public delegate void CloudCollision();
    public static event CloudCollision OnCloudCollision;

    public void Start()
    {
        gmm = GetScripts.GetGameMasterView().Model;
        _myCloud = GetComponent<CS_Cloud>();

        if (_cloudParticles == null)
        {
            _cloudParticles = new List<KeyValuePair<int, Vector2>>();
            for (int i = 0; i < _myCloud.ParticleCount; i++) _cloudParticles.Add(new KeyValuePair<int, Vector2>(i, _myCloud.ParticleAt(i).size));
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.transform.tag == "GliderNet")
        {
            // Backwards, so removing a particle shifts none that are still to be checked.
            for (int i = _cloudParticles.Count - 1; i >= 0; i--)
            {
                // Height is ignored: the particle's local position is turned into world space,
                // then both points are flattened to y = 0.
                float distance = Vector3.Distance(new Vector3(transform.TransformPoint(_myCloud.ParticleAt(_cloudParticles[i].Key).position).x, 0, transform.TransformPoint(_myCloud.ParticleAt(_cloudParticles[i].Key).position).z)
                                                , new Vector3(other.transform.position.x, 0, other.transform.position.z));
                if (other.transform.tag == "GliderNet" && distance < gmm.StatsManager.GliderManager.NetRange)
                {
                    RemoveParticle(_cloudParticles[i]);
                    if (OnCloudCollision != null)
                    {
                        OnCloudCollision();
                    }
                }
            }
        }
    }

    public void RemoveParticle(KeyValuePair<int, Vector2> kvp)
    {
        // A particle counts as removed only if reading it back shows zero size; otherwise it stays
        // in the list.
        if (ScaleParticle(kvp.Key, Vector2.zero).size == Vector2.zero)
        {
            shrinkedParticles.Add(kvp);
            _cloudParticles.Remove(kvp);
        }
        else Debug.Log("Scaled Particle, but it is not zero!");

        AdjustShadow();

        if (_cloudParticles.Count <= 0)
        {
            GliderGameManagerModel gliderGameController = GetScripts.GetGliderGameManagerModel();
            if (gliderGameController == null) return;

            gliderGameController.RemoveCloud(_myCloud);
        }
    }

    CloudParticle ScaleParticle(int pos, Vector2 targetSize)
    {
        CloudParticle cp = _myCloud.ParticleAt(pos);
        cp.size = targetSize;
        _myCloud.SetParticleAt(pos, cp);
        return _myCloud.ParticleAt(pos);
    }

    public void AdjustShadow()
    {
        CheckMaterial();

        // Example: 30 of 120 particles left gives alpha 0.25.
        float percentage = (float)_cloudParticles.Count / _myCloud.ParticleCount;

        SetAlpha(percentage);
    }

    public IEnumerator RemoveShadow()
    {
        SetAlpha(0);

        yield return new WaitForEndOfFrame();
    }

    void SetAlpha(float alpha)
    {
        CheckMaterial();
        shadowMaterial.color = new Color(shadowMaterial.color.r, shadowMaterial.color.g, shadowMaterial.color.b, alpha);
    }

    void CheckMaterial()
    {
        // The first call copies the child MeshRenderer's material, or a child Projector's if there
        // is no MeshRenderer, and assigns the copy back, so later alpha changes act on that copy.
        if (shadowMaterial == null)
        {
            MeshRenderer meshRend = GetComponentInChildren<MeshRenderer>();
            if (meshRend != null)
            {
                shadowMaterial = new Material(meshRend.material);
                meshRend.material = shadowMaterial;
            }
            else
            {
                Projector projector = GetComponentInChildren<Projector>();
                shadowMaterial = new Material(projector.material);
                projector.material = shadowMaterial;
            }
        }
    }

    public List<KeyValuePair<int, Vector2>> CloudParticles
    {
        get
        {
            return _cloudParticles;
        }
    }

    public CS_Cloud GetCloud
    {
        get
        {
            return _myCloud;
        }
    }

    public void RestoreCloud()
    {
        SetAlpha(1);

        // Going backwards keeps the indices still to be visited valid after RemoveAt.
        for (int i = shrinkedParticles.Count - 1; i >= 0; i--)
        {
            ScaleParticle(shrinkedParticles[i].Key, shrinkedParticles[i].Value);
            _cloudParticles.Add(shrinkedParticles[i]);
            shrinkedParticles.RemoveAt(i);
        }
    }

}
