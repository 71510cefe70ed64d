/*
 * The first PlayClick call instantiates a persistent copy of the "SoundPlayer" prefab from
 * Resources and plays its audioSource. Later calls reuse that copy.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    private static SoundPlayer instance;
    public AudioSource audioSource;

    private static SoundPlayer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Instantiate(Resources.Load<GameObject>("SoundPlayer")).GetComponent<SoundPlayer>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        // Keeps the lazily created copy alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }

    public static void PlayClick()
    {
        Instance.audioSource.Play();
    }
}
