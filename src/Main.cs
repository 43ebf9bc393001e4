/*
 * Builds the title screen. Start loads textures and fonts from Resources, starts the fade-in and
 * intro sounds, and launches iTween value tweens. The onupdate callbacks of those tweens write the
 * Rect fields that OnGUI draws from every frame. OnGUI scales an 800x480 layout to the screen and
 * shows either the menu buttons or a yes/no prompt, switched by tela_confirma. Start and OnGUI
 * both check a 6x6 grid of PlayerPrefs time keys. Any hit adds a load button and makes the
 * new-game button ask before menu_newgame wipes PlayerPrefs and loads LevelMenu.
 */
using UnityEngine;
using System.Collections;

public class Main : MonoBehaviour {
	
	/// <summary>
	/// menu_newgame writes this to the PlayerPrefs key num_levels right after DeleteAll, so it
	/// becomes the stored level count of every new game.
	/// </summary>
	public int num_levels;
	
	Texture2D gui_bg1;
	Rect rect_bg1;
	
	Texture2D gui_logo1;
	/// <summary>
	/// The logo, panel and button Rects are written only by the tween callbacks at the bottom, so
	/// they keep their default zero size, and draw nothing, until the first onupdate after each
	/// tween's delay.
	/// </summary>
	Rect rect_logo1;
	
	Texture2D gui_painel1;
	Rect rect_painel1;
	
	/// <summary>
	/// In each pair, the 0 texture is the normal background and the 1 texture is the hover
	/// background of the button style built in OnGUI.
	/// </summary>
	Texture2D gui_bt_newgame0;
	Texture2D gui_bt_newgame1;
	Rect rect_bt_newgame;
	
	Texture2D gui_bt_loadgame0;
	Texture2D gui_bt_loadgame1;
	Rect rect_bt_loadgame;
	
	Texture2D gui_bt_ranking0;
	Texture2D gui_bt_ranking1;
	Rect rect_bt_ranking;
	
	Texture2D gui_bt_yes0;
	Texture2D gui_bt_yes1;
	Texture2D gui_bt_no0;
	Texture2D gui_bt_no1;
	
	Texture2D credits;
	
	public AudioClip sound_bthover;
	public AudioClip sound_btclick;
	public AudioClip sound_move;
	public AudioClip sound_JanelaEntrada;
	
	string sound_last;
	
	/// <summary>
	/// When true, OnGUI draws the confirmation prompt instead of the menu; the new-game button sets
	/// it only when saves exist, and the no button clears it.
	/// </summary>
	bool tela_confirma = false;
	
	GUIStyle font_quadrangle = new GUIStyle();
	GUIStyle font_aeromatics = new GUIStyle();
	
