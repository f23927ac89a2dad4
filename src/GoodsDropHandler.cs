using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Trigger volume on the truck bed: cargo inside is parented under mt_goodParent, and that child
/// count is the number of goods kept.
/// </summary>
public class GoodsDropHandler : MonoBehaviour {

    //Static reference variable
    public static GoodsDropHandler staticscript_goodsHandler;

    /// <summary>
    /// goods parent refernece on truck
    /// </summary>
    public Transform mt_goodParent;

    //goods dic
    Dictionary<string, float> phyMaterial_Data = new Dictionary<string, float>();

    /// <summary>
    /// Set here but not read anywhere in this class.
    /// </summary>
    bool _bfallTest;

    void OnEnable() {
        //static reference variable
        if (staticscript_goodsHandler == null)
        {
            staticscript_goodsHandler = this;
        }
    }
    void OnDisable() {
        if (staticscript_goodsHandler != null)
        {
            staticscript_goodsHandler = null;
        }
    }

    // Use this for initialization
    void Start () {
	    // Keys must match the names passed to CheckPhysicsMaterialValues; Start adds them once, so
	    // a second Start would throw on duplicate keys.
	    _bfallTest = false;
        //adding all physic material data in dictionary
        phyMaterial_Data.Add("Cargo_DynFriction", 0.3f);
        phyMaterial_Data.Add("Cargo_StaticFriction", 0.35f);
        phyMaterial_Data.Add("Missile_DynFriction", 0.5f);
        phyMaterial_Data.Add("Missile_StaticFriction", 0.40f);
    }
	
    void OnTriggerEnter(Collider _enterTrig) {
        if (_enterTrig.tag == "Cargo") {
            //changing parent into goods box to set it into truck
            _enterTrig.gameObject.transform.parent = mt_goodParent;
            //changing collider physic value to remove jitter
            _enterTrig.gameObject.GetComponent<BoxCollider>().material.staticFriction = CheckPhysicsMaterialValues("Cargo_StaticFriction");
            // Lower friction inside the bed stops jitter; .material gives each collider its own
            // copy, so the shared asset is left alone.
            _enterTrig.gameObject.GetComponent<BoxCollider>().material.dynamicFriction = CheckPhysicsMaterialValues("Cargo_DynFriction");
        }
        else if (_enterTrig.tag == "Missile") {
            _enterTrig.gameObject.transform.parent = mt_goodParent;
            //changing collider physic value to remove jitter
            _enterTrig.gameObject.GetComponent<BoxCollider>().material.staticFriction = CheckPhysicsMaterialValues("Missile_StaticFriction");
            _enterTrig.gameObject.GetComponent<BoxCollider>().material.dynamicFriction = CheckPhysicsMaterialValues("Missile_DynFriction");
        }
    }

    void OnTriggerExit(Collider _exitTrig) {
        if (_exitTrig.tag == "Cargo")
        {
            //changing parent to that goods dont carry in current run
            _exitTrig.gameObject.transform.parent = null;
            //changing collider physic value to previous one
            _exitTrig.gameObject.GetComponent<BoxCollider>().material.staticFriction = 1;
            // A box that leaves is unparented and set to friction 1, so it no longer counts toward
            // CheckGoodCount.
            _exitTrig.gameObject.GetComponent<BoxCollider>().material.dynamicFriction = 1;
        }
        if (_exitTrig.tag == "Missile")
        {
            _exitTrig.gameObject.transform.parent = null;
            //changing collider physic value to previous one
            _exitTrig.gameObject.GetComponent<BoxCollider>().material.staticFriction = 1;
            _exitTrig.gameObject.GetComponent<BoxCollider>().material.dynamicFriction = 1;
        }

        // Runs on every trigger exit, not just cargo, and each exit queues its own delayed count.
        GameManager.staticscript_GameManager.GoodsCheckCall();
    }

    //value return from good dictionary
    public float CheckPhysicsMaterialValues(string _name) {
        float _values;

        // An unknown key leaves the value at 0, which gives zero friction rather than an error.
        phyMaterial_Data.TryGetValue(_name, out _values);

        return _values;
    }

    /// <summary>
    /// goods count
    /// </summary>
    /// <returns></returns>
    public int CheckGoodCount() {
        // Counts only direct children, so boxes must sit right under mt_goodParent.
        int _goodsCount = mt_goodParent.transform.childCount;

        Debug.Log("goodCount:" + _goodsCount);

        return _goodsCount;
    }
    public void FinalTest() {
        if (CheckGoodCount() == 0)
        {
            GameManager.staticscript_GameManager.LevelFail();
        }
    }

}
