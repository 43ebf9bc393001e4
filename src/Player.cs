/*
 * Drives the player ball. It starts scaled to zero, counts the objects tagged item, and, whenever
 * no iTween component is attached, bobs around height altura and spins. Touching Destino restarts
 * the settle timer. Touching an explosivo plays the blast, spawns particles and sends
 * executar_morte to Camera. coletaItem turns on the exit portal once the pickup count reaches the
 * item total.
 */
using UnityEngine;

public class Player : MonoBehaviour {

	int itensTotal;
	public int itensColetados;		
	public GameObject Destino ;
	public GameObject ParticulaExplode;
	float flutuador;
	
	float tempo_contador;
	
	float altura = 0.35f;

	AudioClip sound_explode;
	
	AudioClip sound_morte;
	
	void Start () 
	{
		// itens totais da fase:
		itensTotal = GameObject.FindGameObjectsWithTag("item").Length;
		
		// setar o player como invisivel:
		this.gameObject.transform.localScale = new Vector3(0, 0, 0);
	
		sound_explode = Resources.Load("Sounds/Explode") as AudioClip;
	}
	
	void Update () 
	{
		// atualizar a sombra
		if(GameObject.Find("Sombra"))
			GameObject.Find("Sombra").transform.position=this.gameObject.transform.position;
		
		//Efeito de flutuação final da fase: 
		flutuador += Time.deltaTime;
		if(gameObject.GetComponents (typeof(iTween)).Length == 0)
		{
			// Vector3.Slerp clamps t to 0..1, so once a second has passed since the last Destino
			// hit (or since time 0), the position snaps every frame to altura plus a sine swing of
			// at most 0.05.
			transform.position = Vector3.Slerp(gameObject.transform.position, new Vector3(transform.position.x, Mathf.Sin(flutuador*10)*0.05f+altura, transform.position.z), Time.time - tempo_contador);
			//Rotacao continua do player:
			
			transform.Rotate(new Vector3(0.14f,0.2f,0.4f));
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject == Destino)
		{
			tempo_contador = Time.time;
			
		}
		
		if(other.gameObject.tag == "explosivo")
		{
			Debug.Log("EXPLOOOOOOOOOOODE");
			
			audio.PlayOneShot(sound_explode,5.0f);
			
			ParticulaExplode.transform.position = this.gameObject.transform.position;
			Instantiate(ParticulaExplode);
			
			GameObject.Find("Camera").SendMessage("executar_morte");
			
		}
	}
	
	public void coletaItem()
	{
		itensColetados++;
		// With three items, the third call reaches the total and calls Ligar on the portal tagged
		// saida.
		if(itensColetados>=itensTotal)
		{
			(GameObject.FindGameObjectWithTag("saida").GetComponent(typeof(Portal))as Portal).Ligar() ;
		}
	}
	
	
	
}
