/*
 * Runs one level scene of the game: the opening sequence, the running timer, the pause menu, and
 * the death and completion screens, all drawn with immediate-mode GUI. Start loads textures and
 * fonts, then launches the executar_abertura coroutine, which ends by enabling the timer through
 * relogio_mostra. From then on Update advances tempo while tempo_ativo, ativo and paused allow it.
 * The pause, restart, death and completion coroutines change the shared flags ativo, paused, morto
 * and paused_menu_ativo, and OnGUI reads those flags every frame to decide what to draw. Screen
 * pieces move through iTween ValueTo calls whose onupdate names a tween_* method, which stores the
 * Rect that OnGUI then draws at.
 */
using UnityEngine;
using System.Collections;


public class Jogo : MonoBehaviour {
	/// <summary>
	/// Elapsed level time in seconds, shown by the clock. While the timer runs it is Time.time
	/// minus tempo_delay.
	/// </summary>
	private float tempo = 0;
	public float alpha = 1;
	public string tempoDebug = "";
	/// <summary>
	/// Read only when computing tempo_bonus in OnGUI.
	/// </summary>
	public float tempo_limite = 60f;
	/// <summary>
	/// Stays false until the opening ends or is skipped. While false, Update watches for a tap and
	/// executar_abertura performs its waits. Once true, every wait in executar_abertura is skipped.
	/// </summary>
	private bool pula_abertura;
	public int level;
	/// <summary>
	/// While the timer is stopped, Update keeps this at Time.time minus tempo, so tempo resumes
	/// from its frozen value instead of jumping.
	/// </summary>
	private float tempo_delay;
	/// <summary>
	/// Set once the clock has slid in and cleared by relogio_oculta. It is one of the three
	/// conditions Update needs before advancing tempo.
	/// </summary>
	private bool tempo_ativo;
	private float tempo_bonus;
	/// <summary>
	/// False during the opening, the pause menu, death and completion. Whenever it is false, OnGUI
	/// draws the pause panel block.
	/// </summary>
	public bool ativo;
	/// <summary>
	/// True during the fly-over part of the opening, while OnGUI writes the level name.
	/// </summary>
	private bool escreve_textolevel;
	/// <summary>
	/// Set by executar_morte. It enables the death buttons in OnGUI and the random camera drift in
	/// Update, and it changes how restart and the level menu behave.
	/// </summary>
	private bool morto;
	private Texture2D tarja_preta;
	/// <summary>
	/// True only in the scene named "fim". It skips the opening and makes OnGUI draw the ending
	/// bands.
	/// </summary>
	private bool fim;
	private bool paused;
	/// <summary>
	/// Becomes true only once the pause menu has finished sliding in. OnGUI ignores clicks on the
	/// pause buttons until then.
	/// </summary>
	private bool paused_menu_ativo;
	/// <summary>
	/// Set when the opening reaches the switch to the gameplay camera. After that, a tap no longer
	/// restarts the opening.
	/// </summary>
	private bool ultima_entrada;

	// GUI relogio
	public Texture2D gui_relogio;
	public Texture2D gui_relogio_2;
	public GUIStyle gui_style_relogio;
	/// <summary>
	/// Starts off screen with zero size (see Start), so the clock button can be neither seen nor
	/// clicked before relogio_mostra.
	/// </summary>
	private Rect rect_relogio;
	
	// GUI tarjaPreta
	public Texture2D gui_tarjapreta;
	private Rect rect_tarjapreta;
	
	// GUI morte game over
	public Texture2D gui_txt_lose;
	public Texture2D gui_bt_retry0;
	public Texture2D gui_bt_retry1;
	public Texture2D gui_bt_quit0;
	public Texture2D gui_bt_quit1;
	
	/// <summary>
	/// These Rects live in the 800×480 space that OnGUI scales to. They change only through the
	/// tween_* callbacks or direct assignment.
	/// </summary>
	private Rect rect_txt_lose;
	private Rect rect_bt_retry;
	private Rect rect_bt_quit;
	
	// GUI pause
	public Texture2D gui_txt_paused;
	public Texture2D gui_bt_restart0;
	public Texture2D gui_bt_restart1;
	public Texture2D gui_bt_resume0;
	public Texture2D gui_bt_resume1;
	public Texture2D gui_bt_backtomenu0;
	public Texture2D gui_bt_backtomenu1;

	private Rect rect_txt_paused;
	private Rect rect_bt_restart;
	private Rect rect_bt_resume;
	private Rect rect_bt_backtomenu;
	
	// GUI Painel
	public Texture2D gui_painelcortina_cima;
	public Texture2D gui_painelcortina_baixo;

	private Rect rect_painelcortina_cima;
	private Rect rect_painelcortina_baixo;

	// Fontes
	private GUIStyle font_quadrangle = new GUIStyle();
	private GUIStyle font_aeromatics16 = new GUIStyle();
	private GUIStyle font_aeromatics32 = new GUIStyle();
	
	// Sounds
	private AudioClip sound_morte;
	
	// Camera
	private float camera_fov;
	private Vector3 camera_lookat;
	
