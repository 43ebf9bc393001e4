/*
 * Shows a touch hint for the tutorial. An instruction label is drawn on every GUI pass. When a
 * collider enters or stays in this object's trigger, the Jogo component reports ativo and no hint
 * is running, a finger object named Dedo pops up at a spot chosen by direction and then shrinks
 * away. The playing flag gates replays: the start coroutine, the tween callback and trigger exit
 * each clear it.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour {

	/// <summary>
	/// Each value selects one of the four hint methods in Tutor.
	/// </summary>
	public enum direction_type{tlbr=0, trbl=1, bltr=2, brtl=3};
	public direction_type direction;
	Jogo refJogo;
	/// <summary>
	/// Starts true so no hint can play until inicio clears it. It is set true while a hint
	/// animates.
	/// </summary>
	bool playing = true;
	GUIStyle font_quadrangle11 = new GUIStyle();
	
	IEnumerator inicio()
	{
		playing = true;
		yield return new WaitForSeconds(3);
		playing = false;
	}
	
	// Use this for initialization
	void Start () 
	{	
		font_quadrangle11.font = Resources.Load("Fonts/quadrangle11", typeof(Font)) as Font;
		font_quadrangle11.normal.textColor = Color.yellow;
		StartCoroutine("inicio");
		// Needs a GameObject named Camera that has a Jogo component, because the trigger handlers
		// read its ativo flag.
		refJogo = GameObject.Find("Camera").GetComponent<Jogo>();
	}
	
	void OnGUI()
	{
		int width = 800;
		int height = 480;
		// Compute a matrix to transform points from virtual -> device space.
		var prevMatrix = GUI.matrix;
		// Maps an 800x480 layout onto the screen. On a 1600x960 screen the scale is 2,2, so the
		// label rect 10,10,800,20 lands at 20,20,1600,40.
		var matrix = Matrix4x4.TRS(
			Vector3.zero, Quaternion.identity,
			new Vector3(
				(float)Screen.width / width,
				(float)Screen.height / height,
				1));
		
		GUI.matrix = matrix;
		GUI.color = Color.white;
		font_quadrangle11.normal.textColor = Color.yellow;
        font_quadrangle11.alignment = TextAnchor.UpperCenter;
		GUI.Label( new Rect( 10,10,800,20 ), "TOUCH ON THE YELLOW CIRCLES TO MOVE THE BALL", font_quadrangle11);

	}
	
	void OnTriggerEnter(Collider other) 
	{
		if(!playing && refJogo.ativo)
			Tutor();
	}
	
	void OnTriggerStay(Collider other) 
	{
		// Stay also retries, so a collider that is already inside when a hint ends, or when the 3
		// second wait runs out, starts the next hint without leaving.
		if(!playing && refJogo.ativo)
			Tutor();
	}
	
	void OnTriggerExit(Collider other) 
	{
		// Clearing here lets the next entry start a new hint even if the current tween is still
		// running. Each hint method stops Dedo's tweens first.
		playing = false;
	}

	public void Tutor()
	{
		switch(direction)
		{
		case direction_type.tlbr:
			TL2BR();
			break;
		case direction_type.trbl:
			TR2BL();
			break;
		case direction_type.bltr:
			BL2TR();
			break;
		case direction_type.brtl:
			BR2TL();
			break;
		}
	}
		
	void TL2BR () 
	{
		Debug.Log("TL2BR");
		iTween.Stop(GameObject.Find("Dedo"));
		playing = true;
		// Scale zero hides Dedo until the grow tween runs. The fixed position is the only thing
		// that differs between the four hint methods.
		GameObject.Find("Dedo").transform.localScale = new Vector3(0,0,0);
		GameObject.Find("Dedo").transform.position = new Vector3(50,970,0);
		iTween.ScaleTo(GameObject.Find("Dedo"), iTween.Hash("delay",0,"time", 0.6f, "scale", new Vector3(1,1,1), "easetype", iTween.EaseType.easeOutBounce));
		// The shrink starts at 0.4 s and runs for 1 s, so Completo is called about 1.4 s after the
		// hint begins and only then re-enables hints.
		iTween.ScaleTo(GameObject.Find("Dedo"), iTween.Hash("delay",0.4,"time", 1f, "scale", new Vector3(0,0,0), "easetype", iTween.EaseType.easeInCubic, "oncomplete","Completo", "oncompletetarget", this.gameObject));
	}
	
	void TR2BL () 
	{
		Debug.Log("TR2BL");
		iTween.Stop(GameObject.Find("Dedo"));
		playing = true;
		GameObject.Find("Dedo").transform.localScale = new Vector3(0,0,0);
		GameObject.Find("Dedo").transform.position = new Vector3(-53,980,0);
		iTween.ScaleTo(GameObject.Find("Dedo"), iTween.Hash("delay",0,"time", 0.6f, "scale", new Vector3(1,1,1), "easetype", iTween.EaseType.easeOutBounce));
		iTween.ScaleTo(GameObject.Find("Dedo"), iTween.Hash("delay",0.4,"time", 1f, "scale", new Vector3(0,0,0), "easetype", iTween.EaseType.easeInCubic, "oncomplete","Completo", "oncompletetarget", this.gameObject));
	}
	
	 void BR2TL () 
	{
		iTween.Stop(GameObject.Find("Dedo"));
		playing = true;
		GameObject.Find("Dedo").transform.localScale = new Vector3(0,0,0);
		GameObject.Find("Dedo").transform.position = new Vector3(-23,1040,0);
		iTween.ScaleTo(GameObject.Find("Dedo"), iTween.Hash("delay",0,"time", 0.6f, "scale", new Vector3(1,1,1), "easetype", iTween.EaseType.easeOutBounce));
		iTween.ScaleTo(GameObject.Find("Dedo"), iTween.Hash("delay",0.4,"time", 1f, "scale", new Vector3(0,0,0), "easetype", iTween.EaseType.easeInCubic, "oncomplete","Completo", "oncompletetarget", this.gameObject));
	}
	
	void BL2TR () 
	{
		iTween.Stop(GameObject.Find("Dedo"));
		playing = true;
		GameObject.Find("Dedo").transform.localScale = new Vector3(0,0,0);
		GameObject.Find("Dedo").transform.position = new Vector3(50,1030,0);
		iTween.ScaleTo(GameObject.Find("Dedo"), iTween.Hash("delay",0,"time", 0.6f, "scale", new Vector3(1,1,1), "easetype", iTween.EaseType.easeOutBounce));
		iTween.ScaleTo(GameObject.Find("Dedo"), iTween.Hash("delay",0.4,"time", 1f, "scale", new Vector3(0,0,0), "easetype", iTween.EaseType.easeInCubic, "oncomplete","Completo", "oncompletetarget", this.gameObject));
	}
	
	void Completo()
	{
		Debug.Log("asaa");
		playing = false;
	}
}
