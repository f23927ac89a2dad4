using UnityEngine;

/// <summary>
/// Keeps the arrow pointer on the truck in game.
/// </summary>
public class ArrowPointerManager : MonoBehaviour {

    public static ArrowPointerManager staticscript_pointerManager;

    /// <summary>
    /// truck the pointer stays with, set by GameManager
    /// </summary>
    public GameObject mg_truckInGame;

    void OnEnable() {
        if (staticscript_pointerManager == null) {
            staticscript_pointerManager = this;
        }
    }
    void OnDisable() {
        if (staticscript_pointerManager != null) {
            staticscript_pointerManager = null;
        }
    }

    void Update() {
        if (mg_truckInGame != null) {
            transform.position = mg_truckInGame.transform.position;
        }
    }
}
