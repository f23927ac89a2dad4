// Stand-in for the iTween tween library: ValueTo and ScaleTo, eased over time on the frame loop.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
    public enum EaseType { easeOutSine, easeOutElastic }

    Hashtable args;
    float elapsed;
    bool scale;
    Vector3 scaleFrom;

    public static Hashtable Hash(params object[] _pairs) {
        Hashtable _hash = new Hashtable();
        for (int i = 0; i < _pairs.Length; i += 2) _hash[_pairs[i]] = _pairs[i + 1];
        return _hash;
    }

    /// <summary>Calls the OnUpdate method of the OnUpdateTarget each frame with the eased value.</summary>
    public static void ValueTo(GameObject _target, Hashtable _args) {
        _target.AddComponent<iTween>().args = _args;
    }

    /// <summary>Eases the target's scale x and y to the given ones.</summary>
    public static void ScaleTo(GameObject _target, Hashtable _args) {
        iTween _tween = _target.AddComponent<iTween>();
        _tween.args = _args;
        _tween.scale = true;
        _tween.scaleFrom = _target.transform.localScale;
    }

    float Get(string _key) => args.ContainsKey(_key) ? Convert.ToSingle(args[_key]) : 0;

    static float Ease(EaseType _type, float _t) {
        if (_t >= 1) return 1;
        if (_type == EaseType.easeOutSine) return (float)Math.Sin(_t * Math.PI / 2);
        return (float)(Math.Pow(2, -10 * _t) * Math.Sin((_t * 10 - 0.75) * 2 * Math.PI / 3) + 1);
    }

    void Update() {
        elapsed += Time.deltaTime;
        float _t = Math.Min(1, (elapsed - Get("delay")) / Get("time"));
        if (_t < 0) return;
        float _e = Ease((EaseType)args["easetype"], _t);
        if (scale) {
            transform.localScale = new Vector3(scaleFrom.x + (Get("x") - scaleFrom.x) * _e, scaleFrom.y + (Get("y") - scaleFrom.y) * _e, scaleFrom.z);
        } else {
            ((GameObject)args["OnUpdateTarget"]).SendMessage((string)args["OnUpdate"], (int)Math.Round(Get("from") + (Get("to") - Get("from")) * _e));
        }
        if (_t >= 1) gameObject.components.Remove(this);
    }
}
