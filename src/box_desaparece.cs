using UnityEngine;

public class box_desaparece : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	/// <summary>
	/// Any collider entering this trigger hides the object named box_desaparece.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		Debug.Log("box_desaparece");
		GameObject.Find("box_desaparece").active = false;
	}
}