	// Tweens
	private void tween_relogio(Rect newCoordinates) {
		rect_relogio = newCoordinates;
	}
	private void tween_tarjapreta(Rect newCoordinates) {
		rect_tarjapreta = newCoordinates;
	}
	private void tween_bt_retry(Rect newCoordinates) {
		rect_bt_retry = newCoordinates;
	}
	private void tween_bt_quit(Rect newCoordinates) {
		rect_bt_quit = newCoordinates;
	}
	private void tween_txt_lose(Rect newCoordinates) {
		rect_txt_lose = newCoordinates;
	}
	private void tween_bt_restart(Rect newCoordinates) {
		rect_bt_restart = newCoordinates;
	}
	private void tween_bt_resume(Rect newCoordinates) {
		rect_bt_resume = newCoordinates;
	}
	private void tween_bt_backtomenu(Rect newCoordinates) {
		rect_bt_backtomenu = newCoordinates;
	}
	private void tween_txt_paused(Rect newCoordinates) {
		rect_txt_paused = newCoordinates;
	}
	private void tween_painelcortina_cima(Rect newCoordinates) {
		rect_painelcortina_cima = newCoordinates;
	}
	private void tween_painelcortina_baixo(Rect newCoordinates) {
		rect_painelcortina_baixo = newCoordinates;
	}
	/// <summary>
	/// Looks up the camera by name on every tween step.
	/// </summary>
	private void tween_camera_fov(float newFieldOfView) {
		GameObject.Find("Camera").camera.fieldOfView = newFieldOfView;
	}
	private void tween_camera_lookat(Vector3 newCoordinates) {
		GameObject.Find("Camera").camera.transform.LookAt(newCoordinates);
	}
	
	void Start() {
		#region Configuração de telas
		// For a level the scene name is "level_W-L": from index 6, less the last two characters,
		// it gives the world W. The "fim" scene has no world, so it only sets fim.
		if (Application.loadedLevelName == "fim") {
			fim = true;
		} else {
			PlayerPrefs.SetInt("currentWorld",System.Int32.Parse(Application.loadedLevelName.Substring(6, Application.loadedLevelName.Length -8)));
		}
		// Both stay off screen and zero-sized until relogio_mostra tweens them in.
		rect_tarjapreta = new Rect(-100, -100, 0, 0);
		rect_relogio = new Rect(-100, -100, 0, 0);
		// These public textures are replaced here by loads from Resources, so values assigned in
		// the Inspector do not survive Start. A path that Resources cannot find yields null, and
		// the as cast leaves the field null.
		gui_txt_lose = Resources.Load("GUI/gui_txt_lose", typeof(Texture2D)) as Texture2D;
		gui_bt_retry0 = Resources.Load("GUI/gui_bt_retry0", typeof(Texture2D)) as Texture2D;
		gui_bt_retry1 = Resources.Load("GUI/gui_bt_retry1", typeof(Texture2D)) as Texture2D;
		gui_bt_quit0 = Resources.Load("GUI/gui_bt_quit0", typeof(Texture2D)) as Texture2D;
		gui_bt_quit1 = Resources.Load("GUI/gui_bt_quit1", typeof(Texture2D)) as Texture2D;
		gui_txt_paused = Resources.Load("GUI/gui_txt_paused", typeof(Texture2D)) as Texture2D;
		gui_bt_restart0 = Resources.Load("GUI/gui_bt_restart0", typeof(Texture2D)) as Texture2D;
		gui_bt_restart1 = Resources.Load("GUI/gui_bt_restart1", typeof(Texture2D)) as Texture2D;
		gui_bt_resume0 = Resources.Load("GUI/gui_bt_resume0", typeof(Texture2D)) as Texture2D;
		gui_bt_resume1 = Resources.Load("GUI/gui_bt_resume1", typeof(Texture2D)) as Texture2D;
		gui_bt_backtomenu0 = Resources.Load("GUI/gui_bt_backtomenu0", typeof(Texture2D)) as Texture2D;
		gui_bt_backtomenu1 = Resources.Load("GUI/gui_bt_backtomenu1", typeof(Texture2D)) as Texture2D;
		gui_painelcortina_cima = Resources.Load("GUI/gui_painelpause", typeof(Texture2D)) as Texture2D;
		// The top and bottom curtain halves share one texture; only their Rects differ.
		gui_painelcortina_baixo = gui_painelcortina_cima;
		gui_relogio = Resources.Load("GUI/gui_relogio", typeof(Texture2D)) as Texture2D;
		gui_relogio_2 = Resources.Load("GUI/gui_relogio_2", typeof(Texture2D)) as Texture2D;
		
     	gui_tarjapreta = Resources.Load("GUI/gui_tarjapreta", typeof(Texture2D)) as Texture2D;
		
		font_quadrangle.font = Resources.Load("Fonts/quadrangle24", typeof(Font)) as Font;
		font_quadrangle.normal.textColor = Color.white;
		font_aeromatics16.font = Resources.Load("Fonts/aeromatics16", typeof(Font)) as Font;
		font_aeromatics16.normal.textColor = Color.white;
		font_aeromatics32.font = Resources.Load("Fonts/aeromatics32", typeof(Font)) as Font;
		font_aeromatics32.normal.textColor = Color.white;
		
		sound_morte = Resources.Load("Sounds/Morte1") as AudioClip;
		#endregion
		
		// Hovering over the clock button swaps its background to the second clock image.
		gui_style_relogio.normal.background = gui_relogio;
		gui_style_relogio.hover.background = gui_relogio_2;
		
		Debug.Log(level);
		
		tarja_preta = new Texture2D(1, 1); // This will be the texture we'll use as the background
		// A white pixel, so GUI.color alone decides the colour of each band drawn with it in
		// OnGUI.
		tarja_preta.SetPixel(0, 0, Color.white);
		tarja_preta.Apply();
		
		// Set to black at once, so the scene starts hidden until the opening fades it in.
		GameObject.Find("CameraVoadora").AddComponent( typeof(CameraFade) );
		(GameObject.Find("CameraVoadora").GetComponent( typeof(CameraFade) ) as CameraFade).StartFade(new Color(0,0,0,1), 0.0f);
		
		if (!fim) {
			StartCoroutine(executar_abertura());
		}
	}
	