	void Start () 
	{
		// ORIENTAÇÃO DA TELA
		Screen.orientation = ScreenOrientation.Landscape;
		
		// tocar sons:
		audio.PlayOneShot(sound_JanelaEntrada,2.0f);
		// The coroutine plays the move sound at 0.8 s and again at 1.4 s, while the panel tween
		// has a 1.0 s delay and the logo tween a 1.5 s delay.
		StartCoroutine(playsounds());
		
		// puxar eixos do centro:
		gui_painel1 = Resources.Load("GUI/gui_painel1", typeof(Texture2D)) as Texture2D;
		gui_logo1 = Resources.Load("GUI/gui_logo1", typeof(Texture2D)) as Texture2D;
		
		// puxar elementos da tela:
		gui_bg1 = Resources.Load("GUI/gui_bg1", typeof(Texture2D)) as Texture2D;
		
		gui_bt_newgame0 = Resources.Load("GUI/gui_bt_newgame0", typeof(Texture2D)) as Texture2D;
		gui_bt_newgame1 = Resources.Load("GUI/gui_bt_newgame1", typeof(Texture2D)) as Texture2D;
		
		gui_bt_loadgame0 = Resources.Load("GUI/gui_bt_loadgame0", typeof(Texture2D)) as Texture2D;
		gui_bt_loadgame1 = Resources.Load("GUI/gui_bt_loadgame1", typeof(Texture2D)) as Texture2D;
		
		gui_bt_ranking0 = Resources.Load("GUI/gui_bt_ranking0", typeof(Texture2D)) as Texture2D;
		gui_bt_ranking1 = Resources.Load("GUI/gui_bt_ranking1", typeof(Texture2D)) as Texture2D;
		
		gui_bt_yes0 = Resources.Load("GUI/gui_bt_yes0", typeof(Texture2D)) as Texture2D;
		gui_bt_yes1 = Resources.Load("GUI/gui_bt_yes1", typeof(Texture2D)) as Texture2D;

		gui_bt_no0 = Resources.Load("GUI/gui_bt_no0", typeof(Texture2D)) as Texture2D;
		gui_bt_no1 = Resources.Load("GUI/gui_bt_no1", typeof(Texture2D)) as Texture2D;	
		
		credits = Resources.Load("GUI/gui_credits", typeof(Texture2D)) as Texture2D;	

		// FONTES
		font_quadrangle.font = Resources.Load("Fonts/quadrangle11", typeof(Font)) as Font;
		font_quadrangle.normal.textColor = Color.white;
	    
		font_aeromatics.font = Resources.Load("Fonts/aeromatics16", typeof(Font)) as Font;
		font_aeromatics.normal.textColor = Color.white;
		
		// fade in - inicio:
		(GetComponent(typeof (CameraFade)) as CameraFade).StartFade (new Color(0, 0, 0, 1), 0);
		(GetComponent(typeof (CameraFade)) as CameraFade).StartFade (new Color(0, 0, 0, 0), 3);
		
		// animacoes transicao:
		iTween.ValueTo(this.gameObject, iTween.Hash("from", new Rect(55, -380, 700, 391), "to", new Rect(55, 50, 700, 391), "time", 0.6f, "delay", 1.0f, "onupdate", "tween_painel1", "easetype", iTween.EaseType.easeOutBack));
		// The start size is read from the loaded logo texture, so gui_logo1 must already be
		// assigned above this line.
		iTween.ValueTo(this.gameObject, iTween.Hash("from", new Rect(140, -300, gui_logo1.width, gui_logo1.height), "to", new Rect(140, 80, 490, 159), "time", 0.6f, "delay", 1.5f, "onupdate", "tween_logo1", "easetype", iTween.EaseType.easeOutBack));

		// A save counts when a key tempo_level_w-h exists for w and h each in 1..6, because the
		// loops stop at 7; for example, only tempo_level_1-1 present gives a count of 1.
		int count_saved_sessions = 0;
		for(int w = 1; w < 7; w++)
		{
			for(int h = 1; h < 7; h++)
			{
				if(PlayerPrefs.HasKey("tempo_level_" + w + "-" + h))
					count_saved_sessions++;
			}
		}
		
		// With saves, three buttons rise from below the 480-high layout to y 250, 305 and 360, at
		// 0.2 s steps; without saves, only new and ranking rise, to 270 and 330. easeOutBack
		// overshoots the target slightly before settling.
		if(count_saved_sessions > 0)
		{
			iTween.ValueTo(this.gameObject, iTween.Hash("from", new Rect(165, 500, 460, 53), "to", new Rect(165, 250, 460, 53), "time", 0.5f, "delay", 1.8f, "onupdate", "tween_bt_loadgame", "easetype", iTween.EaseType.easeOutBack));
			iTween.ValueTo(this.gameObject, iTween.Hash("from", new Rect(165, 610, 460, 53), "to", new Rect(165, 305, 460, 53), "time", 0.5f, "delay", 2.0f, "onupdate", "tween_bt_newgame", "easetype", iTween.EaseType.easeOutBack));
			iTween.ValueTo(this.gameObject, iTween.Hash("from", new Rect(165, 720, 460, 53), "to", new Rect(165, 360, 460, 53), "time", 0.5f, "delay", 2.2f, "onupdate", "tween_bt_ranking", "easetype", iTween.EaseType.easeOutBack));		
		}
		else
		{
			iTween.ValueTo(this.gameObject, iTween.Hash("from", new Rect(165, 540, 460, 53), "to", new Rect(165, 270, 460, 53), "time", 0.5f, "delay", 1.8f, "onupdate", "tween_bt_newgame", "easetype", iTween.EaseType.easeOutBack));
			iTween.ValueTo(this.gameObject, iTween.Hash("from", new Rect(165, 660, 460, 53), "to", new Rect(165, 330, 460, 53), "time", 0.5f, "delay", 2.0f, "onupdate", "tween_bt_ranking", "easetype", iTween.EaseType.easeOutBack));				
		}


	}
	
