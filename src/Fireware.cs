/*
 * Keeps a fireworks sound source paused or playing in step with the sound-effect setting and the
 * launcher state, and lets the shop and launcher screens pause it or restore it.
 */
using UnityEngine;


public class Fireware : MonoBehaviour
{
    public AudioSource audioSource;

    void Start()
    {
        // Syncs once before subscribing, so the initial state is right without waiting for an
        // event.
        UpdateSoundAudio();
        SoundManager.SFXUpdate += UpdateSoundAudio;

        GUIScreen.Get<GUIScreen_HubShop>().PauseYanhuaAudio += PauseAudio;
        GUIScreen.Get<GUIScreen_HubShop>().ResetYanhuaAudio += ResetAudio;

        GUIScreen.Get<GUIScreen_Launcher>().PauseYanhuaAudio += PauseAudio;
        GUIScreen.Get<GUIScreen_Launcher>().ResetYanhuaAudio += ResetAudio;
    }
    void Update()
    {

    }
    private void UpdateSoundAudio()
    {
        int disable = PlayerPrefs.GetInt("SFXDisabled");
        // Plays only after the launcher is done and while SFXDisabled is not 1; a missing key
        // reads as 0, so sound is on by default.
        if (!GUIScreen_Launcher.LauncherDone || disable == 1)
        {
            audioSource.Pause();
        }
        else
        {
            audioSource.UnPause();
        }
    }
    public void PauseAudio()
    {
        audioSource.Pause();
    }
    public void ResetAudio()
    {
        // Restoring re-applies the settings instead of simply unpausing, so it does not override
        // disabled sound.
        UpdateSoundAudio();
    }
    private void OnDestroy()
    {
        // Removes each handler added in Start, so the events stop calling into this destroyed
        // object.
        SoundManager.SFXUpdate -= UpdateSoundAudio;

        GUIScreen.Get<GUIScreen_HubShop>().PauseYanhuaAudio -= PauseAudio;
        GUIScreen.Get<GUIScreen_HubShop>().ResetYanhuaAudio -= ResetAudio;

        GUIScreen.Get<GUIScreen_Launcher>().PauseYanhuaAudio -= PauseAudio;
        GUIScreen.Get<GUIScreen_Launcher>().ResetYanhuaAudio -= ResetAudio;
    }
}
