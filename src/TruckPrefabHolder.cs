using UnityEngine;

/// <summary>
/// Holds the scene's trucks and turns on the one the player selected.
/// </summary>
public class TruckPrefabHolder : MonoBehaviour {

    public static TruckPrefabHolder staticscript_TruckHolder;

    /// <summary>
    /// trucks in the scene, truck number 1 first
    /// </summary>
    public GameObject[] mg_trucks;

    void OnEnable() {
        if (staticscript_TruckHolder == null) {
            staticscript_TruckHolder = this;
        }
    }
    void OnDisable() {
        if (staticscript_TruckHolder != null) {
            staticscript_TruckHolder = null;
        }
    }

    /// <summary>
    /// turns on the selected truck
    /// </summary>
    /// <returns>the truck</returns>
    public GameObject TruckToUse() {
        GameObject _truck = mg_trucks[StaticVariables.sv_iTruckSelected - 1];
        _truck.SetActive(true);
        return _truck;
    }

    /// <summary>
    /// goods or missiles on the selected truck
    /// </summary>
    /// <param name="_isMissile"></param>
    public void TruckGoods(bool _isMissile) {
        mg_trucks[StaticVariables.sv_iTruckSelected - 1].GetComponent<GoodsTypeLevel>().GoodsAssign(_isMissile);
    }
}
