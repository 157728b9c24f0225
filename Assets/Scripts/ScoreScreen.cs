/*
 * Runs the end-of-round score screen. StartScoreScreen runs once per enable, because the count
 * flag gates it and only OnDisable sets it again. It saves a new high score, sets up the
 * competition buttons, and starts a coroutine that fills the stat labels in timed steps and then
 * posts the high score to the social interfaces. When a high score is beaten while a competition
 * is open, the round's stats are stored in the SaveInt fields, and ClickParticipate later submits
 * them. The endScoreScreen flag makes the final posting happen once per started screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreScreen : MonoBehaviour
{
    public UIWidget widget;
    public NumericFiller filler;
    /// <summary>
    /// Gate for StartScoreScreen: true means the next call may run. It is cleared when a screen
    /// starts and set again only in OnDisable.
    /// </summary>
    public bool count;
    public GameObject finishScoreScreenButton;
    private int newScore;
    private bool endScoreScreen;
    private bool highscore;
    //Competition
    public ScoreScreenButtonBlink sBl;
    /// <summary>
    /// Round stats from the last run that beat the high score while a competition was open;
    /// ClickParticipate sends them.
    /// </summary>
    private SaveInt compScrews = new SaveInt();
    private SaveInt compBuilds = new SaveInt();
    private SaveInt compCheck = new SaveInt();
    private SaveInt compScore = new SaveInt();
    private SaveInt randValue = new SaveInt();
    private SaveInt timePlayed = new SaveInt();

    private void OnDisable()
    {
        count = true;
    }

    public void ClickParticipate()
    {
        // The app version must be at least the competition's required version, which is read as a
        // string and parsed as an integer. Otherwise a notification asks for an update and nothing
        // is posted.
        if (Preferences.instance.appVersion >= int.Parse(CompetitionManager.instance.getCompData("version")))
        {
            GameGlobalsInduction.instance.PostHighScore(compScore.eValue, compScrews.eValue, compBuilds.eValue, compCheck.eValue, randValue.eValue, timePlayed.eValue);
        }
        else
        {
            NotificationManager.showNotification(string.Empty, "versionUpdate", 8);
        }
    }

    public void SetBadgeCount()
    {
        // Sends the number of checkpoints not yet presented (total minus presented) to the career
        // badge. DontRequireReceiver keeps this silent if nothing handles Set.
        ObjectManager.getGameObject("careerCountSS").SendMessage("Set", GameGlobalsInduction.instance.checkPoints.eValue - GameGlobalsInduction.instance.checkPointsPresented.eValue, SendMessageOptions.DontRequireReceiver);
    }

    public void StartScoreScreen(int screws, int builds, int checkpoints, int score, int coins, int timePlayed)
    {
        // These three steps run even when the gate below rejects the call, so the badge and the
        // hidden finish button also update on repeat calls.
        SetBadgeCount();
        newScore = score;
        finishScoreScreenButton.SetActive(false);
        if (!count)
        {
            return;
        }
        count = false;
        filler.Init();
        //Competition Info
        highscore = false;
        // Strictly greater, so matching the stored high score is not a new record. Example: with
        // 5000 stored, a score of 5000 leaves the high score unchanged and hides the participate
        // button.
        if (score > GameGlobalsInduction.instance.highScore.eValue)
        {
            GameGlobalsInduction.instance.highScore.eValue = score;
            GameGlobalsInduction.instance.SaveGame();
            highscore = true;
            // Stats are kept for submission only when a competition is open and the game is not
            // flagged as faked.
            if (CompetitionManager.instance.isCompetitionAvailable() && !GameGlobals.instance.isGameFaked())
            {
                compScrews.eValue = screws;
                compBuilds.eValue = builds;
                compCheck.eValue = checkpoints;
                compScore.eValue = score;
                // The int overload of Random.Range excludes its maximum, so this yields 1 to
                // int.MaxValue - 1.
                randValue.eValue = Random.Range(1, int.MaxValue);
                this.timePlayed.eValue = timePlayed;
                ObjectManager.getGameObject("button_comp_scorescreen_participate").SetActive(true);
            }
            else
            {
                ObjectManager.getGameObject("button_comp_scorescreen_participate").SetActive(false);
            }
        }
        else
        {
            ObjectManager.getGameObject("button_comp_scorescreen_participate").SetActive(false);
        }
        // This is independent of the high score: an open competition shows the competition button
        // and its back button in place of the plain back button.
        if (CompetitionManager.instance.isCompetitionAvailable())
        {
            ObjectManager.getGameObject("button_comp_scorescreen").SetActive(true);
            ObjectManager.getGameObject("button_ss_back_comp").SetActive(true);
            ObjectManager.getGameObject("button_ss_back").SetActive(false);
        }
        else
        {
            ObjectManager.getGameObject("button_comp_scorescreen").SetActive(false);
            ObjectManager.getGameObject("button_ss_back_comp").SetActive(false);
            ObjectManager.getGameObject("button_ss_back").SetActive(true);
        }
        endScoreScreen = true;
        StartCoroutine(ScoreScreenDelayed(screws, builds, checkpoints, score, coins));
    }

    /// <summary>
    /// Shows the high score and coins at once, then fills screws, builds, checkpoints and score
    /// half a second apart. With the two final quarter-second waits, EndScoreScreen runs about 2.5
    /// seconds after the start.
    /// </summary>
    private IEnumerator ScoreScreenDelayed(int screws, int builds, int checkpoints, int score, int coins)
    {
        DebugManager.cBug(this, "score: " + score);
        finishScoreScreenButton.SetActive(true);
        ObjectManager.getGameObject("label_highScoer_value").GetComponent<UILabel>().text = hlpManager.nummeric.delimiter(GameGlobalsInduction.instance.highScore.eValue.ToString());
        ObjectManager.getGameObject("label_coins_collected").GetComponent<UILabel>().text = hlpManager.nummeric.delimiter(coins.ToString());
        yield return new WaitForSeconds(0.5f);
        ObjectManager.getGameObject("label_builds").GetComponent<UILabel>().text = builds + " " + langManager.instance.getText("button", "label_builds");
        filler.fillValue("label_screws_value", screws);
        yield return new WaitForSeconds(0.5f);
        // Each build is worth 100 in the filled value, so 3 builds show 300.
        filler.fillValue("label_builds_value", builds * 100);
        yield return new WaitForSeconds(0.5f);
        filler.fillValue("label_checkPoints_value", checkpoints);
        yield return new WaitForSeconds(0.5f);
        filler.fillValue("label_score_value", score);
        finishScoreScreenButton.SetActive(false);
        yield return new WaitForSeconds(0.25f);
        GameGlobalsInduction.instance.UpdateShopItems();
        yield return new WaitForSeconds(0.25f);
        EndScoreScreen();
        yield break;
    }

    public void HideScoreScreen()
    {
        DebugManager.cBug(this, string.Empty);
    }

    public void FinishScoreScreen()
    {
        DebugManager.cBug(this, "FINISH SCORE SCREEN");
        finishScoreScreenButton.SetActive(false);
    }

    /// <summary>
    /// The posting happens only once per StartScoreScreen, since the flag set there is cleared
    /// here.
    /// </summary>
    private void EndScoreScreen()
    {
        if (!endScoreScreen)
        {
            return;
        }
        endScoreScreen = false;
        SocialNetworkingInterface.instance.PostScore(GameGlobalsInduction.instance.highScore.eValue);
        InductionFbInterface.instance.CheckRequests();
        AppRequestManager.instance.getApprequestsViaOpenGraph();
    }
}
