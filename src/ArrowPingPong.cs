using UnityEngine;

/// <summary>
/// Arrow bobbing up and down above the player.
/// </summary>
public class ArrowPingPong : MonoBehaviour {

    /// <summary>
    /// player the arrow stays above, set by GameManager
    /// </summary>
    public static Transform mt_player;

    /// <summary>
    /// height above the player and how far it bobs
    /// </summary>
    public float mf_height = 5;
    public float mf_bob = 1;

    void Update() {
        if (mt_player != null) {
            Vector3 _position = mt_player.position;
            transform.position = new Vector3(_position.x, _position.y + mf_height + Mathf.PingPong(Time.time, mf_bob), _position.z);
        }
    }
}
