/*
 * Runs both ordinary portals and the exit portal tagged saida. Ordinary portals spawn their
 * particle at start and stop its emitter when something leaves the trigger. The exit gets its
 * particle only when Ligar is called after all items are collected. Once on, the exit plays the
 * end sound, whitens its material, snaps the player onto it with a short spring move, and sends
 * executar_gravarpontos to Camera.
 */
using UnityEngine;

public class Portal : MonoBehaviour {
	
	public GameObject Particula ;
	
	bool ligado =false;
	
	AudioClip SwitchOn;
	
	AudioClip FimFase;
	
	void Start () 
	{
		SwitchOn = Resources.Load("Sounds/SwitchOn") as AudioClip;
		FimFase = Resources.Load("Sounds/FimFase") as AudioClip;
		
		if(tag!="saida")
		{
			Particula.transform.position = new Vector3( gameObject.transform.position.x, gameObject.transform.position.y + 0.05f, gameObject.transform.position.z);
			// Particula now points at the clone, so later moves and emitter changes act on the
			// spawned object, not the prefab.
			Particula = Instantiate(Particula) as GameObject;
		}
	}
	
	void Update () 
	{
	
	}
	
	public void Ligar()
	{
		GameObject.FindGameObjectWithTag("Player").audio.PlayOneShot(SwitchOn,1.0f);
		
		ligado = true;
		
		// The current Particula is placed 0.05 above the portal, then cloned and the field
		// replaced by the clone, as in Start.
		Particula.transform.position = new Vector3( gameObject.transform.position.x, gameObject.transform.position.y + 0.05f, gameObject.transform.position.z);
		
		Particula = Instantiate(Particula) as GameObject;
	}	
	
	void OnTriggerEnter(Collider other)
	{
		// All three checks are needed: the player must enter, Ligar must have run, and this must
		// be the exit portal.
		if(other.gameObject.tag == "Player" && ligado && tag== "saida")
		{
			GameObject.FindGameObjectWithTag("Player").audio.PlayOneShot(FimFase,2.0f);
			
			(GetComponent(typeof(MeshRenderer)) as MeshRenderer).materials[0].color = Color.white;
			
			// Stop other tween
			iTween.Stop(GameObject.FindGameObjectWithTag("Player"));
			
			// MOVE TO INDICATE PORTAL END:
			iTween.MoveTo(GameObject.FindGameObjectWithTag("Player"),iTween.Hash("time",0.1f, "position",transform.position + new Vector3(0,0.35f,0),"easetype",iTween.EaseType.spring));
			
			// GRAVAR PONTUACAO ETC:
			GameObject.Find("Camera").SendMessage("executar_gravarpontos");
			
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(tag!="saida")
		{
			(Particula.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter).emit = false;
		}
	}
}
