/*
 * Shows and hides the in-game UI panels and turns UI button names into scene loads, control
 * changes, pause and resume, and external platform calls. Other scripts reach it through the
 * static reference: GameManager calls LevelFailUI, LevelCompleteUI and StarsToDisplay, and toggles
 * InGameControls for the continue popup. Pause and resume change the shared game state in
 * StaticVariables and switch truck controls off or on along with the panels.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System.Collections;
using System.Collections.Generic;

public class InGameUIHandler : MonoBehaviour {

    public static InGameUIHandler staticscript_InGameUI;

    [Header("UI GameObjects")]
    /// <summary>
    /// UI in-game references
    /// </summary>
    public GameObject levelFail_UI;
    public GameObject levelWin_UI;
    public GameObject InGameControls;
    public GameObject PausePage;

    [Header("Star Image")]
    public Image mImg_StarOne;
    public Image mImg_StarTwo;
    public Image mImg_StarThree;
    public Image mImg_StarOneGold;
    public Image mImg_StarTwoGold;
    public Image mImg_StarThreeGold;
    public Sprite mSprite_GoldStarOne;
    public Sprite mSprite_GoldStarTwo;
    public Sprite mSprite_GoldStarThree;

    void OnEnable() {
        // Only the first enabled instance registers itself as the shared reference.
        if (staticscript_InGameUI == null) {
            staticscript_InGameUI = this;
        }
    }
    void OnDisable() {
        if (staticscript_InGameUI != null) {
            staticscript_InGameUI = null;
        }
    }

    // Use this for initialization
    void Start () {
	    
	}

    /// <summary>
    /// level fail UI enable
    /// disable In-game UI
    /// </summary>
    public void LevelFailUI() {
        // Controls are hidden so the player can't steer while the fail panel is up;
        // GameManager.LevelFail has already set the LevelFail state and turned truck controls off.
        InGameControls.gameObject.SetActive(false);
        levelFail_UI.gameObject.SetActive(true);
    }

    /// <summary>
    /// DELAY IN
    /// </summary>
    /// <param name="_starValue"></param>
    public void StarsToDisplay(int _starValue) {
        // The star animation runs as a coroutine on this object and starts one second after the
        // call; any value other than 1, 2 or 3 shows no stars.
        StartCoroutine(DelayInStar(1, _starValue));
    }
    IEnumerator DelayInStar(float _delay, int _starValue)
    {
        yield return new WaitForSeconds(_delay);
        // Each case scales the gold stars to full size with staggered delays. For example, 2 stars
        // pop star one 0.15 s and star two 0.35 s after the one-second wait, so they appear in
        // order.
        switch (_starValue)
        {
            case 1:
                //Star1
                iTween.ScaleTo(mImg_StarOneGold.gameObject, iTween.Hash("x", 1, "y", 1,
                    "time", 1, "delay", 0.15f, "easetype", iTween.EaseType.easeOutElastic));
                break;
            case 2:
                //Star1
                iTween.ScaleTo(mImg_StarOneGold.gameObject, iTween.Hash("x", 1, "y", 1,
                    "time", 1, "delay", 0.15f, "easetype", iTween.EaseType.easeOutElastic));
                //star2
                iTween.ScaleTo(mImg_StarTwoGold.gameObject, iTween.Hash("x", 1, "y", 1,
                    "time", 1, "delay", 0.35f, "easetype", iTween.EaseType.easeOutElastic));
                break;
            case 3:
                //Star1
                iTween.ScaleTo(mImg_StarOneGold.gameObject, iTween.Hash("x", 1, "y", 1,
                    "time", 1, "delay", 0.15f, "easetype", iTween.EaseType.easeOutElastic));
                //star2
                iTween.ScaleTo(mImg_StarTwoGold.gameObject, iTween.Hash("x", 1, "y", 1,
                    "time", 1, "delay", 0.35f, "easetype", iTween.EaseType.easeOutElastic));
                //star3
                iTween.ScaleTo(mImg_StarThreeGold.gameObject, iTween.Hash("x", 1, "y", 1,
                    "time", 1, "delay", 0.55f, "easetype", iTween.EaseType.easeOutElastic));
                break;
        }
    }
    /// <summary>
    /// END
    /// </summary>

    /// <summary>
    /// Level complete UI enable
    /// disable In-game UI
    /// </summary>
    public void LevelCompleteUI() {
        // GameManager calls this after setting the LevelWin state, and the win panel replaces the
        // driving controls.
        InGameControls.gameObject.SetActive(false);
        levelWin_UI.gameObject.SetActive(true);
    }

    public void PauseGameUI() {

    }
    public void ResumeGameUI() { 
        
    }

    /// <summary>
    /// on button pressed via UI
    /// </summary>
    /// <param name="_input"></param>
    public void InGameInput(string _input) {
        switch (_input)
        {
            case "Next":
                OnNextClick();
                break;
            case "Retry":
                OnRetryClick();
                break;
            case "Home":
                OnHomeClick();
                break;
            case "Resume":
                OnResumeClick();
                break;
            case "Pause":
                // Pause is ignored unless the game is in GamePlay, so it does nothing during the
                // continue popup, after a win or fail, or when already paused.
                if (StaticVariables.enum_GameState != e_GameState.GamePlay)
                {
                    return;
                }
                OnPauseClick();
                break;
            case "Control1":
                // Only Button and Steering can be picked here; Tilt is not reachable from these
                // buttons.
                GameManager.staticscript_GameManager.ChangeControls(e_Control_Type.Button);
                break;
            case "Control2":
                GameManager.staticscript_GameManager.ChangeControls(e_Control_Type.Steering);
                break;

            case "MoreGames":
                // These three buttons only forward a request to ExternalInterfaceHandler and do
                // not change game state.
                ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.MoreGames, string.Empty, null, eACHIEVEMENTS_STATE.None, eADS_STATE.None);
                break;
            case "Share":
                ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.FBShare, string.Empty, null, eACHIEVEMENTS_STATE.None, eADS_STATE.None);
                break;
            case "Like":
                ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.FBLike, string.Empty, null, eACHIEVEMENTS_STATE.None, eADS_STATE.None);
                break;
        }
    }
    void OnNextClick() {
        // The target scene and menu page are stored in StaticVariables before the shared
        // LoadingPage scene is loaded.
        StaticVariables.sv_loadSelectedScene = "MainMenu";
        StaticVariables.sv_goToUI = "LevelSelection";
        SceneManager.LoadScene("LoadingPage");
    }
    public void OnRetryClick() {
        // Retry leaves sv_loadSelectedScene and sv_goToUI unchanged and loads LoadingPage
        // directly.
        SceneManager.LoadScene("LoadingPage");
    }
    void OnHomeClick() {
        StaticVariables.sv_loadSelectedScene = "MainMenu";
        StaticVariables.sv_goToUI = "Menu";
        SceneManager.LoadScene("LoadingPage");
    }
    void OnPauseClick() {
        // Leaving the GamePlay state also stops the level timer, because GameManager.Update only
        // counts down during GamePlay.
        TruckPropertiesManager.staticscript_TruckManager.TruckControlOff();
        InGameControls.gameObject.SetActive(false);
        PausePage.gameObject.SetActive(true);
        StaticVariables.enum_GameState = e_GameState.Pause;
    }
    void OnResumeClick() {
        // Undoes each pause step, so the timer resumes once the state is back to GamePlay.
        TruckPropertiesManager.staticscript_TruckManager.TruckControlOn();
        InGameControls.gameObject.SetActive(true);
        PausePage.gameObject.SetActive(false);
        StaticVariables.enum_GameState = e_GameState.GamePlay;
    }
    /// <summary>
    /// END
    /// </summary>
}
