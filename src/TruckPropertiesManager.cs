using UnityEngine;

/// <summary>
/// On each truck; the static reference points at the truck that is on.
/// </summary>
public class TruckPropertiesManager : MonoBehaviour {

    public static TruckPropertiesManager staticscript_TruckManager;

    void OnEnable() {
        if (staticscript_TruckManager == null) {
            staticscript_TruckManager = this;
        }
    }
    void OnDisable() {
        if (staticscript_TruckManager != null) {
            staticscript_TruckManager = null;
        }
    }

    /// <summary>
    /// player can no longer drive the truck
    /// </summary>
    public void TruckControlOff() {
        GetComponent<RCC_CarControllerV3>().canControl = false;
    }

    /// <summary>
    /// player drives the truck
    /// </summary>
    public void TruckControlOn() {
        GetComponent<RCC_CarControllerV3>().canControl = true;
    }
}
