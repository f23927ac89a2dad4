using UnityEngine;

/// <summary>
/// Activates the selected level object, which starts its LevelData setup.
/// </summary>
public class LevelManager : MonoBehaviour { 
    /// <summary>
    /// all level GameObject are in this array are
    /// activated base on player stats
    /// </summary>
    public GameObject[] LevelObjects;

    public int _dummyLevelSelect;

    void Awake() {
        //activates only the game level player has selected yet
        LevelObjects[StaticVariables.sv_levelSelected - 1].SetActive(true);
    }
}