	IEnumerator playsounds()
	{
		yield return new WaitForSeconds (0.8f);
		audio.PlayOneShot(sound_move, 0.4f);
		
		yield return new WaitForSeconds (0.6f);
		audio.PlayOneShot(sound_move, 0.4f);
	}
	
	void Update () 
	{
	
	}
	
	void OnGUI()
	{
		Matrix4x4 temp = GUI.matrix;
		
		// The design resolution is 800x480, and the matrix scales each axis separately; on a
		// 1600x960 screen a Rect at x 165 lands at pixel 330.
		int bx = 800;
		int by = 480;
		
		// calculate the scale
		Matrix4x4 newMat = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 ((1.0F * Screen.width) / bx, (1.0F * Screen.height) / by, 1.0F));
		
		// set the scale
		GUI.matrix = newMat;	
		
		GUI.DrawTexture(new Rect(0,0,bx,by), gui_bg1);
		
		// The credits texture is drawn at its native size at a fixed spot near the bottom of the
		// design area.
		GUI.DrawTexture(new Rect(138,442,credits.width,credits.height), credits);			
		
		GUI.DrawTexture(rect_painel1, gui_painel1);
		
		GUI.DrawTexture(rect_logo1, gui_logo1);

		// The styles are rebuilt on every OnGUI call; hover swaps in the second texture of each
		// pair.
		GUIStyle botaonewgame = new GUIStyle();
		botaonewgame.normal.background = gui_bt_newgame0;
		botaonewgame.hover.background = gui_bt_newgame1;
		
		GUIStyle botaoloadgame = new GUIStyle();
		botaoloadgame.normal.background = gui_bt_loadgame0;
		botaoloadgame.hover.background = gui_bt_loadgame1;
		
		GUIStyle botaoranking = new GUIStyle();
		botaoranking.normal.background = gui_bt_ranking0;
		botaoranking.hover.background = gui_bt_ranking1;	
		
		GUIStyle botaoyes = new GUIStyle();
		botaoyes.normal.background = gui_bt_yes0;
		botaoyes.hover.background = gui_bt_yes1;
		
		GUIStyle botaono = new GUIStyle();
		botaono.normal.background = gui_bt_no0;
		botaono.hover.background = gui_bt_no1;		
		
