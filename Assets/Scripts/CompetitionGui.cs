/*
 * Fills the competition prize panel with values read from CompetitionManager, and clears the
 * loading state of two score loaders. Both server-month labels get the same text: the month value
 * is looked up as a "global" text key, and the year is appended after a space. A last-winner value
 * of "---" means no winner. In that case the no-winner labels are shown instead of the winner
 * labels, and the prize picture is moved and shrunk. The prize description is picked by the
 * current language id.
 */
using UnityEngine;

public class CompetitionGui : MonoBehaviour
{


    /// <summary>
    /// ClearLoading forwards to both loaders, so both must be assigned before it is called, or the
    /// call throws a NullReferenceException.
    /// </summary>
    public LoadCompetitionScores load1;
    public LoadCompetitionScores load2;

    public void FillCompGuiPrice()
    {
        DebugManager.cBug(this, "FillCompGui");
        // The stored month is used as a translation key, not shown as is. The year is shown
        // exactly as stored.
        ObjectManager.getGameObject("label_serverMonth_deact").GetComponent<UILabel>().text = Singleton<langManager>.instance.getText("global", Singleton<CompetitionManager>.instance.getCompData("serverMonth")) + " " + Singleton<CompetitionManager>.instance.getCompData("serverYear");
        ObjectManager.getGameObject("label_serverMonth_act").GetComponent<UILabel>().text = Singleton<langManager>.instance.getText("global", Singleton<CompetitionManager>.instance.getCompData("serverMonth")) + " " + Singleton<CompetitionManager>.instance.getCompData("serverYear");
        // The prize image is fetched from the stored link by the LoadHttpPicToTex component on
        // this object.
        ObjectManager.getGameObject("price_download_pic").GetComponent<LoadHttpPicToTex>().setPath(Singleton<CompetitionManager>.instance.getCompData("imageLink"));
        GameObject pricePic = ObjectManager.getGameObject("pricePic");
        // "---" is the only value treated as "no winner yet"; any other stored value takes the
        // winner layout.
        if (Singleton<CompetitionManager>.instance.getCompData("lastWinner") != "---")
        {
            ObjectManager.getGameObject("label_winner").SetActive(true);
            ObjectManager.getGameObject("label_greets").SetActive(true);
            ObjectManager.getGameObject("label_highscore_comp").SetActive(true);
            ObjectManager.getGameObject("label_highScore_data").SetActive(true);


            ObjectManager.getGameObject("label_noWinner").SetActive(false);
            ObjectManager.getGameObject("label_noWinnerMsg").SetActive(false);

            ObjectManager.getGameObject("label_winner").GetComponent<UILabel>().text = Singleton<CompetitionManager>.instance.getCompData("lastWinner");
            // The raw score string is passed through the numeric delimiter formatter before
            // display.
            ObjectManager.getGameObject("label_highScore_data").GetComponent<UILabel>().text = hlpManager.nummeric.delimiter(Singleton<CompetitionManager>.instance.getCompData("lastWinnerScore"));

            // With a winner, the picture sits at (79, 57) at full scale, next to the winner
            // labels.
            pricePic.transform.localPosition = new Vector3(79, 57, 0);
            pricePic.transform.localScale = new Vector3(1f, 1f, 1f);




        }
        else
        {
            ObjectManager.getGameObject("label_winner").SetActive(false);
            ObjectManager.getGameObject("label_greets").SetActive(false);
            ObjectManager.getGameObject("label_highscore_comp").SetActive(false);
            ObjectManager.getGameObject("label_highScore_data").SetActive(false);

            ObjectManager.getGameObject("label_noWinner").SetActive(true);
            ObjectManager.getGameObject("label_noWinnerMsg").SetActive(true);

            // Without a winner, the picture moves to (92, 17.6) at 0.75 scale, into the space the
            // hidden winner labels leave.
            pricePic.transform.localPosition = new Vector3(92, 17.6f, 0);
            pricePic.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        }

        // The key is built per language, so a language id of "de" would read "priceText_de".
        ObjectManager.getGameObject("label_highScore_info_data").GetComponent<UILabel>().text = Singleton<CompetitionManager>.instance.getCompData("priceText_" + langManager.getLangID());

    }



    /// <summary>
    /// Delegates to both score loaders, first load1, then load2.
    /// </summary>
    public void ClearLoading()
    {

        load1.ClearLoading();
        load2.ClearLoading();

    }

}