	/// <summary>
	/// Opening sequence. The flying camera fades in with the level name, fades out, and hands over
	/// to the gameplay camera. The player then drops in, and finally the clock appears and the
	/// timer starts. pular_abertura reruns it with pula_abertura set, which removes every wait.
	/// </summary>
	IEnumerator executar_abertura() {
		// With DontRequireReceiver, SendMessage raises no error if the music object has no Play
		// method.
		GameObject.Find("MusicManager_Old").SendMessage("Play", SendMessageOptions.DontRequireReceiver);
		
		GameObject.Find("Camera").camera.enabled = false;
		GameObject.Find("CameraVoadora").camera.enabled = true;

		GameObject.Find("CameraVoadora").AddComponent( typeof(CameraFade) );
		(GameObject.Find("CameraVoadora").GetComponent( typeof(CameraFade) ) as CameraFade).StartFade(new Color(0,0,0,1), 0.0f);
		
		// A missing component converts to false, so CameraVoadora is added only when absent.
		if (GameObject.Find("CameraVoadora").GetComponent( typeof (CameraVoadora) ) == false) {	
			GameObject.Find("CameraVoadora").AddComponent( typeof(CameraVoadora) );
		}
		(GameObject.Find("CameraVoadora").GetComponent( typeof(CameraFade) ) as CameraFade).StartFade(new Color(0,0,0,0), 3f);
		// The fade from black to clear takes 3 s. The name stays up for the 5 s wait, then the
		// view fades back to black over 1 s.
		escreve_textolevel = true;
		if (!pula_abertura) {
			yield return new WaitForSeconds(5);
		}
		(GameObject.Find("CameraVoadora").GetComponent( typeof(CameraFade) ) as CameraFade).StartFade(new Color(0,0,0,1), 1f);
		if (!pula_abertura) {
			yield return new WaitForSeconds(1);
		}
		escreve_textolevel = false;
		// From here on, pular_abertura does nothing, so a tap can no longer restart the opening.
		ultima_entrada = true;

		// Fixed starting pose for the gameplay camera. The two tweens then turn it to rotation
		// (28, 315, 0) over 2 s and raise its y from 12 to 25.3 after a 0.2 s delay.
		GameObject.FindGameObjectWithTag("MainCamera").camera.fieldOfView = 14;
		GameObject.FindGameObjectWithTag("MainCamera").camera.nearClipPlane = 1;
		GameObject.FindGameObjectWithTag("MainCamera").camera.farClipPlane = 1000;
		GameObject.FindGameObjectWithTag("MainCamera").transform.position = new Vector3(37.3f, 12, -11.8f);
		GameObject.FindGameObjectWithTag("MainCamera").transform.rotation = Quaternion.Euler(new Vector3(35.6f, 297.9f, 0));

		iTween.RotateTo(GameObject.FindGameObjectWithTag("MainCamera"),iTween.Hash("time",2,"delay",0,"rotation",new Vector3(28, 315, 0),"easetype",iTween.EaseType.easeOutExpo));
		iTween.MoveTo(GameObject.FindGameObjectWithTag("MainCamera"),iTween.Hash("time",2,"delay",0.2f,"position",new Vector3(37.3f, 25.3f, -11.8f),"easetype",iTween.EaseType.easeOutExpo));

		GameObject.Find("CameraVoadora").camera.enabled = false;
		GameObject.Find("Camera").camera.enabled = true;

		// Black at once, then clear over 1 s. The flying camera's fade is removed because that
		// camera is no longer shown.
		GameObject.Find("Camera").AddComponent( typeof(CameraFade) );
		(GameObject.Find("Camera").GetComponent( typeof(CameraFade) ) as CameraFade).StartFade(new Color(0,0,0,1), 0.0f);
		(GameObject.Find("Camera").GetComponent( typeof(CameraFade) ) as CameraFade).StartFade(new Color(0,0,0,0), 1.0f);
		Destroy(GameObject.Find("CameraVoadora").GetComponent( typeof(CameraFade) ) as CameraFade);
		if (!pula_abertura) {
			yield return new WaitForSeconds(1);
		}
		Destroy(GameObject.Find("Camera").GetComponent( typeof (CameraFade) ) as CameraFade);
		
		// Lifts the player one unit and springs it back to its original position in 0.5 s while
		// scaling it to 0.6, so it appears to drop in.
		Vector3 Player_pos = GameObject.FindGameObjectWithTag("Player").transform.position;
		Vector3 Player_pos_inicial = new Vector3(Player_pos.x, Player_pos.y + 1, Player_pos.z);
		GameObject.FindGameObjectWithTag("Player").transform.position = Player_pos_inicial;
		iTween.ScaleTo(GameObject.FindGameObjectWithTag("Player"), iTween.Hash("time",1f,"delay",0f,"scale",new Vector3(0.6f, 0.6f, 0.6f),"easetype",iTween.EaseType.easeOutBack));
		iTween.MoveTo(GameObject.FindGameObjectWithTag("Player"),iTween.Hash("time",0.5f,"delay",0f,"position", Player_pos,"easetype",iTween.EaseType.spring));
		
		
		if (!pula_abertura) {
			yield return new WaitForSeconds(1);
		}
		// Marks the opening as done, so Update stops watching for taps and any rerun of this
		// coroutine skips its waits.
		pula_abertura = true;
		
		ativo = true;
		paused = false;
		StartCoroutine(relogio_mostra());
		
		// Starts the timer from zero. Until relogio_mostra sets tempo_ativo, Update sets
		// tempo_delay to Time.time, so counting begins at 0.
		tempo = 0;
		tempo_delay = 0;
		tempo_bonus = 0;
		
		GameObject.FindGameObjectWithTag("MainCamera").camera.transform.rotation.SetLookRotation(new Vector3(5, 0, 5));
	}
	