		// The save count is repeated on every OnGUI call, so the set of buttons follows
		// PlayerPrefs as they stand now, not as they stood at Start.
		if(!tela_confirma) 
		{
			int count_saved_sessions = 0;			
			for(int w = 1; w < 7; w++)
			{
				for(int h = 1; h < 7; h++)
				{
					if(PlayerPrefs.HasKey("tempo_level_" + w + "-" + h))
						count_saved_sessions++;
				}
			}
			
			if(count_saved_sessions > 0)
			{
				// The GUIContent text is empty, so only the style background shows; the second
				// string is just the tooltip.
				if(GUI.Button (rect_bt_loadgame, new GUIContent (string.Empty, "load"), botaoloadgame))
				{	
					audio.PlayOneShot(sound_btclick, 1.2f);
					// Loading keeps every saved key and goes straight to the level menu.
					Application.LoadLevel("LevelMenu");			
				}
					
				// When saves exist, new only raises the prompt; nothing is deleted until yes is
				// pressed.
				if(GUI.Button (rect_bt_newgame, new GUIContent (string.Empty, "new"), botaonewgame))
				{	
					audio.PlayOneShot(sound_btclick, 1.2f);
					tela_confirma = true;
				}
				
				if(GUI.Button (rect_bt_ranking, new GUIContent (string.Empty, "ranking2"), botaoranking))
				{	
					audio.PlayOneShot(sound_btclick, 1.2f);
					Application.LoadLevel("ranking");			
				}			
			}
			else
			{
				// With no saves there is nothing to lose, so new starts the wipe and scene change
				// at once.
				if(GUI.Button (rect_bt_newgame, new GUIContent (string.Empty, "new2"), botaonewgame))
				{	
					audio.PlayOneShot(sound_btclick, 1.2f);
					StartCoroutine(menu_newgame());
				}
				
				if(GUI.Button (rect_bt_ranking, new GUIContent (string.Empty, "ranking2"), botaoranking))
				{	
					audio.PlayOneShot(sound_btclick, 1.2f);
					Application.LoadLevel("ranking");			
				}				
			}
		}
		else
		{
			// The black tint applies to the three labels; it is reset to white before the buttons
			// so that they draw with their textures' own colors.
			GUI.color = Color.black;
			font_aeromatics.fontSize = 18;
			font_aeromatics.alignment = TextAnchor.UpperCenter;
			GUI.Label (new Rect (0, 250, 800, 30), "Are you sure you would like", font_aeromatics);
			GUI.Label (new Rect (0, 275, 800, 30), "to delete this saved game", font_aeromatics);
			GUI.Label (new Rect (0, 300, 800, 30), "and start a new one?", font_aeromatics);
			GUI.color = Color.white;
			
			if(GUI.Button (new Rect(265, 340, 120, 54), string.Empty, botaoyes))
			{	
				audio.PlayOneShot(sound_btclick, 1.2f);
				StartCoroutine(menu_newgame());
			}
				
			if(GUI.Button (new Rect(420, 340, 120, 54), string.Empty, botaono))
			{	
				audio.PlayOneShot(sound_btclick, 1.2f);
				
				// The prompt is reachable only when saves exist, so the three buttons are put back
				// at their off-screen starts and slide in again, at 0, 0.2 and 0.4 s, to the same
				// positions Start uses.
				rect_bt_loadgame = new Rect(165, 500, 460, 53);
				rect_bt_newgame = new Rect(165, 610, 460, 53);
				rect_bt_ranking = new Rect(165, 720, 460, 53);
				iTween.ValueTo(this.gameObject, iTween.Hash("from", new Rect(165, 500, 460, 53), "to", new Rect(165, 250, 460, 53), "time", 0.5f, "delay", 0.0f, "onupdate", "tween_bt_loadgame", "easetype", iTween.EaseType.easeOutBack));
				iTween.ValueTo(this.gameObject, iTween.Hash("from", new Rect(165, 610, 460, 53), "to", new Rect(165, 305, 460, 53), "time", 0.5f, "delay", 0.2f, "onupdate", "tween_bt_newgame", "easetype", iTween.EaseType.easeOutBack));
				iTween.ValueTo(this.gameObject, iTween.Hash("from", new Rect(165, 720, 460, 53), "to", new Rect(165, 360, 460, 53), "time", 0.5f, "delay", 0.4f, "onupdate", "tween_bt_ranking", "easetype", iTween.EaseType.easeOutBack));				
				
				tela_confirma = false;
			}
		}
	}
	
	/// <summary>
	/// Fades to black over 0.2 s, deletes every PlayerPrefs key including the tempo_level keys,
	/// stores num_levels and level 1, then changes scene.
	/// </summary>
	public IEnumerator menu_newgame ()
	{
		(GetComponent(typeof (CameraFade)) as CameraFade).StartFade (new Color(0, 0, 0, 1), 0.2f);
		
		// limpa informacoes salvas do jogo - nova partida
		PlayerPrefs.DeleteAll();
		
		// numero de levels na partida:
		PlayerPrefs.SetInt("num_levels", num_levels);
		
		// level inicial - 1:
		PlayerPrefs.SetInt("level", 1);
		
		// The 0.5 s wait lets the 0.2 s fade reach full black before LevelMenu loads.
		yield return new WaitForSeconds (0.5f);
		Application.LoadLevel("LevelMenu");
	}
	
	
	// TWEEN
	void tween_logo1(Rect newCoordinates)
	{
		// iTween calls these by the name given in onupdate, passing the interpolated Rect each
		// frame.
		rect_logo1 = newCoordinates ;
	}
	
	void tween_painel1(Rect newCoordinates)
	{
		rect_painel1 = newCoordinates ;
	}
	
	void tween_bt_newgame(Rect newCoordinates)
	{
		rect_bt_newgame = newCoordinates;
	}
	
	void tween_bt_loadgame(Rect newCoordinates)
	{
		rect_bt_loadgame = newCoordinates;
	}
	
	void tween_bt_ranking(Rect newCoordinates)
	{
		rect_bt_ranking = newCoordinates;
	}

}
