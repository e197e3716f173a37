/*
 * Plays music on a looping AudioSource and effects on a second one, both made in Awake. PlayMU
 * starts a clip at full volume and ends any fade. FadeIn starts the clip silent, and Update raises
 * the volume each frame until it reaches AudioMaxVelume.
 */
using UnityEngine;

/// <summary>
/// Music and sound effects, on the GlobalSetting object. Clips come from Sound/MU and Sound/SE.
/// </summary>
public class Audio : MonoBehaviour
{
    public AudioSource MU;
    public AudioSource SE;
    private float fFadeSec;

    private void Awake()
    {
        MU = gameObject.AddComponent<AudioSource>();
        MU.loop = true;
        SE = gameObject.AddComponent<AudioSource>();
    }

    private void Update()
    {
        if (fFadeSec > 0f && MU.volume < GlobalSetting.Config.AudioMaxVelume)
        {
            // With a maximum of 1 and a 2-second fade, a 0.02 s frame adds 0.01, so the volume is
            // full after 100 frames.
            MU.volume = Mathf.Min(GlobalSetting.Config.AudioMaxVelume, MU.volume + GlobalSetting.Config.AudioMaxVelume * Time.deltaTime / fFadeSec);
        }
    }

    public void PlayMU(string name)
    {
        fFadeSec = 0f;
        MU.clip = Resources.Load<AudioClip>("Sound/MU/" + name);
        MU.volume = GlobalSetting.Config.AudioMaxVelume;
        MU.Play();
    }

    /// <summary>
    /// Plays the last music again.
    /// </summary>
    public void PlayMU()
    {
        MU.Play();
    }

    public void StopMU()
    {
        MU.Stop();
    }

    public void FadeIn(string name, float sec)
    {
        PlayMU(name);
        // A sec of zero or less plays at full volume and leaves Update idle.
        MU.volume = sec > 0f ? 0f : GlobalSetting.Config.AudioMaxVelume;
        fFadeSec = sec;
    }

    public void PlaySE(string name)
    {
        PlaySE(name, 1f);
    }

    public void PlaySE(string name, float vol)
    {
        SE.PlayOneShot(Resources.Load<AudioClip>("Sound/SE/" + name), vol);
    }
}
