/*
 * Connects the on-screen UI to GameManager and the agent. It forwards button presses to
 * GameManager, shows the score, high score, diamond bar, blade warning and freeze countdown, and
 * turns the held left and right buttons into a horizontal speed for AgentController. GameManager
 * pushes display updates in through the public Update and Show methods. mPlay and mMute are
 * flipped here, and the matching button sprites follow them. Every button handler except JumpDown
 * plays ButtonSfx before acting.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// UI glue; forwards buttons to GameManager and feeds touch direction to the agent.
/// </summary>
public class GuiManager : MonoBehaviour {

    public GameManager GameMan;
    public Text ScoreText;
    public Sprite PlaySprite;
    public Sprite PauseSprite;
    public Button PlayButton;
    public Sprite AudioOnSprite;
    public Sprite AudioOffSprite;
    public Button MuteButton;
    public GameObject CreditsObject;
    public Text HiScoreText;
    public GameObject TitleMenuButtons;
    public GameObject SpikeWarning;
    public Text GiotinDistanceText;
    public GameObject MobileButtons;
    public GameObject QuitGameWindow;
    public Image DiamondBar;
    public PelsaNia.GuiColorTween BarAnim;
    public GameObject InGame;
    public Text FreezeTimeText;
    public AudioClip FreezeSfx;
    public AudioClip FreezeTimerSfx;
    public AudioClip ButtonSfx;
    public GameObject TapToRestartButton;
    public GameObject GooglePlayPanel;
    public Toggle GooglePlayToggle;
    public PelsaNia.PointerListener LeftButtonPointer;
    public PelsaNia.PointerListener RightButtonPointer;

    public Sprite GameJoltLeaderboard;
    public Sprite GameJoltAchievement;
    public Sprite GameJoltSignIn;

    public Image LeaderboardImage;
    public Image AchievementImage;
    public Image SignInImage;
    
    /// <summary>
    /// Starts true, so the first press of the play button pauses.
    /// </summary>
    private bool mPlay = true;
    private bool mMute;
    private AudioSource mAudio;

    void Awake() {
        mAudio = GetComponent<AudioSource>();

        ReplaceGameJoltImages();
    }
    
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            ShowQuitMessage();
        }

        // Runs every frame, even before the round starts. Update is not scaled by time, so it also
        // runs at timeScale zero.
        ButtonUpdate();
    }

    public void InformGameStarted() {
        TitleMenuButtons.SetActive(false);
        ScoreText.gameObject.SetActive(true);
        InGame.SetActive(true);
    }

    public void OnPlayPressed() {
        mAudio.PlayOneShot(ButtonSfx);
        mPlay = !mPlay;
        // While playing, the button shows the pause sprite, so the sprite always shows what the
        // next press will do.
        PlayButton.image.sprite = (mPlay) ? PauseSprite : PlaySprite;
        GameMan.PlayPause(mPlay);

        // Credits show while paused and hide on resume. InformGameOver also shows them at game
        // over.
        ShowCredits(!mPlay);
    }

    public void OnMutePressed() {
        mAudio.PlayOneShot(ButtonSfx);
        mMute = !mMute;
        MuteButton.image.sprite = (mMute) ? AudioOffSprite : AudioOnSprite;
        GameMan.Mute(mMute);
    }

    public void UpdateScore(float score) {

        // Font grows by 2 per 10 score from 20, e.g. score 45 gives 28; capped at 72 from score
        // 260.
        int fontSize = (20 + (int)(score / 10) * 2);
        fontSize = (fontSize > 72) ? 72 : fontSize; //max 72
        ScoreText.fontSize = fontSize;

        // The "0.0" format keeps one decimal, so a score of 12.345 shows as 12.3.
        ScoreText.text = "SCORE\n" + score.ToString("0.0");
    }

    public void UpdateHiScore(float score) {
        HiScoreText.text = "HIGH SCORE\n" + score.ToString("0.0");
    }

    public void ShowCredits(bool show) {
        CreditsObject.SetActive(show);
    }

    public void ShowHiscore() {
        mAudio.PlayOneShot(ButtonSfx);
        MelteDex.AchievementManager.Instance.ShowHiscore();
    }

    public void ShowAchievements() {
        mAudio.PlayOneShot(ButtonSfx);
        MelteDex.AchievementManager.Instance.ShowAchievements();
    }

    public void ToggleFullScreen() {
        mAudio.PlayOneShot(ButtonSfx);
        Screen.fullScreen = !Screen.fullScreen;
    }

    public void SignIn() {
        mAudio.PlayOneShot(ButtonSfx);
        MelteDex.AchievementManager.Instance.SignIn();
    }

    public void ToggleGooglePlay(bool check) {
        mAudio.PlayOneShot(ButtonSfx);
        // The parameter is overwritten with the toggle state, so the passed value is never used.
        check = GooglePlayToggle.isOn;
        Debug.Log("Is On: "+ check);
        if (check) {
            MelteDex.AchievementManager.Instance.SignIn();
        }
        else {
            // Turning the toggle off only saves the sign-in flag as false. No sign-out call is
            // made here.
            SettingsMan.SaveGoogleSignIn(false);
        }
    }

    public void CloseGooglePlayPanel() {
        mAudio.PlayOneShot(ButtonSfx);
        GooglePlayPanel.SetActive(false);
    }

    public void SetEnableSpikeWarning(bool enabled, float distance) {

        SpikeWarning.SetActive(enabled);

        // When hidden, the distance text component is disabled and its old text is left in place.
        if (enabled) {
            GiotinDistanceText.enabled = true;
            GiotinDistanceText.text = distance.ToString("0.0");
        }
        else
            GiotinDistanceText.enabled = false;
    }

    public void StartGame() {
        mAudio.PlayOneShot(ButtonSfx);
        // The start button plays its sound first. GameManager.Update can also start the round from
        // any non-mouse key.
        GameMan.StartGame();
    }

    public void JumpDown() {
        // JumpPressed ignores the press unless the agent is grounded, and the jump runs in its
        // next FixedUpdate.
        GameMan.Agent.JumpPressed();
    }

    public void QuitGame() {
        mAudio.PlayOneShot(ButtonSfx);
        Application.Quit();
    }

    public void ContinueGame() {
        mAudio.PlayOneShot(ButtonSfx);
        QuitGameWindow.SetActive(false);
    }

    public void UpdateDiamond(int diamond, int maxDiamond) {
        // With maxDiamond at zero the float division gives infinity or NaN.
        DiamondBar.fillAmount = (float)diamond / maxDiamond;
    }

    public void ShowFreeze() {
        // The bar tween runs for 1.5 seconds, then StopBarAnim disables it and calls SetToStart.
        BarAnim.enabled = true;
        mAudio.PlayOneShot(FreezeSfx);
        FreezeTimeText.enabled = true;

        Invoke("StopBarAnim", 1.5f);
        // With FreezeTime 5 the text shows 5, 4, 3, 2, 1 over five seconds, then hides, with five
        // ticks played. WaitForSeconds uses scaled time, so pausing stretches the countdown.
        StartCoroutine(FreezeTimer(GameManager.FreezeTime));
    }

    IEnumerator FreezeTimer(int waitTime) {
        // Counts down from FreezeTime one second at a time, matching the freeze length in Giotin.
        while (waitTime > 0) {
            FreezeTimeText.text = waitTime.ToString();
            waitTime--;
            yield return new WaitForSeconds(1.0f);
            // The tick plays after each wait, including after the last one.
            mAudio.PlayOneShot(FreezeTimerSfx);
        }

        FreezeTimeText.enabled = false;
        yield return null;
    }

    public void ShowRestart() {
        TapToRestartButton.SetActive(true);
    }

    public void RestartButton() {
        mAudio.PlayOneShot(ButtonSfx);
        GameMan.RestartGame();
    }

    void StopBarAnim() {
        BarAnim.enabled = false;
        BarAnim.SetToStart();
    }

    public void UpdateMusicUnlocked(bool unlocked) {

    }

    void ReplaceGameJoltImages() {

        // Runs once from Awake. All three images and sprites must be assigned in the inspector, or
        // Awake throws or shows empty images.
        LeaderboardImage.sprite = GameJoltLeaderboard;
        AchievementImage.sprite = GameJoltAchievement;
        SignInImage.sprite = GameJoltSignIn;
    }

    void ButtonUpdate() {
        // Reset every frame, then set again only while a side button is held.
        GameMan.Agent.SetHorizontalSpeed(0);

        // Without touches both buttons are released, in case a release event was missed.
        if (Input.touchCount == 0) {
            LeftButtonPointer.Pressed = false;
            RightButtonPointer.Pressed = false;
        }

        // Right wins when both are pressed, since it is checked last and clears left.
        if (LeftButtonPointer.Pressed) {
            // A value of -1 means full speed to the left. AgentController multiplies it by
            // MaxSpeed.
            GameMan.Agent.SetHorizontalSpeed(-1);
        }


        if (RightButtonPointer.Pressed) {
            LeftButtonPointer.Pressed = false;
            GameMan.Agent.SetHorizontalSpeed(1);
        }

    }

    void  ShowQuitMessage() {
        // Escape only opens the quit window and does not pause the game. ContinueGame closes the
        // window, and QuitGame exits the application.
        QuitGameWindow.SetActive(true);
    }
}
