/*
 * Start subscribes one lambda to each SoundDelegate action, tying that action to its own
 * AudioSource field. For example, raising LevelFailSound(true) plays levelFailSound, and raising
 * it with false stops it.
 */
using UnityEngine;

/// <summary>
/// Plays or stops one AudioSource for each of SoundDelegate's sounds.
/// </summary>
public class SoundManagerController : MonoBehaviour
{
    public AudioSource gamePlayNormalSound;
    public AudioSource gamePlayCriminalChaseSound;
    public AudioSource gamePlayPoliceChaseSound;
    public AudioSource levelSuccessSound;
    public AudioSource levelFailSound;

    private void Start()
    {
        // Each lambda reads its field when it runs, not when it is added, so an AudioSource only
        // has to be assigned before its first sound.
        SoundDelegate.Instance.GamePlayNormalSound += flag => PlaySound(gamePlayNormalSound, flag);
        SoundDelegate.Instance.GamePlayCriminalChaseSound += flag => PlaySound(gamePlayCriminalChaseSound, flag);
        SoundDelegate.Instance.GamePlayPoliceChaseSound += flag => PlaySound(gamePlayPoliceChaseSound, flag);
        SoundDelegate.Instance.LevelSuccessSound += flag => PlaySound(levelSuccessSound, flag);
        SoundDelegate.Instance.LevelFailSound += flag => PlaySound(levelFailSound, flag);
    }

    private void PlaySound(AudioSource source, bool play)
    {
        if (play)
        {
            source.Play();
        }
        else
        {
            source.Stop();
        }
    }
}
