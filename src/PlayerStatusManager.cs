using UnityEngine;

/// <summary>
/// Hunger and fuel of the player during a level; either running out opens the continue popup.
/// </summary>
public class PlayerStatusManager : MonoBehaviour {

    public static PlayerStatusManager staticscript_playerStatus;

    /// <summary>
    /// food bought, hunger is filled to it
    /// </summary>
    int mi_foodValue;
    /// <summary>
    /// hunger left
    /// </summary>
    public float mf_hunger;

    /// <summary>
    /// fuel tank, fuel left and mileage, set in the scene or by FillFuel levels
    /// </summary>
    public float mf_fuelCapacity;
    public float mf_fuel;
    public float mf_mileage;

    /// <summary>
    /// damage settings of the truck
    /// </summary>
    public int mi_damageMultiplier;
    public float mf_damageLimit;
    public int mi_damageValue;

    /// <summary>
    /// truck position last frame
    /// </summary>
    Vector3 mv_lastPosition;

    void OnEnable() {
        if (staticscript_playerStatus == null) {
            staticscript_playerStatus = this;
        }
    }
    void OnDisable() {
        if (staticscript_playerStatus != null) {
            staticscript_playerStatus = null;
        }
    }

    void Update() {
        if (TruckPropertiesManager.staticscript_TruckManager == null) {
            return;
        }
        //distance driven since last frame
        Vector3 _position = TruckPropertiesManager.staticscript_TruckManager.transform.position;
        float _distance = Vector3.Distance(_position, mv_lastPosition);
        mv_lastPosition = _position;

        if (StaticVariables.enum_GameState != e_GameState.GamePlay) {
            return;
        }
        if (StaticVariables.enum_LevelType == e_LevelType.Hunger) {
            mf_hunger -= Time.deltaTime;
            if (mf_hunger <= 0) {
                mf_hunger = 0;
                GameManager.staticscript_GameManager.Call_AddLife();
            }
        } else if (StaticVariables.enum_LevelType == e_LevelType.FuelBased ||
                    StaticVariables.enum_LevelType == e_LevelType.FillFuel) {
            mf_fuel -= _distance / mf_mileage;
            if (mf_fuel <= 0) {
                mf_fuel = 0;
                GameManager.staticscript_GameManager.Call_AddLife();
            }
        }
    }

    public void FoodBought(int _foodValue) {
        mi_foodValue = _foodValue;
        mf_hunger = _foodValue;
    }
    public void Set_HungerAfterVideoSuccess() {
        mf_hunger = mi_foodValue;
    }

    public void FillFuelLevelSetup(float _fuelCapacity, float _fuelRemaining) {
        mf_fuelCapacity = _fuelCapacity;
        mf_fuel = _fuelRemaining;
    }
    public void SetMileage(float _mileage) {
        mf_mileage = _mileage;
    }
    public void Set_FuelAfterVideoSuccess() {
        mf_fuel = mf_fuelCapacity;
    }

    public void DamageMultiplierValue(int _multiplier, float _damageLimit, int _value) {
        mi_damageMultiplier = _multiplier;
        mf_damageLimit = _damageLimit;
        mi_damageValue = _value;
    }
}