	/// <summary>
	/// Skip handler that Update starts on a tap while pula_abertura is false. It acts only before
	/// ultima_entrada is set: it fades the gameplay camera to black in 0.5 s, sets pula_abertura,
	/// stops this behaviour's coroutines and reruns executar_abertura without waits.
	/// </summary>
	IEnumerator pular_abertura() {
		if (ultima_entrada == false) {
			if(GameObject.Find("Camera").GetComponent( typeof (CameraFade) ) == false) {	
				GameObject.Find("Camera").AddComponent( typeof(CameraFade) );
			}
			(GameObject.Find("Camera").GetComponent( typeof(CameraFade) ) as CameraFade).StartFade(new Color(0,0,0,1), 0.5f);
			yield return new WaitForSeconds(0.5f);
			pula_abertura = true;
			StopCoroutine("executar_abertura");
			StopAllCoroutines();
			StartCoroutine(executar_abertura());
		}
	}
	
	void update_lookAt() {
		GameObject.Find("Camera").camera.transform.LookAt(new Vector3(5,0,5));
	}
	
	/// <summary>
	/// Slides the clock in from x −300 to 0 over 0.8 s, and the bottom band from y 650 to 438 after
	/// a 0.2 s delay. The timer and ativo switch on 0.5 s after the slide starts.
	/// </summary>
	public IEnumerator relogio_mostra() {
		iTween.ValueTo(gameObject,iTween.Hash("from",new Rect(-300, 384, 284, 101),"to",new Rect(0, 384, 284, 101),"time",0.8f,"delay",0.0f,"onupdate","tween_relogio","easetype",iTween.EaseType.easeInOutExpo));
		iTween.ValueTo(gameObject,iTween.Hash("from",new Rect(0, 650, gui_tarjapreta.width, gui_tarjapreta.height),"to",new Rect(0, 438, gui_tarjapreta.width, gui_tarjapreta.height),"time",0.8f,"delay",0.2f,"onupdate","tween_tarjapreta","easetype",iTween.EaseType.easeInOutExpo));
		yield return new WaitForSeconds(0.5f);
		tempo_ativo = true;
		ativo = true;
	}
	
	/// <summary>
	/// The reverse slide. It clears tempo_ativo and ativo at once, so the timer stops this frame
	/// and OnGUI starts drawing the pause block.
	/// </summary>
	public void relogio_oculta() {
		tempo_ativo = false;
		ativo = false;
		iTween.ValueTo(gameObject,iTween.Hash("from",new Rect(0, 384, 284, 101),"to",new Rect(-300, 384, 284, 101),"time",0.5f,"delay",0.0f,"onupdate","tween_relogio","easetype",iTween.EaseType.easeInOutExpo));
		iTween.ValueTo(gameObject,iTween.Hash("from",new Rect(0, 438, gui_tarjapreta.width, gui_tarjapreta.height),"to",new Rect(0, 650, gui_tarjapreta.width, gui_tarjapreta.height),"time",0.8f,"delay",0.0f,"onupdate","tween_tarjapreta","easetype",iTween.EaseType.easeInOutExpo));
	}
	
