// Stand-in for the car controller asset: its mobile input buttons and the truck's car controller,
// holding only what the scripts set.
using UnityEngine;

public class RCC_MobileButtons : MonoBehaviour {
    /// <summary>0 buttons, 1 tilt, 2 steering wheel; -1 before any is shown.</summary>
    public int shownController = -1;

    public void ChangeController(int _index) {
        shownController = _index;
    }
}

public class RCC_CarControllerV3 : MonoBehaviour {
    public bool canControl = true;
}
