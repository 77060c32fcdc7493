/*
 * Runs one round: it waits for a non-mouse key to activate the agent and Giotin, then tracks the
 * score from the agent's depth and warns while Giotin is above it. Picked crystals are counted
 * toward a freeze of Giotin. At game over it saves a new high score, reports the run, shows the
 * credits and reloads scene 0 after 4 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

    public Transform AgentTrans;
    public GuiManager GuiMan;
    public AgentController Agent;
    public GameObject Giotin;
    public int MaxDiamond;

    private float mScore;
    private float mHiScore;
    private bool mGameStarted;
    private int mDiamond;

    /// <summary>
    /// Freeze length in seconds, read by Giotin.Freeze.
    /// </summary>
    public static int FreezeTime = 5;


	void Awake () {
	
	}

    void Start() {

        mHiScore = SettingsMan.GetHiScore();
        GuiMan.UpdateHiScore(mHiScore);

        GuiMan.UpdateDiamond(mDiamond, MaxDiamond);

        MelteDex.AchievementManager.Instance.UpdateAchievements();
        MelteDex.AchievementManager.Instance.CacheTopPlayersInGame();
    }

	void Update () {
        if (mGameStarted) {

            if (!Agent.IsDead) //halt update score
                UpdateScore();

            UpdateGiotinWarning();
        }
        else {
            // Input.anyKeyDown is also true for mouse clicks, so the three mouse buttons are
            // excluded to let only a key start the game.
            if (Input.anyKeyDown && !Input.GetMouseButtonDown(0) && !Input.GetMouseButtonDown(1) && !Input.GetMouseButtonDown(2)) {
                StartGame();
            }
        }
	}

    void UpdateScore() {
        float posy = AgentTrans.position.y;
        if (posy < -0.5f) {
            // The score is the current depth, not the deepest reached: at y = -3.2 it is 3.2, and
            // it drops if the agent rises; above -0.5 it is left unchanged.
            mScore = -posy;
            GuiMan.UpdateScore(mScore);
        }
    }

    void UpdateGiotinWarning () {
        float giotPos = Giotin.transform.position.y;
        float agentPos = AgentTrans.position.y;

        if(giotPos > agentPos) {
            float dist = giotPos - agentPos;
            GuiMan.SetEnableSpikeWarning(true, dist);
        }
        else
            GuiMan.SetEnableSpikeWarning(false, 0);
    }

    void UpdateHiScore() {
        if (mScore > mHiScore) {
            mHiScore = mScore;
            GuiMan.UpdateHiScore(mHiScore);
            SettingsMan.SaveHiScore(mHiScore);
        }
    }
    

    public void InformGameOver() {
        UpdateHiScore();
        MelteDex.AchievementManager.Instance.ReportScore(mScore);
        MelteDex.AchievementManager.Instance.ReportDeath();
        SettingsMan.WriteAll(); //save local settings

        // The restart runs 4 seconds later, invoked by method name.
        this.Invoke("ProceedToRestart", 4);
        GuiMan.ShowCredits(true);
        ShowRestartText();
    }

    public void PlayPause(bool play) {
        Time.timeScale = (play) ? 1.0f : 0.0f;
    }

    public void Mute(bool mute) {
        AudioListener.volume = (mute) ? 0.0f : 1.0f;
    }

    public void InformCrystalPicked() {
        mDiamond++;

        // With MaxDiamond 3, the third crystal freezes Giotin and resets the count, so the display
        // shows 0/3.
        if (mDiamond >= MaxDiamond) {
            GuiMan.ShowFreeze();
            Giotin.GetComponent<Giotin>().Freeze();
            mDiamond = 0;
        }

        GuiMan.UpdateDiamond(mDiamond, MaxDiamond);
    }

    public void StartGame() {
        GuiMan.InformGameStarted();
        Giotin.SetActive(true);
        Agent.gameObject.SetActive(true);

        //GameJolt
        MelteDex.AchievementManager.Instance.ShowTopPlayersInGame();

        mGameStarted = true;
    }

    public void RestartGame() {
        SceneManager.LoadScene(0);
    }

    void ProceedToRestart() {
        RestartGame();
    }

    void ShowRestartText() {
        GuiMan.ShowRestart();
    }

}