	/// <summary>
	/// abrir 1 opens the menu, 0 closes it, and any other value does nothing. When closing,
	/// abre_relogio_ao_fechar brings back the clock and unpauses. Restart and the level menu pass
	/// false because they leave the scene.
	/// </summary>
	public IEnumerator executar_pause_menu(int abrir, bool abre_relogio_ao_fechar) {
		Debug.Log("opa");
		if (abrir == 1) {
			ativo = false; paused = true;
			relogio_oculta();
			GameObject.Find("MusicManager_Old").SendMessage("call_FadeOutMusic", SendMessageOptions.DontRequireReceiver);
			// Starting positions are set before the tweens, so the first frames draw the pieces
			// off screen rather than at old positions.
			rect_painelcortina_cima = new Rect(0, -350, 800, 391);
			rect_painelcortina_baixo = new Rect(0, 600, 800, 344);
			rect_txt_paused = new Rect(180, -280, gui_txt_paused.width, gui_txt_paused.height);
			rect_bt_resume = new Rect(100, 500, 350, 46);
			rect_bt_restart = new Rect(100, 550, 350, 46);
			rect_bt_backtomenu = new Rect(100, 550, 350, 46);
			
			// The curtain halves bounce in over 0.8 s to y −126 and 254. The title and buttons
			// follow after 0.5 s, each button delayed 0.2 s more than the one before.
			iTween.ValueTo(gameObject,iTween.Hash("from",new Rect(10, -350, 780, 391),"to",new Rect(10, -126, 780, 391),"time",0.8f,"delay",0.0f,"onupdate","tween_painelcortina_cima","easetype",iTween.EaseType.easeOutBounce));
			iTween.ValueTo(gameObject,iTween.Hash("from",new Rect(10, 600, 780, 344),"to",new Rect(10, 254, 780, 344),"time",0.8f,"delay",0.0f,"onupdate","tween_painelcortina_baixo","easetype",iTween.EaseType.easeOutBounce));
			yield return new WaitForSeconds(0.5f);
			iTween.ValueTo(gameObject,iTween.Hash("from",new Rect(240, -280, gui_txt_paused.width, gui_txt_paused.height),"to",new Rect(240, 80, gui_txt_paused.width, gui_txt_paused.height),"time",0.5f,"delay",0.0f,"onupdate","tween_txt_paused","easetype",iTween.EaseType.spring));
			iTween.ValueTo(gameObject,iTween.Hash("from",new Rect(234, 500, 350, 46),"to",new Rect(234, 180, 350, 46),"time",0.3f,"delay",0.2f,"onupdate","tween_bt_resume","easetype",iTween.EaseType.spring));
			iTween.ValueTo(gameObject,iTween.Hash("from",new Rect(234, 550, 350, 46),"to",new Rect(234, 280, 350, 46),"time",0.3f,"delay",0.4f,"onupdate","tween_bt_restart","easetype",iTween.EaseType.spring));
			iTween.ValueTo(gameObject,iTween.Hash("from",new Rect(234, 550, 350, 46),"to",new Rect(234, 340, 350, 46),"time",0.3f,"delay",0.6f,"onupdate","tween_bt_backtomenu","easetype",iTween.EaseType.spring));
		  
			// The buttons start accepting clicks only after this wait.
			yield return new WaitForSeconds(0.8f);
			paused_menu_ativo = true;
		}
		if (abrir == 0) {
			paused_menu_ativo = false;
			GameObject.Find("MusicManager_Old").SendMessage("call_FadeInMusic", SendMessageOptions.DontRequireReceiver);
			// Pieces leave in reverse order at 0.1 s steps: back-to-menu first, then restart,
			// resume and the title. The curtains leave after 0.3 s.
			iTween.ValueTo(gameObject,iTween.Hash("from",new Rect(234, 340, 350, 46),"to",new Rect(234, 550, 350, 46),"time",0.2f,"delay",0.0f,"onupdate","tween_bt_backtomenu","easetype",iTween.EaseType.easeInExpo));
			iTween.ValueTo(gameObject,iTween.Hash("from",new Rect(234, 280, 350, 46),"to",new Rect(234, 550, 350, 46),"time",0.2f,"delay",0.1f,"onupdate","tween_bt_restart","easetype",iTween.EaseType.easeInExpo));
			iTween.ValueTo(gameObject,iTween.Hash("from",new Rect(234, 180, 350, 46),"to",new Rect(234, 550, 350, 46),"time",0.2f,"delay",0.2f,"onupdate","tween_bt_resume","easetype",iTween.EaseType.easeInExpo));
			iTween.ValueTo(gameObject,iTween.Hash("from",new Rect(240, 80, gui_txt_paused.width, gui_txt_paused.height),"to",new Rect(240, -280, gui_txt_paused.width, gui_txt_paused.height),"time",0.2f,"delay",0.3f,"onupdate","tween_txt_paused","easetype",iTween.EaseType.easeInExpo));
			yield return new WaitForSeconds(0.3f);
			iTween.ValueTo(gameObject,iTween.Hash("from",new Rect(10, -126, 780, 391),"to",new Rect(10, -450, 780, 391),"time",0.4f,"delay",0.0f,"onupdate","tween_painelcortina_cima","easetype",iTween.EaseType.easeInExpo));
			iTween.ValueTo(gameObject,iTween.Hash("from",new Rect(10, 254, 780, 344),"to",new Rect(10, 600, 780, 344),"time",0.4f,"delay",0.0f,"onupdate","tween_painelcortina_baixo","easetype",iTween.EaseType.easeInExpo));

			// relogio_mostra sets ativo again 0.5 s later, after the 0.4 s curtain slide has
			// ended. The pause block therefore stops drawing only once it is off screen.
			if (abre_relogio_ao_fechar) {
				StartCoroutine(relogio_mostra());
				paused = false;
			}
		}
	}
	
	
	
	
	/// <summary>
	/// Reloads the current scene. If the player is alive, the pause menu is closed first without
	/// restoring the clock.
	/// </summary>
	public IEnumerator executar_restart() {
		Debug.Log("restartando");
		if (!morto) {
			StartCoroutine(executar_pause_menu(0, false));
		}
		if (GameObject.Find("Camera").GetComponent( typeof (CameraFade) ) == false) {	
			GameObject.Find("Camera").AddComponent( typeof(CameraFade) );
		}
		(GameObject.Find("Camera").GetComponent( typeof(CameraFade) ) as CameraFade).StartFade(new Color(0,0,0,1), 0.5f);
		if (morto) {
			yield return new WaitForSeconds(0.0f);
		}
		
		// Reloads the scene by its own name.
		Application.LoadLevel(Application.loadedLevelName);
		if (!morto) {
			StartCoroutine(executar_abertura());
		}
	}
	
	/// <summary>
	/// Fades to black at once, closes the pause menu if the player is alive, and loads "LevelMenu"
	/// 0.8 s later.
	/// </summary>
	public IEnumerator executar_levelmenu() {
		Debug.Log("levelmenu");
		if (GameObject.Find("Camera").GetComponent( typeof (CameraFade) ) == false) {	
			GameObject.Find("Camera").AddComponent( typeof(CameraFade) );
		}
		(GameObject.Find("Camera").GetComponent( typeof(CameraFade) ) as CameraFade).StartFade(new Color(0,0,0,1), 0f);
		if (!morto) {
			StartCoroutine(executar_pause_menu(0, false));
		}
		yield return new WaitForSeconds(0.8f); 
		Application.LoadLevel("LevelMenu");
	}
	
