using UnityEngine;

/// <summary>
/// Turns on the missile or the regular goods set for a level, never both.
/// </summary>
public class GoodsTypeLevel : MonoBehaviour {
    //goods type
    public GameObject mg_goodsParent;
    public GameObject mg_missileParent;

    /// <summary>
    /// Assigning active goods 
    /// </summary>
    /// <param name="_missile"></param>
    public void GoodsAssign(bool _missile) {
        if (_missile)
        {
            mg_missileParent.SetActive(true);
        }
        else
        {
            mg_goodsParent.SetActive(true);
        }
    }
}
