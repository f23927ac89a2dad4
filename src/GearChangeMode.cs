using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Only holds a scrollbar reference set in the editor.
/// </summary>
public class GearChangeMode : MonoBehaviour {
	
	
	public Scrollbar mscrollbar_gearSlide;

	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