	/// <summary>
	/// Death sequence. It stops the timer, narrows the gameplay camera's view to 10 and shakes the
	/// flying camera. The player is hidden, and then the view switches to the flying camera.
	/// Finally the lose title and buttons slide in over a partial black fade.
	/// </summary>
	public IEnumerator executar_morte() {
		ativo = false;
		relogio_oculta();
		iTween.ValueTo(gameObject,iTween.Hash("from",GameObject.Find("Camera").camera.fieldOfView,"to",10,"time",1f,"delay",0.0f,"onupdate","tween_camera_fov","easetype",iTween.EaseType.easeInOutExpo));
		iTween.ValueTo(gameObject,iTween.Hash("from",GameObject.Find("Camera").camera.fieldOfView,"to",10,"time",1f,"delay",0.0f,"onupdate","tween_camera_fov","easetype",iTween.EaseType.easeInOutExpo));
		// Stops every iTween running on the player.
		iTween.Stop(GameObject.FindGameObjectWithTag("Player"));
		iTween.ShakePosition(GameObject.Find("CameraVoadora"), iTween.Hash("time", 0.4f, "amount", new Vector3(0.1f,0.1f,0.1f)));
		yield return new WaitForSeconds(0.5f);
		// The player disappears 0.5 s after the shake starts.
		GameObject.FindGameObjectWithTag("Player").renderer.enabled = false;
		yield return new WaitForSeconds(0.5f);
		(GameObject.Find("CameraVoadora").GetComponent( typeof (CameraVoadora) ) as CameraVoadora).Voando = false;
		(GameObject.Find("CameraVoadora").GetComponent( typeof (CameraVoadora) ) as CameraVoadora).LookAt_pos = GameObject.FindGameObjectWithTag("Player").transform.position;
		(GameObject.Find("CameraVoadora").GetComponent( typeof (CameraVoadora) ) as CameraVoadora).LookAt = true;
		// The flying camera takes over with a field of view of 15 and moves to (30, 5, −10) over 2
		// s.
		GameObject.Find("CameraVoadora").camera.fieldOfView = 15;
		iTween.MoveTo(GameObject.Find("CameraVoadora") ,iTween.Hash("time",2,"position",new Vector3(30, 5f, -10f),"easetype",iTween.EaseType.easeOutSine));
		GameObject.Find("Camera").camera.enabled = false;
		GameObject.Find("CameraVoadora").camera.enabled = true;
		DestroyObject(GameObject.Find("Sombra"));
		Debug.Log("***************");
		Debug.Log("FIIIIM DE JOGO");
		Debug.Log("***************");
		// From here on, Update keeps moving the flying camera and OnGUI shows the death screen.
		morto = true;
		yield return new WaitForSeconds(2f);
		// Two seconds later the lose title and then the retry and quit buttons slide in from x
		// −300, with the buttons delayed 0.3 s and 0.5 s.
		iTween.ValueTo(gameObject,iTween.Hash("from",new Rect(-300, 130, 400, 73),"to",new Rect(210, 130, 400, 73),"time",0.8f,"delay",0.0f,"onupdate","tween_txt_lose","easetype",iTween.EaseType.easeOutBack));
		iTween.ValueTo(gameObject,iTween.Hash("from",new Rect(-300, 240, 350, 46),"to",new Rect(225, 240, 350, 46),"time",0.5f,"delay",0.3f,"onupdate","tween_bt_retry","easetype",iTween.EaseType.easeOutBack));
		iTween.ValueTo(gameObject,iTween.Hash("from",new Rect(-300, 300, 350, 46),"to",new Rect(225, 300, 350, 46),"time",0.5f,"delay",0.5f,"onupdate","tween_bt_quit","easetype",iTween.EaseType.easeOutBack));
		if (!(GameObject.Find("CameraVoadora").GetComponent( typeof (CameraFade) ))) {
			GameObject.Find("CameraVoadora").AddComponent( typeof(CameraFade) );
		}
		(GameObject.Find("CameraVoadora").GetComponent( typeof(CameraFade) ) as CameraFade).StartFade(new Color(0,0,0,0.6f), 4f);

		// PlayOneShot with a volume scale of 5.
		GameObject.FindGameObjectWithTag("Player").audio.PlayOneShot(sound_morte, 5f);  // Som de final de jogo
	}
	
	public IEnumerator executar_jogoconcluido() {
		ativo = false;
		yield return new WaitForSeconds(0.3f);
		// Destroys the Player component so that script stops running. The player object then
		// floats 15 units up and shrinks to nothing in 0.5 s before the next scene loads.
		Destroy(GameObject.FindGameObjectWithTag("Player").GetComponent( typeof (Player) ) as Player);
		Vector3 Player_pos = GameObject.FindGameObjectWithTag("Player").transform.position;
		iTween.MoveTo(GameObject.FindGameObjectWithTag("Player"),iTween.Hash("time",0.5f,"position", new Vector3(Player_pos.x, Player_pos.y+15, Player_pos.z),"easetype",iTween.EaseType.easeInSine));
		iTween.ScaleTo(GameObject.FindGameObjectWithTag("Player"), iTween.Hash("time",0.5f,"scale",new Vector3(0f, 0f, 0f)));
		yield return new WaitForSeconds(1f); 
		Application.LoadLevel("Fim");
		Debug.Log("***************");
		Debug.Log("FIIIIM DE JOGO");
	}
	
