/*
 * Runs cross-fade transitions between the lobby, level select and game panels by fading
 * full-screen block sprites over them. Each transition is started by a method that sets a flag and
 * seeds alpha, duration and remaining-time fields. Update then advances every active flag each
 * frame: the outgoing panel's block fades in, the panels are swapped, and the incoming panel's
 * block fades out. Milestones are announced to the main camera with SendMessage, and the
 * game-to-level and game-to-game transitions stall while adShown is set. The alpha and time fields
 * are shared per block, so starting a transition while another on the same block runs overwrites
 * its progress.
 */
using UnityEngine;

public class PanelTransition : MonoBehaviour
{
    public GameObject lobbyObject;
    public GameObject gameOverObject;
    public GameObject levelObject;
    public GameObject gamePanel;
    public GameObject platform;
    public SpriteRenderer lobbyBlockObject;
    public SpriteRenderer levelBlockObject;
    public SpriteRenderer gameBlockObject;
    private float lobbyAlpha = 0;
    private float levelAlpha = 0;
    private float gameAlpha = 0;
    private float gameFinishAlpha = 0;
    private float lobbyAnimationDuration = 1f;
    private float levelAnimationDuration = 1f;
    private float gameAnimationDuration = 1f;
    private float gameFinishAnimationDuration = 1f;
    private float lobbyTimeRemaining = 0;
    private float levelTimeRemaining = 0;
    private float gameTimeRemaining = 0;
    private float gameFinishTimeRemaining = 0;
    /// <summary>
    /// Set each frame from only the lobby-to-level, level-to-game and game-to-level flags, so the
    /// game-to-game and finish transitions do not count.
    /// </summary>
    public bool anyAnimation;
    private bool lobbyToLevel;
    private bool levelToGame;
    private bool gameToLevel;
    private bool gameToGame;
    private bool gameFinish;
    private float gameToLevelDelay;
    private bool gameToGameReverse = false;
    private bool gameFinishReverse = false;
    public GameObject audioSoundButon;
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Set by transitionAdShow and cleared by transitionAdHide; it pauses, but does not cancel, the
    /// game-to-level and game-to-game transitions.
    /// </summary>
    bool adShown;

