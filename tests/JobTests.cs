/*
 * Builds a GameplayScene from space-separated key=value settings, runs text commands through its
 * frame loop, then asserts on its Status() line, static fields, PlayerPrefs and the
 * ExternalInterfaceHandler call log. PlayerPrefs, the call log and several static fields outlive
 * one scene, so the constructor resets the first two and tests that count static totals read a
 * baseline first. Parallel runs are turned off because every test touches this shared state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of shared/JOBS.md, then the rules the jobs rest on, each through the example's
/// scene, frame loop and commands.
/// </summary>
public class JobTests {
    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test; static
    /// counters such as _iLevelSelectionCount are not reset here.
    /// </summary>
    public JobTests() {
        PlayerPrefs.DeleteAll();
        ExternalInterfaceHandler.Instance.calls.Clear();
    }

    /// <summary>
    /// An empty _args still yields one empty element after Split, so the scene always gets at least
    /// one setting. Commands run in the given order before the scene is returned.
    /// </summary>
    static GameplayScene Play(string _args, params string[] _commands) {
        GameplayScene _scene = new GameplayScene(_args.Split(' '));
        foreach (string _command in _commands) _scene.Command(_command);
        return _scene;
    }

    /// <summary>
    /// Each logged call has comma-separated fields; joining with spaces lets tests use Contains or
    /// EndsWith on whole sequences.
    /// </summary>
    static string Calls => string.Join(" ", ExternalInterfaceHandler.Instance.calls);

    static bool CanControl(GameplayScene _scene) => _scene.Truck.GetComponent<RCC_CarControllerV3>().canControl;

    [Fact]
    public void LevelStartPlacesTheSelectedTruckThenStartsPlay() {
        // Compared after Play because the counter is static and keeps its value from earlier
        // tests.
        int _starts = StaticVariables._iLevelSelectionCount;
        GameplayScene _scene = Play("truck=2 missile=true damage=50");
        // truck=2 picks mg_trucks[1], so the truck setting counts from one.
        GameObject _truck = _scene.truckHolder.mg_trucks[1];
        Assert.True(_truck.activeSelf && !_scene.truckHolder.mg_trucks[0].activeSelf && !_scene.truckHolder.mg_trucks[2].activeSelf);
        Assert.True(_scene.levelManager.LevelObjects[0].activeSelf && !_scene.levelManager.LevelObjects[1].activeSelf);
        GoodsTypeLevel _goods = _truck.GetComponent<GoodsTypeLevel>();
        Assert.True(_goods.mg_missileParent.activeSelf && !_goods.mg_goodsParent.activeSelf);
        Assert.Equal(5f, _truck.transform.position.z);
        // With damage=50 the expected multiplier is 2 and the damage value 200.
        Assert.Equal((2, 50f, 200), (_scene.playerStatus.mi_damageMultiplier, _scene.playerStatus.mf_damageLimit, _scene.playerStatus.mi_damageValue));
        Assert.Same(_truck, ArrowPointerManager.staticscript_pointerManager.mg_truckInGame);
        Assert.Same(_truck.transform, ArrowPingPong.mt_player);
        Assert.Contains("ShowAds,,None,GamePlay", Calls);
        Assert.Equal(_starts + 1, StaticVariables._iLevelSelectionCount);
        // Before the first second passes the state is still None and the truck cannot be driven.
        Assert.Contains("state=None ", _scene.Status());
        Assert.False(CanControl(_scene));

        _scene.Command("wait 1");
        Assert.Contains("state=GamePlay ", _scene.Status());
        Assert.True(CanControl(_scene));
        Assert.True(_scene.gameManager.mtext_time.transform.parent.gameObject.activeSelf);
        Assert.Equal(180f, _scene.camera.transform.rotation.eulerAngles.y);
    }

    [Fact]
    public void TimerShowsWholeSecondsAndOpensThePopupAtZero() {
        // After 0.8 s of a 120 s timer the display reads 1:59, not 2:00, so fractions of a second
        // are dropped.
        GameplayScene _scene = Play("timer=120", "wait 0.8");
        Assert.Contains("time=1:59 ", _scene.Status());
        // Waiting the full 120 s more runs the timer out, which opens the life popup and does not
        // fail at once.
        _scene.Command("wait 120");
        Assert.Contains("state=Life ", _scene.Status());
        Assert.Contains("panels=life ", _scene.Status());
    }

    [Theory]
    [InlineData("timer=5")]
    [InlineData("type=All timer=5")]
    public void ContinueGivesFifteenSecondsAndCloseFails(string _args) {
        // Timer 5 runs out within the 7 s wait; after Continue and 0.5 s the new 15 s reads 0:14.
        // The cash field is empty during play.
        GameplayScene _scene = Play(_args, "wait 7", "popup Continue", "wait 0.5");
        Assert.Contains("state=GamePlay time=0:14 cash= panels=controls ", _scene.Status());
        // The second run-out reopens the popup, and Close there fails the level.
        _scene.Command("wait 15");
        _scene.Command("popup Close");
        Assert.Contains("state=LevelFail ", _scene.Status());
        Assert.Contains("panels=fail ", _scene.Status());
    }

    [Fact]
    public void HungerRunsOutWithTimeAndContinueRefillsIt() {
        // With food=3 hunger runs out about 3 s into play; Continue sets it back to the full 3.
        GameplayScene _scene = Play("type=Hunger food=3", "wait 1");
        Assert.Contains("state=GamePlay ", _scene.Status());
        _scene.Command("wait 3");
        Assert.Contains("state=Life ", _scene.Status());
        _scene.Command("popup Continue");
        Assert.Contains("state=GamePlay ", _scene.Status());
        Assert.Contains("hunger=3 ", _scene.Status());
    }

    [Fact]
    public void FuelRunsOutWithDistanceAndContinueFillsTheTank() {
        // Mileage 5 means driving 5 uses 1 fuel: 2 becomes 1, and the next 5 empties the tank and
        // opens the popup.
        GameplayScene _scene = Play("type=FillFuel fuelCapacity=10 fuel=2 mileage=5", "wait 1", "drive 5");
        Assert.Contains("state=GamePlay ", _scene.Status());
        Assert.Contains("fuel=1 ", _scene.Status());
        _scene.Command("drive 5");
        Assert.Contains("state=Life ", _scene.Status());
        _scene.Command("popup Continue");
        Assert.Contains("fuel=10 ", _scene.Status());
    }

    [Fact]
    public void CargoInTheBedIsCountedAndLosingSomeIsAllowed() {
        // The default truck carries 3 goods; cargo in the bed has friction 0.35 static and 0.3
        // dynamic.
        GameplayScene _scene = Play("", "wait 1");
        Assert.Contains("goods=3 ", _scene.Status());
        Assert.Equal((0.35f, 0.3f), (_scene.Cargo[1].material.staticFriction, _scene.Cargo[1].material.dynamicFriction));
        // The 4 s wait outlasts the 3 s fail delay, so losing one of three is not a failure;
        // Cargo[0] is then expected at friction 1.
        _scene.Command("drop");
        _scene.Command("wait 4");
        Assert.Contains("state=GamePlay ", _scene.Status());
        Assert.Contains("goods=2 ", _scene.Status());
        Assert.Equal((1f, 1f), (_scene.Cargo[0].material.staticFriction, _scene.Cargo[0].material.dynamicFriction));
    }

    [Fact]
    public void LosingAllCargoFailsThreeSecondsAfterTheLastExitAndMissilesCount() {
        // The missile load has 2 items with friction 0.4 and 0.5.
        GameplayScene _scene = Play("missile=true", "wait 1");
        Assert.Contains("goods=2 ", _scene.Status());
        Assert.Equal((0.4f, 0.5f), (_scene.Cargo[1].material.staticFriction, _scene.Cargo[1].material.dynamicFriction));
        _scene.Command("drop");
        _scene.Command("drop");
        // Fail lands between 2.9 s and 3.1 s after the second drop.
        _scene.Command("wait 2.9");
        Assert.Contains("state=GamePlay ", _scene.Status());
        _scene.Command("wait 0.2");
        Assert.Contains("state=LevelFail ", _scene.Status());
    }

    [Fact]
    public void PassingTheCheckpointsInOrderWinsAtTheFinish() {
        GameplayScene _scene = Play("checkpoints=3", "wait 1", "checkpoint 1", "checkpoint 2");
        Assert.Contains("state=GamePlay ", _scene.Status());
        _scene.Command("checkpoint 3");
        Assert.Contains("state=LevelWin ", _scene.Status());
    }

    [Fact]
    public void CheckpointsOutOfTurnDoNothingAndTheFinishWithoutGoodsFails() {
        GameplayScene _scene = Play("checkpoints=2", "checkpoint 1");
        // Before play starts, passing checkpoint 1 leaves the counter at 1.
        Assert.Equal(1, CheckPointDetector.chckpntNumber);
        _scene.Command("wait 1");
        _scene.Command("checkpoint 2");
        // During play a checkpoint other than the next one leaves the counter unchanged.
        Assert.Equal(1, CheckPointDetector.chckpntNumber);
        Assert.Contains("state=GamePlay ", _scene.Status());
        _scene.Command("checkpoint 1");
        Assert.Equal(2, CheckPointDetector.chckpntNumber);
        // Three drops empty the default load and the finish is reached at once, before the 3 s
        // empty-cargo fail, so the finish itself fails; no money is paid and no score is
        // submitted.
        foreach (string _command in new[] { "drop", "drop", "drop", "checkpoint 2" }) _scene.Command(_command);
        Assert.Contains("state=LevelFail ", _scene.Status());
        Assert.Contains("money=0 ", _scene.Status());
        Assert.DoesNotContain("SubmitScore", Calls);
    }

    [Fact]
    public void LevelFailDelayFailsOnceWithTheAdASecondLater() {
        int _fails = StaticVariables._iLevelFailedCount;
        // Still playing 0.1 s after LevelFailDelay, so the fail waits longer than that.
        GameplayScene _scene = Play("", "wait 1", "send LevelFailDelay", "wait 0.1");
        Assert.Contains("state=GamePlay ", _scene.Status());
        _scene.Command("wait 0.1");
        _scene.Command("send LevelFail");
        Assert.Contains("state=LevelFail ", _scene.Status());
        Assert.Contains("panels=fail ", _scene.Status());
        Assert.False(CanControl(_scene));
        // The counter rises by one even though both the delayed and the direct fail were sent.
        Assert.Equal(_fails + 1, StaticVariables._iLevelFailedCount);
        Assert.DoesNotContain("LevelFailed", Calls);
        // The fail ad comes about a second later, and Assert.Single shows the pending delayed fail
        // did not add a second one.
        _scene.Command("wait 1.1");
        Assert.Single(ExternalInterfaceHandler.Instance.calls, c => c == "ShowAds,,None,LevelFailed");
    }

    [Fact]
    public void LevelWinPaysStarsCashUnlocksAndReportsOnce() {
        // LevelWin is sent twice to check that payment and reports happen once.
        GameplayScene _scene = Play("level=8", "wait 1", "send LevelWin", "send LevelWin", "wait 0.5");
        Assert.Contains("state=LevelWin ", _scene.Status());
        Assert.Contains("panels=win ", _scene.Status());
        Assert.False(CanControl(_scene));
        // The 20-character star string has 3 in its eighth place for level=8, and unlocked levels
        // rise to 9.
        Assert.Contains("stars=00000003000000000000 money=2000 levels=9 ", _scene.Status());
        Assert.Equal("UnlockAchievement,,OffRoadDriver,None SubmitScore,2000,None,None", Calls.Substring(Calls.IndexOf("Unlock")));
        // The cash counter counts up to 2000 over time, so it is read 3 s later.
        _scene.Command("wait 3");
        Assert.Contains("cash=2000 ", _scene.Status());
        Assert.EndsWith("ShowAds,,None,LevelComplete RateAndShare,,None,None", Calls);
        // The third gold star has finished easing to scale 1.
        Assert.Equal(1f, _scene.ui.mImg_StarThreeGold.transform.localScale.x, 3);
    }

    [Theory]
    [InlineData("timer=30", 3, 2000)]
    [InlineData("timer=45", 2, 1500)]
    [InlineData("timer=46", 1, 500)]
    [InlineData("type=Hunger food=999", 2, 1500)]
    [InlineData("type=FillFuel", 2, 1500)]
    public void StarsFollowTheTimeLeftAtHalfAndThirdOrAreTwoOnHungerAndFillFuel(string _args, int _stars, int _cash) {
        // a continue leaves exactly 15 s of 30, 45 or 46
        GameplayScene _scene = Play(_args, "wait 50", "popup Continue", "send LevelWin", "wait 3.5");
        // 15 s left of 30 is at least half, giving 3 stars and 2000; of 45 it is at least a third,
        // giving 2 and 1500; of 46 it is below a third (15.33), giving 1 and 500. Hunger and
        // FillFuel give 2 whatever the time.
        Assert.Contains($"cash={_cash} ", _scene.Status());
        Assert.Contains($"stars={_stars}0000000000000000000 money={_cash} ", _scene.Status());
        Image[] _gold = { _scene.ui.mImg_StarOneGold, _scene.ui.mImg_StarTwoGold, _scene.ui.mImg_StarThreeGold };
        // A gold star counts as shown once its scale passes 0.9.
        Assert.Equal(_stars, _gold.Count(g => g.transform.localScale.x > 0.9f));
    }

    [Fact]
    public void SavedUnlockedLevelOnlyRises() {
        PlayerPrefs.SetInt(StaticVariables.sv_iprefLevels, 5);
        GameplayScene _scene = Play("level=2", "wait 1", "send LevelWin");
        // A saved 5 is kept when level 2 is won.
        Assert.Contains("levels=5 ", _scene.Status());
    }

    [Fact]
    public void PauseStopsPlayAndTheTimerAndResumeUndoesIt() {
        GameplayScene _scene = Play("", "wait 1", "click Pause", "wait 2");
        // The time still reads 1:29 after 2 paused seconds and again after Resume, so the pause
        // stopped the countdown.
        Assert.Contains("state=Pause time=1:29 cash= panels=pause ", _scene.Status());
        Assert.False(CanControl(_scene));
        _scene.Command("click Resume");
        Assert.Contains("state=GamePlay time=1:29 cash= panels=controls ", _scene.Status());
        Assert.True(CanControl(_scene));
    }

    [Fact]
    public void PauseIsIgnoredOutOfPlayAndThePopupFreezesTheTimer() {
        GameplayScene _scene = Play("timer=10", "click Pause");
        Assert.Contains("state=None ", _scene.Status());
        _scene.Command("wait 12");
        // Pause is ignored before play and again while the life popup is open; the whole status
        // stays the same for 2 s.
        _scene.Command("click Pause");
        string _life = _scene.Status();
        Assert.Contains("state=Life ", _life);
        _scene.Command("wait 2");
        Assert.Equal(_life, _scene.Status());
    }

    [Fact]
    public void ControlButtonsSwitchTheMobileController() {
        GameplayScene _scene = Play("", "click Control1");
        // Each control type maps to its own controller index: Button 0, Tilt 1, Steering 2. The
        // selected button takes mSelectColor and the other turns white.
        Assert.Contains("control=Button controller=0 ", _scene.Status());
        Assert.Equal(_scene.gameManager.mSelectColor, _scene.gameManager.mImg_btnController.color);
        Assert.Equal(Color.white, _scene.gameManager.mImg_steerController.color);
        _scene.Command("click Control2");
        Assert.Contains("control=Steering controller=2 ", _scene.Status());
        _scene.gameManager.ChangeControls(e_Control_Type.Tilt);
        Assert.Contains("control=Tilt controller=1 ", _scene.Status());
    }

    [Fact]
    public void NextHomeAndRetryGoThroughTheLoadingPage() {
        Play("", "click Home");
        // Home, Retry and Next all load LoadingPage with MainMenu as the next scene; only Next
        // opens it on LevelSelection.
        Assert.Equal(("MainMenu", "Menu", "LoadingPage"), (StaticVariables.sv_loadSelectedScene, StaticVariables.sv_goToUI, SceneManager.loadedScene));
        Play("", "click Retry");
        Assert.Equal(("MainMenu", "Menu", "LoadingPage"), (StaticVariables.sv_loadSelectedScene, StaticVariables.sv_goToUI, SceneManager.loadedScene));
        Play("", "click Next");
        Assert.Equal(("MainMenu", "LevelSelection", "LoadingPage"), (StaticVariables.sv_loadSelectedScene, StaticVariables.sv_goToUI, SceneManager.loadedScene));
    }

    [Fact]
    public void MoreGamesShareAndLikeCallTheExternalInterface() {
        Play("", "click MoreGames", "click Share", "click Like");
        // Each click appends exactly one call, in click order.
        Assert.EndsWith("MoreGames,,None,None FBShare,,None,None FBLike,,None,None", Calls);
    }

    [Fact]
    public void ArrowsStayWithTheTruck() {
        GameplayScene _scene = Play("", "wait 1", "drive 10");
        Vector3 _truck = _scene.Truck.transform.position;
        Assert.Equal(_truck, _scene.pointer.transform.position);
        // 100 waits of 0.02 s sample 2 s of the bounce; the arrow must stay 5 to 6 above the truck
        // and move through more than 0.9 of that range.
        float[] _heights = Enumerable.Range(0, 100).Select(i => {
            _scene.Command("wait 0.02");
            return _scene.pingPong.transform.position.y - _truck.y;
        }).ToArray();
        Assert.True(_heights.Min() >= 5 && _heights.Max() <= 6 && _heights.Max() - _heights.Min() > 0.9f);
    }
}