	public IEnumerator executar_gravarpontos() {
		// For scene "level_2-3", Substring(6, 9 − 6) gives "2-3", so the key is "tempo_level_2-3".
		// SetFloat overwrites any earlier time stored for that level.
		PlayerPrefs.SetFloat("tempo_level_" + Application.loadedLevelName.Substring(6, Application.loadedLevelName.Length - 6), tempo);
		
		ativo = false;
		yield return new WaitForSeconds(0.3f);
		Destroy(GameObject.FindGameObjectWithTag("Player").GetComponent( typeof (Player) ) as Player);
		Vector3 Player_pos = GameObject.FindGameObjectWithTag("Player").transform.position;
		iTween.MoveTo(GameObject.FindGameObjectWithTag("Player"),iTween.Hash("time",2f,"delay",0,"position", new Vector3(Player_pos.x, Player_pos.y+35, Player_pos.z),"easetype",iTween.EaseType.easeInSine));
		iTween.ScaleTo(GameObject.FindGameObjectWithTag("Player"), iTween.Hash("time",1f,"delay",0.2f,"scale",new Vector3(0f, 0f, 0f)));
		yield return new WaitForSeconds(2f); 

		// Counts saved level times for worlds 1–6 and levels 1–6. The ending scene "fim" loads
		// only when all 36 keys exist; keys outside that range are not counted.
		int levelCount = 0;
		for (int vMundo = 1; vMundo < 7; vMundo++)
				for (int vLevel = 1; vLevel < 7; vLevel++) {
					if (PlayerPrefs.HasKey("tempo_level_" + vMundo + "-" + vLevel)) {
						levelCount++;
					}
				}
		if (levelCount == 36) {
			Application.LoadLevel("fim");
		} else {
			Application.LoadLevel("LevelMenu");
		}
		yield return true;
	}
	
	/// <summary>
	/// Draws every screen in one pass each GUI event. Later draws appear over earlier ones, so the
	/// pause and ending blocks cover the clock.
	/// </summary>
	void OnGUI() {
		int minimumWidth = 800;
		int minimumHeight = 480;
				
		Matrix4x4 oldMatrix = GUI.matrix;
		// Scales the GUI so every Rect in this method uses an 800×480 space. On a 1280×720 screen,
		// x is scaled by 1.6 and y by 1.5.
		Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero,Quaternion.identity,new Vector3(1.0f * Screen.width/minimumWidth, 1.0f * Screen.height/minimumHeight, 1.0f));
		GUI.matrix = matrix;
		
		// GUI menu
		if (!GameObject.Find("Camera").camera.enabled) {
			GUI.color = Color.black;
			GUI.DrawTexture(new Rect(0, 0, 800, 60), tarja_preta);
			GUI.color = new Color(0.2f, 0.2f, 0.2f, 0.6f);
			if (escreve_textolevel) {
				font_quadrangle.fontSize = 24;
				GUI.DrawTexture(new Rect(0, 224, 800, 32), tarja_preta);
				GUI.color = new Color(1, 1, 1, 1);
				font_quadrangle.alignment = TextAnchor.MiddleCenter;
            	// For "level_2-3", Substring(6, 1) is "2" and Substring(8, 1) is "3", giving
            	// "Level 2-3". Only one character is read for each number.
            	GUI.Label(new Rect(0, 227, 800, 30), "Level " + Application.loadedLevelName.Substring(6, 1) + "-" + Application.loadedLevelName.Substring(8, 1), font_quadrangle);
				font_aeromatics16.alignment = TextAnchor.MiddleCenter;
				if (Application.loadedLevelName == "cenario1" ||  Application.loadedLevelName == "cenario2" || Application.loadedLevelName == "cenario3")
					GUI.Label(new Rect(0, 314, 800, 40), "Touch to move the ball!", font_aeromatics16);
			}
			GUI.color = Color.black;
			GUI.DrawTexture(new Rect(0, 420, 800, 60), tarja_preta);
		}
		
		// GUI morreu
		if (morto) {
			// The death buttons appear only while the flying camera exists and is shown.
			if (GameObject.Find("CameraVoadora") && GameObject.Find("CameraVoadora").camera.enabled) {
						GUI.color = Color.white;	
						GUI.depth = -1000;
						GUIStyle botaorestartmorte = new GUIStyle();
						botaorestartmorte.normal.background = gui_bt_retry0;
						botaorestartmorte.hover.background = gui_bt_retry1;
						
						GUIStyle botaoquitmorte = new GUIStyle();
						botaoquitmorte.normal.background = gui_bt_quit0;
						botaoquitmorte.hover.background = gui_bt_quit1;
						
						// Retry goes through executar_restart. Quit loads "LevelMenu" directly,
						// with no fade.
						if (GUI.Button(rect_bt_retry, "", botaorestartmorte)) {
							Debug.Log ("retry");
							StartCoroutine(executar_restart());
						}
						if (GUI.Button(rect_bt_quit, "", botaoquitmorte)) {
							Application.LoadLevel("LevelMenu");
						}
						GUI.DrawTexture(rect_txt_lose, gui_txt_lose);
			}
		}
		
		// GUI relogio
		if (GUI.Button(rect_relogio, "",gui_style_relogio)) {
			StartCoroutine(executar_pause_menu(1, true));
		}
		
		if (tempo_bonus < 0) { tempo_bonus = 0; } else { tempo_bonus = tempo_limite - tempo; }
		font_quadrangle.normal.textColor = new Color(1, 1, 1);
		if (tempo_bonus == 0) {
			font_aeromatics16.normal.textColor = new Color(0, 0, 0);
		} else {
			font_aeromatics16.normal.textColor = new Color(0, 0, 0);
		}
		font_aeromatics32.normal.textColor = Color.black;
		
