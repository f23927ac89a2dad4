using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives one level's lifecycle: truck placement, countdown, continue popup, fail and win; reached
/// by other scripts through the static reference set in Awake.
/// </summary>
public class GameManager : MonoBehaviour {

    /// <summary>
    /// VARIABLES
    /// </summary>

    /// <summary>
    /// start point of the truck
    /// </summary>
    private Transform mt_startPoint;

    /// <summary>
    /// truck stored in this variable
    /// </summary>
    [HideInInspector]
    public GameObject mg_truckInGame;

    /// <summary>
    /// min and second assignment
    /// </summary>
    float min, sec;

    /// <summary>
    /// static reference to this class
    /// </summary>
    public static GameManager staticscript_GameManager;

    /// <summary>
    /// reference to RCC MOBILE INPUT class
    /// </summary>
    public RCC_MobileButtons mscript_RCC_mobileInput;

    /// <summary>
    /// UI objects
    /// </summary>
    [Header("UI objects")]
    /// <summary>
    /// timer UI text
    /// </summary>
    public Text mtext_time;
    /// <summary>
    /// UI Text to display cash
    /// </summary>
    public Text mtext_cash;

    /// <summary>
    /// camera reference variable
    /// </summary>
    GameObject mg_cameraRCC;

    /// <summary>
    /// using UI as a reference for RCC Input selection
    /// 
    /// button refernece
    /// </summary>
    public Image mImg_btnController;
    /// <summary>
    /// steer refernece
    /// </summary>
    public Image mImg_steerController;
    /// <summary>
    /// select color for RCC Input
    /// </summary>
    public Color mSelectColor;

    /// <summary>
    /// reference to life object
    /// </summary>
    public GameObject mg_LifeObj;





    /// <summary>
    /// total star count value, string version
    /// </summary>
    string starArrayString;


    /// <summary>
    /// variables for level testing
    /// </summary>
    /// <summary>
    /// damage limit
    /// </summary>
    float mf_damageLimit;
    /// <summary>
    /// time limit
    /// </summary>
    float mf_TimeLimit;
    /// <summary>
    /// saved time value
    /// </summary>
    float mf_timeSaved;
    /// <summary>
    /// goods count value
    /// </summary>
    int mi_goodsValue;
    
    /// <summary>
    /// ENDS
    /// </summary>

    void Awake() {
        //static reference variable
        if (staticscript_GameManager == null) {
            // Only the first instance claims the static slot; OnDisable clears it, so a later
            // instance can take over after this one is disabled.
            staticscript_GameManager = this;
        }
    }

    void OnEnable() {
        // Delayed 0.2 s, after LevelData's 0.1 s InitializeGameLevel, so SetUpLevel has already
        // stored the damage limit and start point that this setup reads.
        Invoke("EarlySetUpCall", 0.2f);
    }

    void OnDisable() {
        if (staticscript_GameManager != null) {
            staticscript_GameManager = null;
        }
    }

    void EarlySetUpCall() {
        SetDefaultControl();
        //setting up properties of the truck depending on the truck selected by player
        if (StaticVariables.sv_themeSelected == "Forest") {
            // Damage tuning runs only for the Forest theme; other themes keep whatever the truck
            // already has.
            SetUpVehicleProperties(StaticVariables.sv_iTruckSelected);
        }
        GoToStartPoint();
        StartCoroutine(DelayInGameStart(1));
    }



    // Use this for initialization
    void Start () {
        //referncing main camera
        mg_cameraRCC = GameObject.FindGameObjectWithTag("RCCcam");

        //call Ad
        ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.ShowAds, string.Empty, null, eACHIEVEMENTS_STATE.None, eADS_STATE.GamePlay);

        //make sure the level start off at init 
        StaticVariables.enum_GameState = e_GameState.None;

        //cp detector reset
        CheckPointDetector.chckpntNumber = 1;

