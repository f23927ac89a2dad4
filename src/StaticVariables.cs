/// <summary>
/// game states of a level
/// </summary>
public enum e_GameState { None, GamePlay, Pause, Life, LevelFail, LevelWin }

/// <summary>
/// level types, set by each level's LevelData
/// </summary>
public enum e_LevelType { All, TimerBased, Hunger, FuelBased, FillFuel, Parking }

/// <summary>
/// truck control types
/// </summary>
public enum e_Control_Type { None, Steering, Button, Tilt }

/// <summary>
/// Values shared by all scripts and kept across scenes: the player's selection, the state of the
/// level and the saved prefs keys.
/// </summary>
public static class StaticVariables {
    /// <summary>
    /// player's selection from the menu
    /// </summary>
    public static string sv_themeSelected = "Forest";
    public static int sv_levelSelected = 1;
    public static int sv_iTruckSelected = 1;
    /// <summary>
    /// level number across themes, indexes the stars string
    /// </summary>
    public static int sv_ilevelNumber = 1;
    public static int sv_ifbCurrentLevel = 1;

    /// <summary>
    /// scene and menu page the loading page goes on to
    /// </summary>
    public static string sv_loadSelectedScene;
    public static string sv_goToUI;

    /// <summary>
    /// counts used to space the ads
    /// </summary>
    public static int _iLevelFailedCount;
    public static int _iLevelSelectionCount;
    public static int _iTruckSelectionCount;

    /// <summary>
    /// state of the level in play
    /// </summary>
    public static e_GameState enum_GameState;
    public static e_LevelType enum_LevelType;
    public static e_Control_Type enum_ControlType;
    public static bool sv_bTimerOn;

    /// <summary>
    /// saved prefs keys
    /// </summary>
    public static string sv_prefStars = "Stars";
    public static string sv_iprefMoneyEarned = "MoneyEarned";
    public static string sv_iprefLevels = "Levels";
}
