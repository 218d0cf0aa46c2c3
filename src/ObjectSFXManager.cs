/*
 * Holds one persistent sound-effect AudioSource and a button-press clip behind a singleton; copies
 * created by later scenes are destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectSFXManager : MonoBehaviour
{
    public static ObjectSFXManager Instance { get; private set; }
    public AudioSource objSfxSource;
    public AudioClip buttonDownAudio;
    
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        objSfxSource = GetComponent<AudioSource>();
    }
}