    // Update is called once per frame
    void Update()
    {
        anyAnimation = lobbyToLevel || levelToGame || gameToLevel;
        if (lobbyToLevel)
        {
            // In phase one the lobby block goes from alpha 0 to about 1 over the lobby duration,
            // and phase two then fades the level block from 1 toward 0.
            if (lobbyTimeRemaining > 0)
            {
                lobbyAlpha += Time.deltaTime / lobbyAnimationDuration;
                lobbyBlockObject.color = new Color(lobbyBlockObject.color.r, lobbyBlockObject.color.g, lobbyBlockObject.color.b, lobbyAlpha);
                lobbyTimeRemaining -= Time.deltaTime;
            }
            else
            {
                levelAlpha -= Time.deltaTime / levelAnimationDuration;
                levelBlockObject.color = new Color(levelBlockObject.color.r, levelBlockObject.color.g, levelBlockObject.color.b, levelAlpha);
                // Checked before this frame's decrement, so the flag clears on the frame after the
                // countdown reaches zero.
                if (levelTimeRemaining <= 0)
                {
                    lobbyToLevel = false;
                    Camera.main.SendMessage("audioButtonActivate");
                }
                if (lobbyObject.activeSelf)
                {
                    lobbyObject.SetActive(false);
                }
                // The swap runs on the first phase-two frame while the level panel is inactive,
                // and levelAlpha is reset to 1 there, so the fade restarts from fully covered on
                // the next frame.
                if (!levelObject.activeSelf)
                {
                    levelObject.SetActive(true);
                    levelAlpha = 1;
                    Camera.main.SendMessage("levelScrollRight");
                }
                levelTimeRemaining -= Time.deltaTime;
            }
        }
        if (levelToGame)
        {
            if (levelTimeRemaining > 0)
            {
                levelAlpha += Time.deltaTime / levelAnimationDuration;
                levelBlockObject.color = new Color(levelBlockObject.color.r, levelBlockObject.color.g, levelBlockObject.color.b, levelAlpha);
                levelTimeRemaining -= Time.deltaTime;
            }
            else
            {
                gameAlpha -= Time.deltaTime / gameAnimationDuration;
                gameBlockObject.color = new Color(gameBlockObject.color.r, gameBlockObject.color.g, gameBlockObject.color.b, gameAlpha);
                if (gameTimeRemaining <= 0)
                {
                    levelToGame = false;
                    Camera.main.SendMessage("unlockPlayerForIntroAnimation");
                }
                if (levelObject.activeSelf)
                {
                    levelObject.SetActive(false);
                    Camera.main.SendMessage("playRandomMusic");
                }
                if (!gamePanel.activeSelf)
                {
                    gamePanel.SetActive(true);
                    // levelToGameAnimation hid the platform, and it is shown again here together
                    // with the game panel.
                    platform.SetActive(true);
                    gameAlpha = 1;
                }
                gameTimeRemaining -= Time.deltaTime;
            }
        }
        if (gameToLevel && !adShown)
        {
            // The delay runs down before any fading starts, so the game stays visible for that
            // long.
            if (gameToLevelDelay <= 0)
            {
                if (gameTimeRemaining > 0)
                {
                    gameAlpha += Time.deltaTime / gameAnimationDuration;
                    gameBlockObject.color = new Color(gameBlockObject.color.r, gameBlockObject.color.g, gameBlockObject.color.b, gameAlpha);
                    gameTimeRemaining -= Time.deltaTime;
                    // Sent once, on the frame the cover finishes, before the level panel swap
                    // begins on the following frames.
                    if (gameTimeRemaining <= 0)
                    {
                        Camera.main.SendMessage("gameOverAdvertiseMain");
                    }
                }
                else
                {
                    levelAlpha -= Time.deltaTime / levelAnimationDuration;
                    levelBlockObject.color = new Color(levelBlockObject.color.r, levelBlockObject.color.g, levelBlockObject.color.b, levelAlpha);
                    if (levelTimeRemaining <= 0)
                    {
                        gameToLevel = false;
                    }
                    if (gamePanel.activeSelf)
                    {
                        gamePanel.SetActive(false);
                        Camera.main.SendMessage("clearPlatform");
                        Camera.main.SendMessage("playGirisMusic");
                    }
                    // Besides showing the level panel, this hides the platform and the game-over
                    // object and sends setKiraWakeupFirst to the main camera.
                    if (!levelObject.activeSelf)
                    {
                        platform.SetActive(false);
                        gameOverObject.SetActive(false);
                        levelObject.SetActive(true);
                        levelAlpha = 1;
                        Camera.main.SendMessage("levelScrollRight");
                        Camera.main.SendMessage("setKiraWakeupFirst");
                    }
                    levelTimeRemaining -= Time.deltaTime;
                }
            }
            else
            {
                gameToLevelDelay -= Time.deltaTime;
            }
        }
        if (gameToGame && !adShown)
        {
            if (!gameToGameReverse)
            {
                gameAlpha += Time.deltaTime / gameAnimationDuration;
                gameBlockObject.color = new Color(gameBlockObject.color.r, gameBlockObject.color.g, gameBlockObject.color.b, gameAlpha);
                gameTimeRemaining -= Time.deltaTime;
                // Driven by alpha rather than time: the block rises until alpha reaches 1, clamps
                // there and does the level setup while the screen is covered, then fades back to 0
                // before unlocking the player; gameTimeRemaining is counted down but does not end
                // it.
                if (gameAlpha >= 1)
                {
                    gameAlpha = 1;
                    gameToGameReverse = true;
                    Camera.main.SendMessage("selectLastLevel");
                    platform.SetActive(true);
                    Camera.main.SendMessage("playRandomMusic");
                    Camera.main.SendMessage("nextLevelAdvertiseMain");
                }
            }
            else
            {
                gameAlpha -= Time.deltaTime / gameAnimationDuration;
                gameBlockObject.color = new Color(gameBlockObject.color.r, gameBlockObject.color.g, gameBlockObject.color.b, gameAlpha);
                gameTimeRemaining -= Time.deltaTime;
                if (gameAlpha <= 0)
                {
                    gameToGame = false;
                    Camera.main.SendMessage("unlockPlayerForNoIntroAnimation");
                }
            }
        }
        // Uses the same cover-then-uncover pattern on the game block with its own alpha, hiding
        // the platform while covered and sending startKiraWakeupAnimation once clear.
        if (gameFinish)
        {
            if (!gameFinishReverse)
            {
                gameFinishAlpha += Time.deltaTime / gameFinishAnimationDuration;
                gameBlockObject.color = new Color(gameBlockObject.color.r, gameBlockObject.color.g, gameBlockObject.color.b, gameFinishAlpha);
                gameFinishTimeRemaining -= Time.deltaTime;
                if (gameFinishAlpha >= 1)
                {
                    gameFinishAlpha = 1;
                    gameFinishReverse = true;
                    platform.SetActive(false);
                }
            }
            else
            {
                gameFinishAlpha -= Time.deltaTime / gameFinishAnimationDuration;
                gameBlockObject.color = new Color(gameBlockObject.color.r, gameBlockObject.color.g, gameBlockObject.color.b, gameFinishAlpha);
                gameFinishTimeRemaining -= Time.deltaTime;
                if (gameFinishAlpha <= 0)
                {
                    gameFinish = false;
                    Camera.main.SendMessage("startKiraWakeupAnimation");
                }
            }
        }
    }