        //increasing chance of an Ad after a certain point
        StaticVariables._iLevelSelectionCount += 1;
        // These counters persist across scenes in StaticVariables and grow by one per level start.
        StaticVariables._iTruckSelectionCount += 1;
    }

    // Update is called once per frame
    void Update () {
        // The countdown runs only in GamePlay, so Pause, Life, LevelFail and LevelWin all freeze
        // the timer.
        if (StaticVariables.enum_GameState == e_GameState.GamePlay) {
            if (StaticVariables.enum_LevelType == e_LevelType.All ||
                StaticVariables.enum_LevelType == e_LevelType.TimerBased ||
                StaticVariables.sv_bTimerOn) {
                //using time during gameplay of level
                if (mf_TimeLimit > 0)
                {
                    // The limit can drop just below zero in the last frame; the next frame then
                    // takes the else branch.
                    mf_TimeLimit -= Time.deltaTime;

                    // Example: 119.6 s gives min 1 and sec 59, which the format shows as "1:59".
                    min = Mathf.Floor(mf_TimeLimit / 60);
                    sec = Mathf.Floor(mf_TimeLimit % 60);

                    mtext_time.text = string.Format("{0:0}:{1:00}", min, sec);
                }
                else {
                    // Sets the state to Life, so this runs once; the popup stays up until a button
                    // changes the state again.
                    Call_AddLife();

                    Debug.Log("---- Add Life PopUp");
                }
            }
        }
    }




    /// <summary>
    /// pop up for continue, using Ad
    /// </summary>
    public void Call_AddLife() {
        // Leaving GamePlay stops Update from counting down or reopening this popup.
        StaticVariables.enum_GameState = e_GameState.Life;

        InGameUIHandler.staticscript_InGameUI.InGameControls.gameObject.SetActive(false);

        mg_LifeObj.SetActive(true);
    }

    /// <summary>
    /// btn click for continue popup or close game
    /// </summary>
    /// <param name="BtnName"></param>
    public void OnBtnClick(string BtnName) {
        // The button names must match the strings set on the popup buttons in the scene.
        switch (BtnName) {
            case "Close":
                mg_LifeObj.SetActive(false);
                // The popup is hidden before LevelFail so it does not sit over the fail screen.
                LevelFail();
                break;
            case "Continue":
                After_VideoSuccess();
                break;
        }
    }

    /// <summary>
    /// when video ad success, sends reward
    /// </summary>
    public void After_VideoSuccess() {
        //advances the game state
        StaticVariables.enum_GameState = e_GameState.GamePlay;

        //switches the popup obj
        mg_LifeObj.SetActive(false);

        InGameUIHandler.staticscript_InGameUI.InGameControls.gameObject.SetActive(true);

        //logic for continue
        Check_gameplayType();
    }

    /// <summary>
    /// based on game type continuous will be given
    /// </summary>
    void Check_gameplayType() {
        // Each level type restores the resource that ran out; All levels run out only of time.
        if (StaticVariables.enum_LevelType == e_LevelType.Hunger) {
            PlayerStatusManager.staticscript_playerStatus.Set_HungerAfterVideoSuccess();
        } else if (StaticVariables.enum_LevelType == e_LevelType.FuelBased ||
                    StaticVariables.enum_LevelType == e_LevelType.FillFuel) {
            Debug.Log("---- Fuel Checking");
            PlayerStatusManager.staticscript_playerStatus.Set_FuelAfterVideoSuccess();
        } else if (StaticVariables.enum_LevelType == e_LevelType.All ||
                    StaticVariables.enum_LevelType == e_LevelType.TimerBased ||
                    StaticVariables.enum_LevelType == e_LevelType.Parking) {
            // A continue on timer levels grants a fixed 15 s, not the original limit, so star
            // thresholds still use mf_timeSaved.
            mf_TimeLimit = 15;
            InGameUIHandler.staticscript_InGameUI.InGameControls.gameObject.SetActive(true);
            mg_LifeObj.SetActive(false);
        }
    }

    /// <summary>
    /// LEVEL OVER CHECK LEVEL FAILED
    /// </summary>
    public void LevelFail() {
        // Guards against repeat calls from timer, cargo checks and FinalTest, so the fail count
        // and ad run once, and against a delayed fail after the level was won.
        if (StaticVariables.enum_GameState == e_GameState.LevelFail ||
            StaticVariables.enum_GameState == e_GameState.LevelWin) {
            return;
        }

        StaticVariables._iLevelFailedCount += 1;

        //switching game state to new state
        StaticVariables.enum_GameState = e_GameState.LevelFail;

        //disabling truck contorls to stop any external interaction
        TruckPropertiesManager.staticscript_TruckManager.TruckControlOff();
        
        //help with in game UI -> level fail
        InGameUIHandler.staticscript_InGameUI.LevelFailUI();

        Debug.Log("LevelFail");

        // The ad is shown 1 s later so the fail UI appears first.
        Invoke("LF_ADS", 1);
    }
    /// <summary>
    /// Invoked by name from LevelFail; renaming it breaks the call silently.
    /// </summary>
    void LF_ADS() {
        //call Ad
        ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.ShowAds, string.Empty, null, eACHIEVEMENTS_STATE.None, eADS_STATE.LevelFailed);
    }
    /// <summary>
    /// END
    /// </summary>
    /// 
    /// <summary>
    /// LEVEL COMPLETE CHECK NOW
    /// </summary>
    public void LevelWin() {
        //double check of level win
        if (StaticVariables.enum_GameState == e_GameState.LevelWin)
        {
            // Stops a second win from paying out cash and advancing the level twice.
            return;
        }

        Debug.Log(StaticVariables.sv_ifbCurrentLevel + " Level Completed");

        //switching game state to new state
        StaticVariables.enum_GameState = e_GameState.LevelWin;

        //disabling truck contorls to stop any external interaction
        TruckPropertiesManager.staticscript_TruckManager.TruckControlOff();

        //help with in game UI -> Level complete
        InGameUIHandler.staticscript_InGameUI.LevelCompleteUI();

        Debug.Log("LevelWin");

        //current stars earned so far for the current level
        starArrayString = PlayerPrefs.GetString(StaticVariables.sv_prefStars);
        //star count value for each level
        var starX = starArrayString.ToCharArray();

        // Stars follow the time left against the starting limit mf_timeSaved. With 90 s: 45 s or
        // more left gives 3 stars, 30 to 45 s gives 2, under 30 s gives 1.
        if (StaticVariables.enum_LevelType == e_LevelType.TimerBased ||
            StaticVariables.sv_bTimerOn) {
            // This check runs first, so exactly half left earns 3 stars, not 2.
            if (mf_TimeLimit >= (mf_timeSaved / 2))
            {
                InGameUIHandler.staticscript_InGameUI.StarsToDisplay(3);
                PlayerPrefs.SetInt(StaticVariables.sv_iprefMoneyEarned, PlayerPrefs.GetInt(StaticVariables.sv_iprefMoneyEarned) + 2000);

                // iTween calls CashTween by name to count the label up from 0 to 2000 over 2 s
                // after a 1 s delay.
                iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 2000, "OnUpdate", "CashTween", "OnUpdateTarget", gameObject, "easetype", iTween.EaseType.easeOutSine, "time", 2, "delay", 1));

                // The stars string holds one char per level and is indexed by sv_ilevelNumber - 1,
                // so the saved string must be at least that long.
                starX[StaticVariables.sv_ilevelNumber - 1] = '3';
            }
            else if ((mf_timeSaved / 2) >= mf_TimeLimit && mf_TimeLimit >= (mf_timeSaved / 3))
            {
                InGameUIHandler.staticscript_InGameUI.StarsToDisplay(2);
                PlayerPrefs.SetInt(StaticVariables.sv_iprefMoneyEarned, PlayerPrefs.GetInt(StaticVariables.sv_iprefMoneyEarned) + 1500);

                iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1500, "OnUpdate", "CashTween", "OnUpdateTarget", gameObject, "easetype", iTween.EaseType.easeOutSine, "time", 2, "delay", 1));

                starX[StaticVariables.sv_ilevelNumber - 1] = '2';
            }
            else
            {
                InGameUIHandler.staticscript_InGameUI.StarsToDisplay(1);
                PlayerPrefs.SetInt(StaticVariables.sv_iprefMoneyEarned, PlayerPrefs.GetInt(StaticVariables.sv_iprefMoneyEarned) + 500);

                iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 500, "OnUpdate", "CashTween", "OnUpdateTarget", gameObject, "easetype", iTween.EaseType.easeOutSine, "time", 2, "delay", 1));

                starX[StaticVariables.sv_ilevelNumber - 1] = '1';
            }   
        } else if (StaticVariables.enum_LevelType == e_LevelType.Hunger) {
            // Hunger and FillFuel wins are fixed at 2 stars and 1500 cash with no count-up; other
            // non-timer types write no stars or cash.
            InGameUIHandler.staticscript_InGameUI.StarsToDisplay(2);
            PlayerPrefs.SetInt(StaticVariables.sv_iprefMoneyEarned, PlayerPrefs.GetInt(StaticVariables.sv_iprefMoneyEarned) + 1500);
            mtext_cash.text = "1500";
            starX[StaticVariables.sv_ilevelNumber - 1] = '2';
        } else if (StaticVariables.enum_LevelType == e_LevelType.FillFuel) {
            InGameUIHandler.staticscript_InGameUI.StarsToDisplay(2);
            PlayerPrefs.SetInt(StaticVariables.sv_iprefMoneyEarned, PlayerPrefs.GetInt(StaticVariables.sv_iprefMoneyEarned) + 1500);
            mtext_cash.text = "1500";
            starX[StaticVariables.sv_ilevelNumber - 1] = '2';
        }
        
        // Written back whole, so every other level's star char is kept.
        starArrayString = new string(starX);
        PlayerPrefs.SetString(StaticVariables.sv_prefStars, starArrayString);

        //Increasing the level number to unlock new level for the player to continue
        StaticVariables.sv_ilevelNumber += 1;

        // Only raises the saved unlocked level, so replaying an earlier level never locks later
        // ones.
        if (PlayerPrefs.GetInt(StaticVariables.sv_iprefLevels) < StaticVariables.sv_ilevelNumber)
        {
            PlayerPrefs.SetInt(StaticVariables.sv_iprefLevels, StaticVariables.sv_ilevelNumber);
        }

        //Achievement handling
        if (StaticVariables.sv_themeSelected == "Forest" && StaticVariables.sv_levelSelected == 10)
        {
            //Use levels for game completed achievement
            AchievementHandler.staticscript_AchHandler.LevelTwentyComplete();

            //Point pick achievement
            AchievementHandler.staticscript_AchHandler.TimeBaseComplete();
        }
        else if (StaticVariables.sv_themeSelected == "Forest" && StaticVariables.sv_levelSelected == 5)
        {
            //Half way there achievement
            AchievementHandler.staticscript_AchHandler.LevelTenComplete();
        }
        else if (StaticVariables.sv_themeSelected == "Forest" && StaticVariables.sv_levelSelected == 8)
        {
            //Off road Driver achievement
            AchievementHandler.staticscript_AchHandler.OffRoadDriver();
        }
        else if (StaticVariables.sv_themeSelected == "City" && StaticVariables.sv_levelSelected == 8)
        {
            //Brake Challenge achievement
            AchievementHandler.staticscript_AchHandler.BrakeChallengeComplete();
        }
        else if (StaticVariables.sv_themeSelected == "City" && StaticVariables.sv_levelSelected == 2)
        {
            //Burger Challenge achievement
            AchievementHandler.staticscript_AchHandler.BurgerChallengeComplete();
        }
        else if (StaticVariables.sv_themeSelected == "City" && StaticVariables.sv_levelSelected == 1)
        {
            //Parking Complete achievement
            AchievementHandler.staticscript_AchHandler.ParkingComplete();
        }

        //Sharing points to online score board
        int points = PlayerPrefs.GetInt(StaticVariables.sv_iprefMoneyEarned);
        // The submitted score is total saved cash, not this level's reward.
        ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.SubmitScore, string.Empty + points, null, eACHIEVEMENTS_STATE.None, eADS_STATE.None);

        // Ad after 0.55 s, rate check after 1 s, both after the win UI is up.
        Invoke("LC_ADS", 0.55f);

        //Call rate about now rate
        Invoke("CheckForRateAndShare", 1);
    }
    void LC_ADS()
    {
        //call Ad
        ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.ShowAds, string.Empty, null, eACHIEVEMENTS_STATE.None, eADS_STATE.LevelComplete);
    }

    /// <summary>
    /// After Level success pop up of rate and share
    /// </summary>
    void CheckForRateAndShare()
    {
        ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.RateAndShare, string.Empty, null, eACHIEVEMENTS_STATE.None, eADS_STATE.None);
    }
    /// <summary>
    /// END
    /// </summary>


    public void SetDefaultControl() {
        // Reset to None first, so ChangeControls always applies Steering, even when that is
        // already stored.
        StaticVariables.enum_ControlType = e_Control_Type.None;
        ChangeControls(e_Control_Type.Steering);
    }

    public void ChangeControls(e_Control_Type mControl) {
        string pressedButtonName = "Steering" ;

        if (mControl == e_Control_Type.Steering)
        {
            pressedButtonName = "Steering";
        }
        else if (mControl == e_Control_Type.Button)
        {
            pressedButtonName = "Button";
        }
        else if (mControl == e_Control_Type.Tilt)
        {
            pressedButtonName = "Tilt";
        }

        switch (pressedButtonName)
        {
            case "Button":
                StaticVariables.enum_ControlType = e_Control_Type.Button;
                mImg_btnController.color = mSelectColor;
                mImg_steerController.color = Color.white;

                // ChangeController indexes: 0 for buttons, 1 for tilt, 2 for steering wheel.
                mscript_RCC_mobileInput.ChangeController(0);

                break;
            case "Steering":
                StaticVariables.enum_ControlType = e_Control_Type.Steering;
                mImg_btnController.color = Color.white;
                mImg_steerController.color = mSelectColor;

                mscript_RCC_mobileInput.ChangeController(2);

                break;
            case "Tilt":
                StaticVariables.enum_ControlType = e_Control_Type.Tilt;

                mscript_RCC_mobileInput.ChangeController(1);

                break;
        }
    }

    public void GoodsCheckCall() {
        // Waits 2 s before counting, so cargo still bouncing at the bed edge can settle back in.
        StartCoroutine(GoodsCheckDelay(2));
 
    }
    public void LevelFailDelay() {
        StartCoroutine(LevelFailDelay(0.15f));
    }
    IEnumerator GoodsCheckDelay(float _delay)
    {
        yield return new WaitForSeconds(_delay);

        // Only a count of zero fails the level; losing some cargo is allowed.
        int _goodsLeft = GoodsDropHandler.staticscript_goodsHandler.CheckGoodCount();

        if (_goodsLeft <= 0)
        {
            // LevelFail's state guard stops repeated exits from failing twice.
            Invoke("LevelFail", 1);
        }
    }
    IEnumerator LevelFailDelay(float _delay)
    {
        yield return new WaitForSeconds(_delay);

        LevelFail();
    }

    public void SetStartPointTruck(Transform _startPoint) {
        mt_startPoint = _startPoint;
    }
    /// <summary>
    /// The time limit is copied into mf_timeSaved so star scoring keeps the full limit while
    /// mf_TimeLimit counts down.
    /// </summary>
    public void SetUpLevel(float _damageLimit, float _timerLimit, int _goodsValue) {
        mf_damageLimit = _damageLimit;
        mf_TimeLimit = _timerLimit;
        mi_goodsValue = _goodsValue;

        mf_timeSaved = mf_TimeLimit;
    }
    /// <summary>
    /// Trucks 1 to 3 get multipliers 3, 2, 1 with values 100, 200, 300; any other number leaves the
    /// settings unchanged.
    /// </summary>
    public void SetUpVehicleProperties(int _truck) {
        switch (_truck)
        {
            case 1:
                PlayerStatusManager.staticscript_playerStatus.DamageMultiplierValue(3, mf_damageLimit, 100);
                break;
            case 2:
                PlayerStatusManager.staticscript_playerStatus.DamageMultiplierValue(2, mf_damageLimit, 200);
                break;
            case 3:
                PlayerStatusManager.staticscript_playerStatus.DamageMultiplierValue(1, mf_damageLimit, 300);
                break;
        }
    }
    public void GoToStartPoint() {
        //instantiates Truck b defined userChoice 
        mg_truckInGame = TruckPrefabHolder.staticscript_TruckHolder.TruckToUse();

        //sets up the player transform target to the the arrow pointer
        if (StaticVariables.sv_themeSelected == "Forest")
        {
            ArrowPointerManager.staticscript_pointerManager.mg_truckInGame = mg_truckInGame;
        }

        //turning off truck control before and after positioning its spaw location
        TruckPropertiesManager.staticscript_TruckManager.TruckControlOff();
        // Needs SetStartPointTruck to have run first; otherwise mt_startPoint is null here.
        mg_truckInGame.transform.position = mt_startPoint.position;
        mg_truckInGame.transform.rotation = mt_startPoint.rotation;

        ArrowPingPong.mt_player = mg_truckInGame.transform;
    }
    /// <summary>
    /// Switches to GamePlay only after the delay, so the timer and Pause wait until the truck is
    /// handed to the player.
    /// </summary>
    public IEnumerator DelayInGameStart(float _delay) {
        yield return new WaitForSeconds(_delay);

        StaticVariables.enum_GameState = e_GameState.GamePlay;

        if (StaticVariables.sv_ilevelNumber == 1) {
            // Level 1 turns the camera to face the other way at start.
            mg_cameraRCC.transform.rotation = Quaternion.Euler(0, 180, 0);
        }

        //truck conotrol on
        TruckPropertiesManager.staticscript_TruckManager.TruckControlOn();

        if (StaticVariables.enum_LevelType == e_LevelType.TimerBased ||
            StaticVariables.sv_bTimerOn) {
            mtext_time.transform.parent.gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// Called by name as iTween's OnUpdate target; the name and int parameter must stay in step
    /// with that hash.
    /// </summary>
    public void CashTween(int value)
    {
        mtext_cash.text = value.ToString();
    }
}
