/*
 * Plays one-shot UI sounds through an AudioSource it adds to its own GameObject in Start, picking
 * the shout clip from ParameterControl's chosen character index (0 or 1; other values play
 * nothing).
 */
using UnityEngine;

public class ClickSound : MonoBehaviour
{
    public AudioClip buttonSound;
    public AudioClip buttonNokSound;
    public AudioClip PersoBoyShoutSound;
    public AudioClip PersoGirlShoutSound;
    /// <summary>
    /// Looks the component up on every access, so it finds a source only once Start has added it.
    /// </summary>
    private AudioSource source { get { return GetComponent<AudioSource>(); } }

    // Start is called before the first frame update
    void Start()
    {
        gameObject.AddComponent<AudioSource>();
        source.clip = buttonSound;

        source.playOnAwake = false;
    }

    public void PlayButtonSound()
    {
        source.PlayOneShot(buttonSound);
    }
    public void PlayButtonNokSound()
    {
        source.PlayOneShot(buttonNokSound);
    }
    public void PlayButtonChoosePersoSound()
    {
        if (ParameterControl.instance.GetChoosenPersoIndex() == 0)
        {
            source.PlayOneShot(PersoBoyShoutSound);
        }
        else if (ParameterControl.instance.GetChoosenPersoIndex() == 1)
        {
            source.PlayOneShot(PersoGirlShoutSound);
        }
    }
}
