using UnityEngine;

/// <summary>
/// Per-level settings on each level object; they are pushed into the shared managers when it is
/// activated.
/// </summary>
public class LevelData : MonoBehaviour {
    /// <summary>
    /// levels type enum
    /// </summary>
    public e_LevelType enum_levelTypeChoice;

    /// <summary>
    /// if time limit int
    /// </summary>
    public float mf_setTimer;
    /// <summary>
    /// physics damage of vehicle limit of a specfic level
    /// </summary>
    public float mf_damageLimit;
    /// <summary>
    /// saving goods value incrementally incase parent truck crash
    /// </summary>
    public int mi_setGoodsValue;
    /// <summary>
    /// checking level is of missile transport or not
    /// </summary>
    public bool _isMissile;
    /// <summary>
    /// is time option levels
    /// </summary>
    public bool _isTimeOn;

    /// <summary>
    /// spawn location of the vehicle truck
    /// </summary>
    public Transform mt_startPoint;

    /// <summary>
    /// value of food to use them in meter UI
    /// </summary>
    public int mi_foodValue;

    /// <summary>
    /// fuel capacity of vehicle
    /// </summary>
    public float mf_fuelCapacity;
    /// <summary>
    /// upto how much fuel exist in startup
    /// </summary>
    public float mf_fuelReamaining;
    /// <summary>
    /// mileage of the vehicle
    /// </summary>
    public float mf_mileage;

    /// <summary>
    /// Awake publishes the level type before any Start, so Update and the status scripts read the
    /// right type.
    /// </summary>
    void Awake() {
        //making some values available thorughout the scripts
        StaticVariables.enum_LevelType = enum_levelTypeChoice;
        StaticVariables.sv_bTimerOn = _isTimeOn;
    }

    void OnEnable() {
        // 0.1 s delay so other singletons' OnEnable have set their static references first.
        Invoke("InitializeGameLevel", 0.1f);
    }

    /// <summary>
    /// giving level properties to scripts for opration based on this values
    /// </summary>
    public void InitializeGameLevel() {
        GameManager.staticscript_GameManager.SetUpLevel(mf_damageLimit, mf_setTimer, mi_setGoodsValue);
        GameManager.staticscript_GameManager.SetStartPointTruck(mt_startPoint);

        //setting missle or goods on parent truck caolled in the truck holder
        TruckPrefabHolder.staticscript_TruckHolder.TruckGoods(_isMissile);

        //setting food values for meter related level
        if (StaticVariables.enum_LevelType == e_LevelType.Hunger) {
            // Only Hunger and FillFuel levels read the food and fuel fields; other types ignore
            // them.
            PlayerStatusManager.staticscript_playerStatus.FoodBought(mi_foodValue);
        } else if (StaticVariables.enum_LevelType == e_LevelType.FillFuel) {
            PlayerStatusManager.staticscript_playerStatus.FillFuelLevelSetup(mf_fuelCapacity, mf_fuelReamaining);
            PlayerStatusManager.staticscript_playerStatus.SetMileage(mf_mileage);
        }
    }
}
