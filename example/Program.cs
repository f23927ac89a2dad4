// The start: it does the engine's part. It builds the gameplay scene as the editor holds it, runs the
// frame loop and feeds the level typed commands, one a line, printing a status line after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The gameplay scene, built from key=value arguments the way the editor's scene holds it.
/// </summary>
public class GameplayScene {
    public GameManager gameManager;
    public InGameUIHandler ui;
    public LevelManager levelManager;
    public TruckPrefabHolder truckHolder;
    public PlayerStatusManager playerStatus;
    public RCC_MobileButtons mobileButtons;
    public GameObject camera, pointer, pingPong;
    /// <summary>
    /// Checkpoint GameObjects in number order, so checkpoint n sits at index n - 1, as the
    /// checkpoint command expects.
    /// </summary>
    public readonly List<GameObject> checkpoints = new List<GameObject>();
    /// <summary>
    /// One bed, box list and missile list for each of the three trucks, indexed by truck number
    /// minus one.
    /// </summary>
    public readonly GoodsDropHandler[] beds = new GoodsDropHandler[3];
    public readonly List<Collider>[] boxes = new List<Collider>[3], missiles = new List<Collider>[3];

    /// <summary>
    /// Defaults for every key the constructor reads; arguments override them. Values stay strings
    /// and are parsed only when read, so a bad value throws at its first use.
    /// </summary>
    readonly Dictionary<string, string> settings = new Dictionary<string, string> {
        ["theme"] = "Forest", ["level"] = "1", ["truck"] = "1", ["type"] = "TimerBased", ["timer"] = "90",
        ["timeOn"] = "false", ["missile"] = "false", ["food"] = "30", ["fuelCapacity"] = "20", ["fuel"] = "20",
        ["mileage"] = "10", ["damage"] = "100", ["checkpoints"] = "3",
    };

    /// <summary>
    /// Truck and Bed reread the selected truck on each use; truck=1 gives index 0, and a number
    /// outside 1 to 3 throws IndexOutOfRangeException.
    /// </summary>
    public GameObject Truck => truckHolder.mg_trucks[StaticVariables.sv_iTruckSelected - 1];
    public GoodsDropHandler Bed => beds[StaticVariables.sv_iTruckSelected - 1];
    /// <summary>the boxes or missiles of the set that is switched on</summary>
    public List<Collider> Cargo => (bool.Parse(settings["missile"]) ? missiles : boxes)[StaticVariables.sv_iTruckSelected - 1];

    /// <summary>
    /// Parsed with the invariant culture, so "2.5" reads the same on any machine; callers that cast
    /// to int truncate, so level=2.9 becomes 2.
    /// </summary>
    float Number(string _key) => float.Parse(settings[_key], CultureInfo.InvariantCulture);