		// Shows whole minutes and seconds in the large font, with two fraction digits in the small
		// font 130 units to the right. Both positions follow rect_relogio, so they slide with the
		// clock.
		GUI.Label(new Rect(rect_relogio.x + 90, rect_relogio.y + 45, 300, 40), ConvSecToTime(tempo), font_aeromatics32);
		font_aeromatics16.alignment = TextAnchor.UpperLeft;
		GUI.Label(new Rect(rect_relogio.x + 220, rect_relogio.y + 56, 300, 20), "." + ConvMillisToTime(tempo), font_aeromatics16);
		// Public copy of the displayed time, updated every GUI event.
		tempoDebug =ConvSecToTime(tempo);
		
		// GUI pause
		if (!ativo) {
			GUI.color = Color.white;
			GUIStyle botaoresume = new GUIStyle();
			botaoresume.normal.background = gui_bt_resume0;
			botaoresume.hover.background = gui_bt_resume1;
			
			GUIStyle botaorestart = new GUIStyle();
			botaorestart.normal.background = gui_bt_restart0;
			botaorestart.hover.background = gui_bt_restart1;

			GUIStyle botaobacktomenu = new GUIStyle();
			botaobacktomenu.normal.background = gui_bt_backtomenu0;
			botaobacktomenu.hover.background = gui_bt_backtomenu1;
			
			GUI.DrawTexture(rect_painelcortina_cima, gui_painelcortina_cima);
			GUI.DrawTexture(rect_painelcortina_baixo, gui_painelcortina_baixo);
			GUI.DrawTexture(rect_txt_paused, gui_txt_paused);
			// GUI.Button is evaluated first, so the button is always drawn, but a click acts only
			// once paused_menu_ativo is true.
			if (GUI.Button(rect_bt_resume, "", botaoresume) && paused_menu_ativo) {
					StartCoroutine(executar_pause_menu(0, true));
			}
			if (GUI.Button(rect_bt_restart, "", botaorestart) && paused_menu_ativo) {
					StartCoroutine(executar_restart());
			}
			if (GUI.Button(rect_bt_backtomenu, "", botaobacktomenu) && paused_menu_ativo) {
				StartCoroutine(executar_levelmenu());
			}
		}
		
		// Fim do jogo
		if (fim) {
			// The ending scene shows the same letterbox bands, with "FIM" in the middle band.
			GUI.color = Color.black;
			GUI.DrawTexture(new Rect(0, 0, 800, 60), tarja_preta);
			GUI.color = new Color(0.2f, 0.2f, 0.2f, 0.6f);
			GUI.DrawTexture(new Rect(0, 224, 800, 32), tarja_preta);
			GUI.color = new Color(1, 1, 1, 0.8f);
			GUI.Label(new Rect(360, 224, 800, 40), "FIM", font_quadrangle);
			GUI.color = Color.black;
			GUI.DrawTexture(new Rect(0, 420, 800, 60), tarja_preta);
		}
	}
	
	void Update() {
		if (!pula_abertura) {
			// Before the opening is done, a held mouse button or exactly one touch starts the
			// skip.
			if (Input.GetMouseButton(0) || Input.touchCount == 1) {
				StartCoroutine(pular_abertura());
			}
		}
		
		// iTween adds a component to the object it animates, so a missing one means the last move
		// has ended. A new move then heads to a random point with x in 0–40, y 10 and z in −40–0,
		// lasting 8–16 s after a 2–3 s delay.
		if (morto && GameObject.Find("CameraVoadora").camera.enabled && GameObject.Find("CameraVoadora").GetComponent(typeof(iTween)) == false) {
			iTween.MoveTo(GameObject.Find("CameraVoadora"),iTween.Hash("time", Random.value * 8 + 8,"delay",Random.value + 2,"position",new Vector3(Random.value*40, 10, Random.value*-40),"easetype",iTween.EaseType.easeInOutSine));
		}
		// Example: pausing at tempo 10 when Time.time is 50 sets tempo_delay to 40. At Time.time
		// 60, still stopped, it becomes 50. On resume, tempo = 60 − 50 = 10, so paused time is not
		// counted.
		if (tempo_ativo & ativo & !paused) {
			tempo = Time.time - tempo_delay;
		} else {
			tempo_delay = Time.time - tempo;
		}
	}
	
	// Funções globais
	
	//convert to Min:Sec
	//note: doesn't work properly on negative values
	public string ConvSecToTime (float segundos) {
        // Example: 125.7 s gives sec 5 and min 2, shown as "02:05". Minutes wrap at 60, so 3725 s
        // also shows "02:05".
        int sec = Mathf.FloorToInt(segundos % 60); 
        int tmp_min = Mathf.FloorToInt(segundos / 60);
        int min = Mathf.FloorToInt(tmp_min % 60);
		// Prefixes "0" and keeps the last two characters, so 5 becomes "05" and 12 goes "012" →
		// "12".
		string result = ("0" + min.ToString()).Substring(("0" + min.ToString()).Length - 2, 2) + ":" + ("0" + sec.ToString()).Substring(("0" + sec.ToString()).Length - 2, 2);
		return result;
	}
	
	public string ConvMillisToTime (float tempo) {
		// Invariant culture keeps '.' as the separator on any device locale. The first two digits
		// after the point are kept and padded with zeros, without rounding: 12.3 → "30", 12.345 →
		// "34". A whole number such as 12 has no point and gives "00".
		string[] str = tempo.ToString(System.Globalization.CultureInfo.InvariantCulture).Split(new char[]{'.'});
		string result = "00";
		if (str.Length > 1) {
			result = (str[1] + "00").Substring(0, 2);
		} else {
			result = "00";
		}
		return result;
	}
	
}
