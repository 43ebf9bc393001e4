/*
 * Shows a splash image centered on an 800x480 layout while the camera fades in from black, holds
 * it, fades back to black and then loads the "main" scene.
 */
using UnityEngine;
using System.Collections;


public class Ilusiva : MonoBehaviour {

	private Texture2D 		guiIlusiva;

	void Start()
	{
		// The overlay is set fully black first, so the fade started in tempo begins from black.
		guiIlusiva = Resources.Load("GUI/ilusiva", typeof(Texture2D)) as Texture2D;
		
		(GetComponent(typeof(CameraFade)) as CameraFade).SetScreenOverlayColor( new Color(0.0f,0.0f,0.0f,1.0f) );

		StartCoroutine(tempo());
	}

	IEnumerator tempo(){
		
		(GetComponent(typeof(CameraFade)) as CameraFade).StartFade(new Color(0.0f,0.0f,0.0f,0.0f),1.6f);		
		// The three-second wait starts when the fade-in starts, so the image stays fully visible
		// for about 1.4 seconds.
		yield return new WaitForSeconds( 3.0f ); 
		(GetComponent(typeof(CameraFade)) as CameraFade).StartFade(new Color(0.0f,0.0f,0.0f,1.0f),0.6f);		
		yield return new WaitForSeconds( 0.6f ); 
		Application.LoadLevel("main");
	}
	

	

	void OnGUI() {
		

		Matrix4x4 oldMat, newMat;
		int gui_x = 800;
		int gui_y = 480;
		
		oldMat = GUI.matrix;
		newMat = Matrix4x4.TRS(Vector3.zero,
                               Quaternion.identity,
                               new Vector3(1f * Screen.width / gui_x, 1f * Screen.height / gui_y, 1f));
		GUI.matrix = newMat;


		// The image is centered horizontally using its own pixel width at y 160.
		GUI.DrawTexture(new Rect((gui_x - guiIlusiva.width) /2 , 160, guiIlusiva.width, guiIlusiva.height), guiIlusiva);

	}

}
