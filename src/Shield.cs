using UnityEngine;

/// <summary>
/// Plays its sound when an axe or projectile enters its trigger.
/// </summary>
public class Shield : MonoBehaviour
{
    AudioSource audios;
    // Start is called before the first frame update
    void Start()
    {
        audios = GetComponent<AudioSource>();
        
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<Axe>() || other.gameObject.GetComponent<ProjectileMovement>())
            {
            //audio source plays
            audios.Play();
            }
    }
}