    public GameplayScene(params string[] _args) {
        // Only arguments with exactly one '=' are taken: "timer=60" is kept, while "timer" and
        // "a=b=c" are skipped. A repeated key keeps its last value, and a key nothing reads is
        // stored but has no effect.
        foreach (string[] _pair in _args.Select(a => a.Split('=')).Where(p => p.Length == 2)) settings[_pair[0]] = _pair[1];
        // Loading first tears down whatever scene was there, so the objects built below start a
        // fresh scene; their scripts get no Awake or OnEnable until Frames.Begin.
        SceneManager.LoadScene("Gameplay");

        //the player's selection, as the menu leaves it
        StaticVariables.sv_themeSelected = settings["theme"];
        // One level number fills all three level statics.
        StaticVariables.sv_levelSelected = StaticVariables.sv_ilevelNumber = StaticVariables.sv_ifbCurrentLevel = (int)Number("level");
        StaticVariables.sv_iTruckSelected = (int)Number("truck");
        // The stars string is seeded with 20 zeros only when none is saved, so stars already
        // stored are kept.
        if (PlayerPrefs.GetString(StaticVariables.sv_prefStars) == "") {
            PlayerPrefs.SetString(StaticVariables.sv_prefStars, new string('0', 20));
        }

        ui = Add<InGameUIHandler>("InGameUI", null);
        ui.InGameControls = Obj("Controls", ui.gameObject);
        ui.PausePage = Obj("Pause", ui.gameObject, false);
        ui.levelFail_UI = Obj("LevelFail", ui.gameObject, false);
        ui.levelWin_UI = Obj("LevelWin", ui.gameObject, false);
        ui.mImg_StarOne = Add<Image>("StarOne", ui.levelWin_UI);
        ui.mImg_StarTwo = Add<Image>("StarTwo", ui.levelWin_UI);
        ui.mImg_StarThree = Add<Image>("StarThree", ui.levelWin_UI);
        ui.mImg_StarOneGold = Add<Image>("StarOneGold", ui.levelWin_UI);
        ui.mImg_StarTwoGold = Add<Image>("StarTwoGold", ui.levelWin_UI);
        ui.mImg_StarThreeGold = Add<Image>("StarThreeGold", ui.levelWin_UI);
        // The gold stars start with zero x and y scale, so they have no size until something
        // scales them up.
        foreach (Image _gold in new[] { ui.mImg_StarOneGold, ui.mImg_StarTwoGold, ui.mImg_StarThreeGold }) {
            _gold.transform.localScale = new Vector3(0, 0, 1);
        }

        gameManager = Add<GameManager>("GameManager", null);
        // The timer text lives under an inactive panel, so it is not listed in Status until that
        // panel is switched on.
        gameManager.mtext_time = Add<Text>("Time", Obj("TimerPanel", ui.gameObject, false));
        gameManager.mtext_cash = Add<Text>("Cash", ui.levelWin_UI);
        gameManager.mg_LifeObj = Obj("Life", ui.gameObject, false);
        gameManager.mImg_btnController = Add<Image>("ButtonControl", ui.InGameControls);
        gameManager.mImg_steerController = Add<Image>("SteerControl", ui.InGameControls);
        gameManager.mSelectColor = new Color(1, 0.8f, 0);
        // Kept in a field as well, so Status can report which controller was last shown.
        gameManager.mscript_RCC_mobileInput = mobileButtons = Add<RCC_MobileButtons>("MobileInput", ui.InGameControls);

        // Ten inactive levels all share the same settings; their start points are spaced 10 apart
        // along x, so Level3 (i = 2) starts at (20, 0, 5).
        levelManager = Add<LevelManager>("Levels", null);
        levelManager.LevelObjects = new GameObject[10];
        for (int i = 0; i < 10; i++) {
            LevelData _level = Add<LevelData>("Level" + (i + 1), levelManager.gameObject, false);
            levelManager.LevelObjects[i] = _level.gameObject;
            _level.enum_levelTypeChoice = Enum.Parse<e_LevelType>(settings["type"]);
            _level.mf_setTimer = Number("timer");
            _level._isTimeOn = bool.Parse(settings["timeOn"]);
            _level._isMissile = bool.Parse(settings["missile"]);
            _level.mf_damageLimit = Number("damage");
            // The goods value is fixed at 100; no argument changes it.
            _level.mi_setGoodsValue = 100;
            _level.mi_foodValue = (int)Number("food");
            _level.mf_fuelCapacity = Number("fuelCapacity");
            _level.mf_fuelReamaining = Number("fuel");
            _level.mf_mileage = Number("mileage");
            _level.mt_startPoint = Obj("StartPoint", _level.gameObject).transform;
            _level.mt_startPoint.position = new Vector3(10 * i, 0, 5);
        }

        // Three inactive trucks tagged Player, the tag CheckPointDetector requires of the collider
        // that enters it. Each carries the BoxCollider that the checkpoint command sends.
        truckHolder = Add<TruckPrefabHolder>("Trucks", null);
        truckHolder.mg_trucks = new GameObject[3];
        for (int i = 0; i < 3; i++) {
            GameObject _truck = truckHolder.mg_trucks[i] = Obj("Truck" + (i + 1), truckHolder.gameObject, false, "Player");
            _truck.AddComponent<BoxCollider>();
            _truck.AddComponent<RCC_CarControllerV3>();
            _truck.AddComponent<TruckPropertiesManager>();
            GoodsTypeLevel _goods = _truck.AddComponent<GoodsTypeLevel>();
            _goods.mg_goodsParent = Obj("Boxes", _truck, false);
            _goods.mg_missileParent = Obj("Missiles", _truck, false);
            // Boxes and missiles are active themselves but sit under inactive parents, so they
            // stay out of the hierarchy until a parent is switched on.
            boxes[i] = Enumerable.Range(1, 3).Select(n => (Collider)Add<BoxCollider>("Box" + n, _goods.mg_goodsParent, true, "Cargo")).ToList();
            missiles[i] = Enumerable.Range(1, 2).Select(n => (Collider)Add<BoxCollider>("Missile" + n, _goods.mg_missileParent, true, "Missile")).ToList();
            // The bed's Goods child gathers the carried cargo; its child count is the goods figure
            // in Status.
            beds[i] = Add<GoodsDropHandler>("Bed", _truck);
            beds[i].mt_goodParent = Obj("Goods", beds[i].gameObject).transform;
        }

        //the scene's own tank, used by FuelBased levels
        playerStatus = Add<PlayerStatusManager>("PlayerStatus", null);
        playerStatus.mf_fuelCapacity = Number("fuelCapacity");
        playerStatus.mf_fuel = Number("fuel");
        playerStatus.mf_mileage = Number("mileage");
        Add<AchievementHandler>("Achievements", null);
        Add<GearChangeMode>("GearChange", ui.InGameControls);
        pointer = Add<ArrowPointerManager>("ArrowPointer", null).gameObject;
        pingPong = Add<ArrowPingPong>("ArrowPingPong", null).gameObject;
        camera = Obj("Camera", null, true, "RCCcam");
        // Checkpoints are numbered from 1 and the last one is the finish; with checkpoints=0 none
        // are built, and the checkpoint command then throws.
        for (int i = 1; i <= (int)Number("checkpoints"); i++) {
            CheckPointDetector _checkpoint = Add<CheckPointDetector>("CheckPoint" + i, null);
            _checkpoint.mi_checkpointNumber = i;
            _checkpoint.mb_isFinish = i == (int)Number("checkpoints");
            checkpoints.Add(_checkpoint.gameObject);
        }

        // Begin sends Awake and OnEnable to the active scripts; Run(0.5f) then advances 25 frames
        // of 0.02 s.
        Frames.Begin();
        //the truck is placed at 0.2 s; then its cargo settles into the bed
        Frames.Run(0.5f);
        // Each collider of the switched-on set is handed to the bed's OnTriggerEnter, as a trigger
        // contact would report it.
        foreach (Collider _cargo in Cargo) Bed.gameObject.SendMessage("OnTriggerEnter", _cargo);
    }

