/*
 * Plays the intro track, three level music tracks and four one-shot effects, all taken by index
 * from this object's AudioSource components, and keeps the player's music and sound choices in
 * PlayerPrefs. Start resolves the sources, applies both saved settings, then starts the intro. The
 * music setting mutes or unmutes the music sources. The sound setting only sets audioSoundOpen,
 * which each effect method checks before playing. audioPanelOnOff shows or hides the settings
 * panel and hides the game platform and the level-1 tutorial while the panel is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SoundController : MonoBehaviour
{
    /// <summary>
    /// These are static so other scripts can read the current choices; checkMusic and checkSound
    /// rewrite them from PlayerPrefs.
    /// </summary>
    public static bool musicSoundOpen = true;
    public static bool audioSoundOpen = true;

    public GameObject audioPanel;
    public GameObject audioButton;
    public GameObject gameIntroPanel;
    public GameObject gamePanel;
    public GameObject platform;
    public GameObject tutorialText;
    public GameObject tutorialHand;
    public GameObject tutorialArrow;

    private AudioSource olumYukari;
    private AudioSource olumAsagi;
    private AudioSource bolumGecme;
    private AudioSource buttonClick;
    private AudioSource giris;
    private AudioSource currentMusic;
    public GameObject soundOn;
    public GameObject soundOff;
    public GameObject musicOn;
    public GameObject musicOff;

    /// <summary>
    /// PlayerPrefs keys, where a stored 1 means on and 0 means off.
    /// </summary>
    private static string SOUND_KEY = "CUBESC_SOUND";
    private static string MUSIC_KEY = "CUBESC_MUSIC";

    private List<AudioSource> sources = new List<AudioSource>();

    // iap localised price
    public Text localizedPriceText;

    // Use this for initialization
    void Start()
    {
        // This depends on the order of components on this GameObject, which needs at least eight
        // AudioSources: indices 0 to 4 are the effects and the intro, and 5 to 7 are the level
        // music.
        AudioSource[] ses = GetComponents<AudioSource>();
        olumYukari = ses[0];
        olumAsagi = ses[1];
        bolumGecme = ses[2];
        buttonClick = ses[3];
        giris = ses[4];

        sources.Add(ses[5]);
        sources.Add(ses[6]);
        sources.Add(ses[7]);

        // Settings are applied before the intro starts, so with music off it begins already muted.
        checkSound();
        checkMusic();

        playGirisMusic();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void stopAllMusics()
    {
		giris.Stop();

		foreach(AudioSource s in sources)
			s.Stop();
    }

    public void volumeOnOff(bool val)
    {
        // Sources are muted rather than stopped, so a track keeps playing silently and is heard
        // again once music is switched back on; the effect sources are not touched.
        giris.mute = val;

        foreach (AudioSource s in sources)
            s.mute = val;
    }

    public void playGirisMusic()
    {
        stopAllMusics();
        giris.Play();
    }

    public void playRandomMusic()
    {
        stopAllMusics();
        // The float form of Random.Range can return the upper bound 3.0, which floors to 3, and
        // the modulo folds that back to 0. So 2.7 picks index 2 and 3.0 picks index 0.
        int rnd = (int)Mathf.Floor(UnityEngine.Random.Range(0.0f, 3.0f));
        rnd = rnd % 3;
        sources[rnd].Play();
    }
    

    public void playOlumYukariSound()
    {
        // Repeated calls do not restart a clip that is still playing, and playback begins one
        // second into the clip.
        if (!olumYukari.isPlaying)
        {
            if (audioSoundOpen)
            {
                olumYukari.time = 1.0f;
                olumYukari.Play();
            }
        }
    }
    public void playOlumAsagiSound()
    {
        if (!olumAsagi.isPlaying)
        {
            if (audioSoundOpen)
            {
                // This has the same guard as the other death sound, but playback starts after half
                // a second.
                olumAsagi.PlayDelayed(0.5f);
            }
        }
    }

    public void playBolumGecmeSound()
    {
        if (audioSoundOpen)
        {
            bolumGecme.Play();
        }
    }

    public void playPressButtonSound()
    {
        if (audioSoundOpen)
        {
            buttonClick.Play();
        }
    }

    public void audioButtonActivate()
    {
        audioButton.SetActive(true);
    }

    public void audioPanelOnOff()
    {
        // An open panel is closed. While the intro panel is showing, the settings panel is closed
        // and never opened. Otherwise the panel opens, and during a game the platform and the
        // level-1 tutorial are hidden behind it; closing the panel restores them.
        if (audioPanel.activeSelf)
        {
            audioPanel.SetActive(false);
            if (gamePanel.activeSelf)
            {
                platform.SetActive(true);
                if (GameScript.selectedLevel == 1)
                {
                    tutorialText.SetActive(true);
                    tutorialHand.SetActive(true);
                    tutorialArrow.SetActive(true);
                }
            }
        }
        else if (gameIntroPanel.activeSelf)
        {
            audioPanel.SetActive(false);
            if (gamePanel.activeSelf)
            {
                platform.SetActive(true);
                if (GameScript.selectedLevel == 1)
                {
                    tutorialText.SetActive(true);
                    tutorialHand.SetActive(true);
                    tutorialArrow.SetActive(true);
                }
            }
        } else
        {
            audioPanel.SetActive(true);
            if (gamePanel.activeSelf)
            {
                platform.SetActive(false);
                if (GameScript.selectedLevel == 1)
                {
                    tutorialText.SetActive(false);
                    tutorialHand.SetActive(false);
                    tutorialArrow.SetActive(false);
                }
            }
        }
    }

    public void musicOnOff()
    {
        if (isMusicOpen())
        {
            setMusicOff();
        }
        else
        {
            setMusicOn();
        }
    }
    public bool isMusicOpen()
    {
        int val = 1;

        // A missing key is stored as 1 first, so music defaults to on for a new player, and any
        // positive stored value counts as on.
        if (!PlayerPrefs.HasKey(MUSIC_KEY))
        {
            PlayerPrefs.SetInt(MUSIC_KEY, val);
        }
        val = PlayerPrefs.GetInt(MUSIC_KEY);

        return (val > 0 ? true : false);
    }
    public void setMusicOff()
    {
        PlayerPrefs.SetInt(MUSIC_KEY, 0);

        checkMusic();
    }
    public void setMusicOn()
    {
        PlayerPrefs.SetInt(MUSIC_KEY, 1);

        checkMusic();
    }

    public void checkMusic()
    {
        // The indicator objects, the static flag and the mute state of the music are updated
        // together so they stay in step.
        if (isMusicOpen())
        {
            musicOn.SetActive(true);
            musicOff.SetActive(false);
            musicSoundOpen = true;
            volumeOnOff(false);
        }
        else
        {
            musicOn.SetActive(false);
            musicOff.SetActive(true);
            musicSoundOpen = false;
            volumeOnOff(true);
        }
    }

    public void soundOnOff()
    {
        if (isSoundOpen())
        {
            setSoundOff();
        }
        else
        {
            setSoundOn();
        }
    }
    public bool isSoundOpen()
    {
        int val = 1;

        if (!PlayerPrefs.HasKey(SOUND_KEY))
        {
            PlayerPrefs.SetInt(SOUND_KEY, val);
        }
        val = PlayerPrefs.GetInt(SOUND_KEY);

        return (val > 0 ? true : false);
    }
    public void setSoundOff()
    {
        PlayerPrefs.SetInt(SOUND_KEY, 0);

        checkSound();
    }
    public void setSoundOn()
    {
        PlayerPrefs.SetInt(SOUND_KEY, 1);

        checkSound();
    }
    public void checkSound()
    {
        // Only the flag changes here; effects are never muted, because each play method checks
        // audioSoundOpen instead.
        if (isSoundOpen())
        {
            soundOn.SetActive(true);
            soundOff.SetActive(false);
            audioSoundOpen = true;
        }
        else
        {
            soundOn.SetActive(false);
            soundOff.SetActive(true);
            audioSoundOpen = false;
        }
    }

    // set the localized price
    public void setLocalizedPrice(string price)
    {
        localizedPriceText.text = price;
    }
}
