using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps one music object alive across scene loads. The surviving one is recognised by the name
/// MusicManager_Old.
/// </summary>
public class MusicManager : MonoBehaviour {
	
	void Awake () 
	{
		(GetComponent (typeof(AudioSource)) as AudioSource).volume = 1f;
		(GetComponent (typeof(AudioSource)) as AudioSource).pitch = 1f;
		
		//Verifica se existe alguma música com mesmo nome antes daquela de agora
		GameObject _old = GameObject.Find("MusicManager_Old");
		// The search runs before this object renames itself, so it finds the object that survived
		// from the previous scene.
		if(_old != null)
		{
			AudioClip antigo = (_old.GetComponent (typeof(AudioSource)) as AudioSource).clip;
			AudioClip atual = (GetComponent (typeof(AudioSource)) as AudioSource).clip;
			
			// If the clip is the same, the new copy removes itself and the track plays on without
			// restarting. If it differs, the old one fades out and is destroyed.
			if(atual.Equals(antigo))
			{
				//Destrói a atual, para que execute efetivamente apenas a anterior
				Destroy(gameObject);
			}
			else
			{
				//Para de ser executada em segundo plano a música anterior
				_old.SendMessage("call_DestroyMusic", SendMessageOptions.DontRequireReceiver);
			}
		}
		
		//Muda o nome da atual para que reconheça a antiga na próxima vez
		gameObject.name = "MusicManager_Old";
		
		//Não destrua a música que está sendo executada ao resetar a fase
		DontDestroyOnLoad(gameObject);
	}
	
	void Play()
	{
		(GetComponent (typeof(AudioSource)) as AudioSource).volume = 1f;
		(GetComponent (typeof(AudioSource)) as AudioSource).pitch = 1f;
		
		(GetComponent (typeof(AudioSource)) as AudioSource).Play();
	}
	
	public void call_DestroyMusic()
	{
		//Para a música e depois deixa livre para destruição:
		StartCoroutine(DestroyMusic());
	}
	
	public void call_FadeOutMusic()
	{
		//Realiza FadeOut na música:
		StartCoroutine(FadeOutMusic());
	}
	
	public void call_FadeInMusic()
	{

		//Realiza FadeIn na música:
		StartCoroutine(FadeInMusic());
	}
	
	IEnumerator DestroyMusic()
	{
		// The loop lerps toward -0.5 rather than 0, so the volume actually crosses 0.01 and the
		// loop ends. Each frame closes a deltaTime share of the gap.
		Debug.Log ("destroy musica");
		
		//Faz o FadeOut da música:
		while ((GetComponent (typeof (AudioSource)) as AudioSource).volume > 0.01f)
		{
			//Apenas torna a música levemente abaixo de igual rápido.
			(GetComponent (typeof (AudioSource)) as AudioSource).volume = Mathf.Lerp((GetComponent (typeof (AudioSource)) as AudioSource).volume, -0.5f, Time.deltaTime);
			yield return 0;
		}

		Destroy(gameObject);
	}
	
	IEnumerator FadeOutMusic()
	{
		float tempo_musica = Time.time;
		
		while ((GetComponent (typeof (AudioSource)) as AudioSource).volume > 0.01f)
		{
			// Lerp clamps t at 1, so volume and pitch reach 0 about one second after the start.
			// The values are then forced to exactly 0.
			float timer = Time.time - tempo_musica;
			
			(GetComponent (typeof (AudioSource)) as AudioSource).volume = Mathf.Lerp (1f, 0f, timer); 
			(GetComponent (typeof (AudioSource)) as AudioSource).pitch = Mathf.Lerp (1f, 0f, timer); 			
			
			yield return 0;
		}
		
		//seta como zero para nunca tocar nada depois
		(GetComponent (typeof (AudioSource)) as AudioSource).volume = 0f;
		(GetComponent (typeof (AudioSource)) as AudioSource).pitch = 0f;
	}
	
	IEnumerator FadeInMusic()
	{
		float tempo_musica = Time.time;
		
		while ((GetComponent (typeof (AudioSource)) as AudioSource).volume < 0.9f)
		{
			// Same one-second ramp upward. The loop stops at 0.9, about 0.9s in, and 1 is set
			// after it.
			float timer = Time.time - tempo_musica;
			
			(GetComponent (typeof (AudioSource)) as AudioSource).volume = Mathf.Lerp (0f, 1f, timer); 
			(GetComponent (typeof (AudioSource)) as AudioSource).pitch = Mathf.Lerp (0f, 1f, timer); 	
			
			yield return 0;
		}
		
		//seta como 1 para nunca tocar nada depois
		(GetComponent (typeof (AudioSource)) as AudioSource).volume = 1f;
		(GetComponent (typeof (AudioSource)) as AudioSource).pitch = 1f;
	}
	
	
	void Update () 
	{
	
	}
		
}
