using UnityEngine;

/// <summary>
/// Camera da abertura e do fim de jogo. Enquanto Voando, gira devagar em volta do centro do level
/// olhando para ele; enquanto LookAt, olha para LookAt_pos a cada frame.
/// </summary>
public class CameraVoadora : MonoBehaviour {

	public bool Voando = true;
	public bool LookAt;
	public Vector3 LookAt_pos;
	
	// centro do level: as posicoes do jogo vao de 0 a 40 em x e de 0 a -40 em z
	private Vector3 centro = new Vector3(20, 0, -20);
	
	void Update () 
	{
		if(Voando)
		{
			transform.RotateAround(centro, Vector3.up, 6 * Time.deltaTime);
			transform.LookAt(centro);
		}
		
		if(LookAt)
			transform.LookAt(LookAt_pos);
	}
}
