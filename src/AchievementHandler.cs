/*
 * Turns each achievement method into one call on the external interface's shared instance, passing
 * the UnlockAchievement button state, an empty text, no callback, the achievement and no ad. The
 * static reference holds the first handler to be enabled and is cleared whenever any handler is
 * disabled, so callers reach it through that field only while it is set.
 */
using UnityEngine;

/// <summary>
/// Unlocks achievements through the external interface.
/// </summary>
public class AchievementHandler : MonoBehaviour {

    public static AchievementHandler staticscript_AchHandler;

    void OnEnable() {
        if (staticscript_AchHandler == null) {
            staticscript_AchHandler = this;
        }
    }
    void OnDisable() {
        if (staticscript_AchHandler != null) {
            staticscript_AchHandler = null;
        }
    }

    public void LevelTwentyComplete() {
        Unlock(eACHIEVEMENTS_STATE.LevelTwentyComplete);
    }
    public void TimeBaseComplete() {
        Unlock(eACHIEVEMENTS_STATE.TimeBaseComplete);
    }
    public void LevelTenComplete() {
        Unlock(eACHIEVEMENTS_STATE.LevelTenComplete);
    }
    public void OffRoadDriver() {
        Unlock(eACHIEVEMENTS_STATE.OffRoadDriver);
    }
    public void BrakeChallengeComplete() {
        Unlock(eACHIEVEMENTS_STATE.BrakeChallengeComplete);
    }
    public void BurgerChallengeComplete() {
        Unlock(eACHIEVEMENTS_STATE.BurgerChallengeComplete);
    }
    public void ParkingComplete() {
        Unlock(eACHIEVEMENTS_STATE.ParkingComplete);
    }

    void Unlock(eACHIEVEMENTS_STATE _achievement) {
        ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.UnlockAchievement, string.Empty, null, _achievement, eADS_STATE.None);
    }
}
