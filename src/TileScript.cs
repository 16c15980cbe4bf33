/*
 * Dims or restores a tile's colour and sets its animator's "IsOn" flag. When a tile whose object
 * name contains "SpikeTrapPrefab" is switched off, it also spawns a burning particle effect. The
 * effect is tracked in two shared fields, and a coroutine destroys it once its particles stop.
 * Awake must run before SetEnabled so the original colour is captured.
 */
using UnityEngine;
using System.Collections;

public class TileScript : MonoBehaviour {
    [SerializeField]
    Renderer renderer;

    [SerializeField]
    Animator animator;

    Color startColor;

    GameObject particlesystem;
    ParticleSystem ps;

    void Awake()
    {
        if (renderer == null) return;

        // Reading sharedMaterial avoids creating a material instance here; later writes through
        // renderer.material affect only this renderer.
        startColor = renderer.sharedMaterial.color;
    }

    public void SetEnabled(bool isOn)
    {
        if (renderer != null)
        {
            if (isOn)
            {
                renderer.material.color = startColor;
            }
            else
            {
                // Each RGB channel is halved and alpha is forced to 0.5, e.g. (0.8, 0.6, 0.4, 1)
                // becomes (0.4, 0.3, 0.2, 0.5).
                renderer.material.color = new Color(startColor.r / 2, startColor.g / 2, startColor.b / 2, 0.5f);
            }
        }

        if (animator != null)
        {
            if (this.gameObject.name.Contains("SpikeTrapPrefab") && !isOn)
            {
                // A still-running effect is destroyed first, so at most one effect object belongs
                // to this tile.
                if (particlesystem != null || ps != null)
                {
                    DestroyImmediate(particlesystem);
                    ps = null;
                }
                particlesystem = Instantiate(Resources.Load("Prefabs/BurningParticles"), this.gameObject.transform.position, Quaternion.identity) as GameObject;
                ps = particlesystem.GetComponent<ParticleSystem>();

                StartCoroutine(KillPS());
            }
            animator.SetBool("IsOn", isOn);

            
        }
    }

    IEnumerator KillPS()
    {
        if (ps == null) yield break;
        
        // Polls once per frame until the particle system has no live particles.
        while (ps.IsAlive())
        {
            yield return null;
            //if they decide to turn off before its done
            if (ps == null) yield break;
        }
        // Clearing ps before destroying keeps SetEnabled from treating the destroyed system as
        // live.
        ps = null;
        DestroyImmediate(particlesystem);
    }
}