    /// <summary>
    /// The tag is set and the parent attached before SetActive, so the activation check already
    /// sees the parent's state; a null parent leaves the object at the root.
    /// </summary>
    static GameObject Obj(string _name, GameObject _parent, bool _active = true, string _tag = "Untagged") {
        GameObject _obj = new GameObject(_name) { tag = _tag };
        _obj.transform.parent = _parent?.transform;
        _obj.SetActive(_active);
        return _obj;
    }

    static T Add<T>(string _name, GameObject _parent, bool _active = true, string _tag = "Untagged") where T : Component, new() =>
        Obj(_name, _parent, _active, _tag).AddComponent<T>();

    /// <summary>
    /// The first word picks the command and the second is its argument; further words are ignored.
    /// A double space, as in "wait  1", leaves an empty argument, and parsing it throws.
    /// </summary>
    public void Command(string _line) {
        string[] _words = _line.Trim().Split(' ');
        string _arg = _words.Length > 1 ? _words[1] : "";
        switch (_words[0]) {
            case "wait":
                // The seconds are rounded to whole frames: wait 1 runs 50 frames of 0.02 s.
                Frames.Run(float.Parse(_arg, CultureInfo.InvariantCulture));
                break;
            case "click":
                ui.InGameInput(_arg);
                break;
            case "popup":
                gameManager.OnBtnClick(_arg);
                break;
            case "drive":
                Vector3 _p = Truck.transform.position;
                // Moves the truck only along z, then runs one frame so Update sees the distance:
                // drive 5 on a FuelBased level in play with mileage 10 burns 0.5 fuel.
                Truck.transform.position = new Vector3(_p.x, _p.y, _p.z + float.Parse(_arg, CultureInfo.InvariantCulture));
                Frames.Run(Frames.step);
                break;
            case "drop":
                // Drops the first switched-on cargo that is still in the bed's Goods; with none
                // left, nothing happens.
                Collider _carried = Cargo.FirstOrDefault(c => c.transform.parent == Bed.mt_goodParent);
                if (_carried != null) Bed.gameObject.SendMessage("OnTriggerExit", _carried);
                break;
            case "checkpoint":
                // Numbers are 1-based and passed on to the checkpoint, which ignores them unless
                // it is that checkpoint's turn.
                checkpoints[int.Parse(_arg) - 1].SendMessage("OnTriggerEnter", Truck.GetComponent<BoxCollider>());
                break;
            case "send":
                // Calls the named method, with no argument, on every script of the GameManager
                // object.
                gameManager.gameObject.SendMessage(_arg);
                break;
            default:
                Console.WriteLine("unknown command: " + _line);
                break;
        }
    }

