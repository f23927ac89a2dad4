using UnityEngine;

/// <summary>
/// A checkpoint trigger: the truck passes the checkpoints in order, and the last one is the finish.
/// </summary>
public class CheckPointDetector : MonoBehaviour {

    /// <summary>
    /// number of the checkpoint whose turn it is, reset to 1 by GameManager
    /// </summary>
    public static int chckpntNumber;

    /// <summary>
    /// this checkpoint's number
    /// </summary>
    public int mi_checkpointNumber;
    /// <summary>
    /// is the finish
    /// </summary>
    public bool mb_isFinish;

    void OnTriggerEnter(Collider _enterTrig) {
        if (_enterTrig.tag != "Player" ||
            StaticVariables.enum_GameState != e_GameState.GamePlay ||
            mi_checkpointNumber != chckpntNumber) {
            return;
        }

        chckpntNumber += 1;

        if (mb_isFinish) {
            //no goods left fails the level
            GoodsDropHandler.staticscript_goodsHandler.FinalTest();

            if (StaticVariables.enum_GameState != e_GameState.LevelFail) {
                GameManager.staticscript_GameManager.LevelWin();
            }
        }
    }
}
