// Stand-in for the ads, achievements, score board and share bridge: it logs each call and keeps it
// for reading. It shows no ad, unlocks nothing and shares nothing itself.
using System;
using System.Collections.Generic;

public enum eBUTTON_CALL_STATE { ShowAds, SubmitScore, UnlockAchievement, RateAndShare, MoreGames, FBShare, FBLike }
public enum eACHIEVEMENTS_STATE { None, LevelTwentyComplete, TimeBaseComplete, LevelTenComplete, OffRoadDriver, BrakeChallengeComplete, BurgerChallengeComplete, ParkingComplete }
public enum eADS_STATE { None, GamePlay, LevelFailed, LevelComplete }

public class ExternalInterfaceHandler {
    public static readonly ExternalInterfaceHandler Instance = new ExternalInterfaceHandler();

    /// <summary>Every call as "button,text,achievement,ad".</summary>
    public readonly List<string> calls = new List<string>();

    public void OnExternalCallFromGame(eBUTTON_CALL_STATE _button, string _text, Action _callback, eACHIEVEMENTS_STATE _achievement, eADS_STATE _ad) {
        string _call = string.Join(",", _button, _text, _achievement, _ad);
        calls.Add(_call);
        Console.WriteLine("external call: " + _call);
    }
}