    /// <summary>
    /// Example: arguments of 1 and 0.5 at 60 fps raise the lobby block by about 0.0167 per frame
    /// for 1 s, then lower the level block by about 0.033 per frame for 0.5 s.
    /// </summary>
    public void lobbyToLevelAnimation(float lobbyAnimationDurationValue, float levelAnimationDurationValue)
    {
        this.lobbyToLevel = true;
        this.lobbyAnimationDuration = lobbyAnimationDurationValue;
        this.lobbyTimeRemaining = this.lobbyAnimationDuration;
        this.lobbyAlpha = 0;
        this.levelAnimationDuration = levelAnimationDurationValue;
        this.levelTimeRemaining = this.levelAnimationDuration;
        this.levelAlpha = 1;
    }

    public void levelToGameAnimation(float levelAnimationDurationValue, float gameAnimationDurationValue)
    {
        this.levelToGame = true;
        // Hidden for the whole fade; Update shows it again when the game panel is activated.
        platform.SetActive(false);
        this.levelAnimationDuration = levelAnimationDurationValue;
        this.levelTimeRemaining = this.levelAnimationDuration;
        this.levelAlpha = 0;
        this.gameAnimationDuration = gameAnimationDurationValue;
        this.gameTimeRemaining = this.gameAnimationDuration;
        this.gameAlpha = 1;
    }

    /// <summary>
    /// Swaps the panels at once and clears the game block, without touching the transition flags or
    /// the platform.
    /// </summary>
    public void levelToGameWithoutAnimation()
    {
        gamePanel.SetActive(true);
        levelObject.SetActive(false);
        this.gameBlockObject.color = new Color(gameBlockObject.color.r, gameBlockObject.color.g, gameBlockObject.color.b, 0);
    }

    public void gameToLevelAnimation(float gameAnimationDurationValue, float levelAnimationDurationValue, float delay)
    {
        // A call while a game-to-level transition already runs is ignored, so repeated calls do
        // not restart it.
        if (!gameToLevel)
        {
            this.gameToLevel = true;
            this.gameToLevelDelay = delay;
            this.gameAnimationDuration = gameAnimationDurationValue;
            this.gameTimeRemaining = this.gameAnimationDuration;
            this.gameAlpha = 0;
            this.levelAnimationDuration = levelAnimationDurationValue;
            this.levelTimeRemaining = this.levelAnimationDuration;
            this.levelAlpha = 1;
        }
    }

    public void gameToGameAnimation(float gameAnimationDurationValue)
    {
        this.gameToGame = true;
        this.gameAnimationDuration = gameAnimationDurationValue;
        this.gameTimeRemaining = this.gameAnimationDuration;
        this.gameAlpha = 0;
        this.gameToGameReverse = false;
    }

    public void gameFinishAnimation()
    {
        this.gameFinish = true;
        // Fixed at one second, so covering takes about a second and uncovering another.
        this.gameFinishAnimationDuration = 1f;
        this.gameFinishTimeRemaining = this.gameFinishAnimationDuration;
        this.gameFinishAlpha = 0;
        this.gameFinishReverse = false;
    }

    /// <summary>
    /// GameIntroAnimation pauses its phases while this returns true.
    /// </summary>
    public bool gameToGamePlaying()
    {
        return gameToGame;
    }

    public void transitionAdShow()
    {
        adShown = true;
    }

    public void transitionAdHide()
    {
        adShown = false;
    }
}