    public string Status() {
        // Panels are listed in this fixed order and only while active in the hierarchy, so a panel
        // under an inactive parent is left out.
        var _panels = new[] { ("controls", ui.InGameControls), ("pause", ui.PausePage), ("life", gameManager.mg_LifeObj),
            ("fail", ui.levelFail_UI), ("win", ui.levelWin_UI) }.Where(p => p.Item2.activeInHierarchy).Select(p => p.Item1);
        return $"status: state={StaticVariables.enum_GameState} time={gameManager.mtext_time.text} " +
            $"cash={gameManager.mtext_cash.text} panels={string.Join(",", _panels)} goods={Bed.mt_goodParent.childCount} " +
            $"hunger={Round(playerStatus.mf_hunger)} fuel={Round(playerStatus.mf_fuel)} control={StaticVariables.enum_ControlType} " +
            $"controller={mobileButtons.shownController} stars={PlayerPrefs.GetString(StaticVariables.sv_prefStars)} " +
            $"money={PlayerPrefs.GetInt(StaticVariables.sv_iprefMoneyEarned)} levels={PlayerPrefs.GetInt(StaticVariables.sv_iprefLevels)} " +
            $"scene={SceneManager.loadedScene}";
    }

    /// <summary>
    /// Up to two decimals with no trailing zeros: 12.345 gives "12.35", 20 gives "20".
    /// </summary>
    static string Round(float _value) => _value.ToString("0.##", CultureInfo.InvariantCulture);
}

public static class Program {
    public static void Main(string[] _args) {
        // The status is printed once after the scene is built, then after every non-blank line,
        // until input ends.
        GameplayScene _scene = new GameplayScene(_args);
        Console.WriteLine(_scene.Status());
        for (string _line; (_line = Console.ReadLine()) != null;) {
            if (_line.Trim() == "") continue;
            _scene.Command(_line);
            Console.WriteLine(_scene.Status());
        }
    }
}
