/*
 * A level-select screen for a Unity scene. Start loads textures and fonts from Resources, fades
 * the camera in, and restores currentWorld from PlayerPrefs. Every OnGUI pass scales a fixed
 * 800x480 layout to the screen and draws arrows that step currentWorld between 1 and 6. It then
 * checks the previous world's saved times to decide whether the six levels of the shown world are
 * unlocked. If they are locked, it draws lock icons; if not, it draws level labels, best times and
 * invisible buttons. A button click starts CarregaLevel, which fades out, sets textoLoading so
 * OnGUI paints a black "Loading..." cover, and loads the scene named "level_W-N".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelMenu : MonoBehaviour {

    public int num_levels; 
	public int bonus_total;
	
	// GUI - background gerais
	private Texture2D gui_bg1;
	private Rect rect_bg1;
	
	// GUI - logo 2 - nome do jogo é escondido e depois aparece no topo da tela
	private Texture2D gui_logo2;
	private Rect rect_logo2;
	
	// GUI - painel1
	private Texture2D gui_painel1;
	private Rect rect_painel1;
	
	// GUI - level icone - desbloqueado ou não
	private Texture2D gui_ico_locked;
	private Texture2D gui_ico_unlocked;
	
	/// <summary>
	/// Public, but Start overwrites it with a 1x1 white texture. Tinting that texture through
	/// GUI.color gives both the translucent time strips and the opaque loading cover.
	/// </summary>
	public Texture2D tarja_preta;
	
	// GUI - Mundos
	private Texture2D[] gui_mundo;	
	
	// GUI - Setas
	private Texture2D gui_setaesquerda;
	private Texture2D gui_setadireita;
	/// <summary>
	/// A fresh GUIStyle has no background, so the arrow buttons show only their arrow image.
	/// </summary>
	private GUIStyle style_setas = new GUIStyle();
	
	
	// GUI - Niveis Bottons
	public Texture2D gui_txtSelectLevel;
	private GUIStyle style_bt_level_1;
	private GUIStyle style_bt_level_2;
	private GUIStyle style_bt_level_3;
	private GUIStyle style_bt_level_4;
	private GUIStyle style_bt_level_5;
	private GUIStyle style_bt_level_6;
	private GUIStyle style_bt_level_7;
	private GUIStyle style_bt_level_8;
	/// <summary>
	/// Empty style, so the level buttons are invisible hit areas laid over the drawn tiles.
	/// </summary>
	private GUIStyle bt_mundo = new GUIStyle();

	// style
	private GUIStyle font_quadrangle11 = new GUIStyle();
	private GUIStyle font_quadrangle16 = new GUIStyle();
	private GUIStyle font_quadrangle30 = new GUIStyle();
    private GUIStyle font_aeromatics16 = new GUIStyle();

	// GUI - Botton Back
	private Texture2D gui_bt_menu0;
	private Texture2D gui_bt_menu1;
	
	// SFX

   public AudioClip sound_bthover;
   public AudioClip sound_btclick;
   public AudioClip sound_JanelaEntrada;
   private string sound_last;

	
	// Use this for initialization
	void Start () 
	{
		
	// SFX
		this.audio.PlayOneShot(sound_JanelaEntrada, 2.0f);
		
	// Graficos
		
		// GUI - Gerais	
		gui_painel1 = Resources.Load("GUI/gui_painel1", typeof(Texture2D)) as Texture2D;
		gui_logo2 = Resources.Load("GUI/gui_logo2", typeof(Texture2D)) as Texture2D;
		gui_bg1 = Resources.Load("GUI/gui_bg1", typeof(Texture2D)) as Texture2D;
		
        gui_txtSelectLevel = Resources.Load("GUI/gui_txt_selectlevel", typeof(Texture2D)) as Texture2D;

		gui_setaesquerda = Resources.Load("GUI/seta_esquerda", typeof(Texture2D)) as Texture2D;
		gui_setadireita = Resources.Load("GUI/seta_direita", typeof(Texture2D)) as Texture2D;
		
		// There is one background per world. OnGUI indexes this array with currentWorld-1, so
		// currentWorld must stay in 1..6.
		gui_mundo = new Texture2D[6];
		
		gui_mundo[0] = Resources.Load("GUI/bg_mundo1", typeof(Texture2D)) as Texture2D;
		gui_mundo[1] = Resources.Load("GUI/bg_mundo2", typeof(Texture2D)) as Texture2D;
		gui_mundo[2] = Resources.Load("GUI/bg_mundo3", typeof(Texture2D)) as Texture2D;
		gui_mundo[3] = Resources.Load("GUI/bg_mundo4", typeof(Texture2D)) as Texture2D;
		gui_mundo[4] = Resources.Load("GUI/bg_mundo5", typeof(Texture2D)) as Texture2D;
		gui_mundo[5] = Resources.Load("GUI/bg_mundo6", typeof(Texture2D)) as Texture2D;
		gui_ico_locked = Resources.Load("GUI/ico_locked", typeof(Texture2D)) as Texture2D;			
		gui_ico_unlocked = Resources.Load("GUI/ico_unlocked", typeof(Texture2D)) as Texture2D;
	
		(GetComponent(typeof(CameraFade)) as CameraFade).StartFade(new Color(0, 0, 0, 1), 0f);	
		(GetComponent(typeof(CameraFade)) as CameraFade).StartFade(new Color(0, 0, 0, 0), 1.5f);	
		
		
		// tarja preta
	
		tarja_preta = new Texture2D(1,1);
		// A white pixel lets GUI.color tint it to any colour. Apply uploads the pixel change so it
		// is used when drawn.
		tarja_preta.SetPixel(0,0,Color.white);
		tarja_preta.Apply();
		
		
		
		// GUI -back
		gui_bt_menu0 = Resources.Load("GUI/gui_bt_menu0", typeof(Texture2D)) as Texture2D;
		gui_bt_menu1 = Resources.Load("GUI/gui_bt_menu1", typeof(Texture2D)) as Texture2D;
		

		// Fontes Definitions
		font_quadrangle11.font = Resources.Load("Fonts/quadrangle11", typeof(Font)) as Font;
		font_quadrangle11.normal.textColor = Color.white;
		
		font_quadrangle16.font = Resources.Load("Fonts/quadrangle16", typeof(Font)) as Font;
		font_quadrangle16.normal.textColor = Color.white;
        font_aeromatics16.font = Resources.Load("Fonts/aeromatics16", typeof(Font)) as Font;
        font_aeromatics16.normal.textColor = Color.white;
		
		font_quadrangle30.font = Resources.Load("Fonts/quadrangle30", typeof(Font)) as Font;
	
		// Posicionamento dos elementos GUI
	
		rect_painel1 = new Rect(55, 50, 700, 391);
		// Uses the logo's own pixel size. If "GUI/gui_logo2" fails to load, the `as` cast leaves
		// null and reading width throws here.
		rect_logo2 = new Rect(65, 100, gui_logo2.width, gui_logo2.height);
		
		// The stored world is not range-checked at this point. OnGUI clamps it before it is used
		// as an array index.
		if (PlayerPrefs.HasKey("currentWorld")) {
	    	currentWorld = PlayerPrefs.GetInt("currentWorld");}else{
			currentWorld = 1;
		}
		
		
	}
	
	
	/// <summary>
	/// Plays the click, starts a 0.6 s fade to black, then waits 1 s so the fade finishes before
	/// the scene is replaced.
	/// </summary>
	public IEnumerator load_level(string level){
		
		this.audio.PlayOneShot(sound_btclick, 5.2f);
		(GetComponent(typeof(CameraFade)) as CameraFade).StartFade(new Color(0, 0, 0, 1), .6f);
		
		yield return new WaitForSeconds(1.0f);		
		
		Application.LoadLevel(level);


	}
	
	/// <summary>
	/// Holds the shown world, 1..6. OnGUI's arrow buttons change it and its clamp keeps it in
	/// range.
	/// </summary>
	private int currentWorld;
	/// <summary>
	/// Set only by CarregaLevel. When true, OnGUI draws a full black cover with "Loading..." on top
	/// of everything else.
	/// </summary>
	private bool textoLoading;
	// Update is called once per frame
	void Update () 
	{		
		
	}
	
	
	// User Interface
	
	private void OnGUI ()
	{
		// GUI DEFINED SCALE
		    Matrix4x4 svMat, scaleMat;
            // All rectangles in OnGUI are in this 800x480 reference space.
            int guiWidth = 800;
            int guiHeight = 480;

            svMat = GUI.matrix; 
            
            // Scales the reference space to the real screen per axis. For example, on 1600x960 the
            // scale is (2,2), so the right arrow at x=640 lands at 1600x640/800 = 1280. On
            // 1280x720 the scale is (1.6,1.5), so the layout stretches unevenly.
            scaleMat = Matrix4x4.TRS (Vector3.zero,Quaternion.identity,new Vector3((1.0f*Screen.width)/guiWidth,(1.0f*Screen.height)/guiHeight,1));
            GUI.matrix = scaleMat;
			
		// GUI FUNCTIONS	
		
		GUI.DrawTexture(new Rect(0,0,guiWidth,guiHeight), gui_bg1);
		GUI.DrawTexture(rect_painel1, gui_painel1);

		// Title Level
		Rect rect_txtSelectLevel = new Rect(245, 70, gui_txtSelectLevel.width, gui_txtSelectLevel.height);
		GUI.DrawTexture(rect_txtSelectLevel, gui_txtSelectLevel);


	
		// Styles
		GUI.color = Color.white;
		// The style colours and alignments are reset every pass because later code changes them,
		// such as the loading cover making this font white and centred. Without the reset, those
		// changes would carry over into the next frame.
		font_aeromatics16.normal.textColor = Color.black;
		font_aeromatics16.alignment = TextAnchor.UpperLeft;
        font_quadrangle11.normal.textColor = new Color(0, 0.88f, 0);		// Verde neon
		
		Rect rctMundo;
		
		// Largura da view do mundo.
		Vector2 worldSlideArea = new Vector2(150,0);

		
		// The left arrow is shown only above world 1 and the right arrow only below world 6. A
		// click changes currentWorld within this same pass, so the board drawn below already shows
		// the new world.
		if (currentWorld > 1)
        if (GUI.Button(new Rect(114, 220, gui_setaesquerda.width, gui_setaesquerda.height), gui_setaesquerda, style_setas))
        {
            this.currentWorld--;
        }
		
		if (currentWorld < 6)
        if (GUI.Button(new Rect(640, 220, gui_setadireita.width, gui_setadireita.height), gui_setadireita,style_setas))
        {
        	this.currentWorld++;
        }
		
		// Catches an out-of-range value restored from PlayerPrefs before it indexes gui_mundo.
		if (currentWorld < 1)
			currentWorld = 1;
		if (currentWorld > 6)
			currentWorld = 6;
		
		
		int levels_passed = 0;
		
		// The unlock test looks at the world before the shown one. For world 1 this gives 0, which
		// is raised to 1, but world 1 skips the lock test anyway.
		int worldCheck = currentWorld-1;
		
		if (worldCheck < 1)
			worldCheck = 1;
		
		bool proximoDestravado = false;
		
		// Only whether each key exists counts, not its value. For example, showing world 3 checks
		// "tempo_level_2-1" through "tempo_level_2-6", and all six present unlocks world 3.
		if (PlayerPrefs.HasKey("tempo_level_"+worldCheck+"-1")) {levels_passed++;}
		if (PlayerPrefs.HasKey("tempo_level_"+worldCheck+"-2")) {levels_passed++;}
		if (PlayerPrefs.HasKey("tempo_level_"+worldCheck+"-3")) {levels_passed++;}
		if (PlayerPrefs.HasKey("tempo_level_"+worldCheck+"-4")) {levels_passed++;}
		if (PlayerPrefs.HasKey("tempo_level_"+worldCheck+"-5")) {levels_passed++;}
		if (PlayerPrefs.HasKey("tempo_level_"+worldCheck+"-6")) {levels_passed++;}
		
     		
		if (levels_passed == 6)
			proximoDestravado = true;

		// Top-left corner of the 460x240 world board. Tile columns sit at +30, +168 and +304 from
		// it, and the two rows near +26 and +128.
		Vector2 boardShift = new Vector2(170,140);
		GUI.DrawTexture(new Rect(boardShift.x, boardShift.y, 460, 240), gui_mundo[currentWorld-1]);
		
		// Botton 1
		rctMundo = new Rect(0+worldSlideArea.x, 186-0, 112, 95);
		
		font_quadrangle16.normal.textColor = Color.black;
		
		
		Debug.Log(proximoDestravado);
		// When locked, only lock icons are drawn, each shifted 28 right inside its tile. No level
		// buttons are created, so nothing can be started.
		if(!proximoDestravado && currentWorld != 1) {
			
			GUI.Label(new Rect(boardShift.x+30+28,boardShift.y+30,gui_ico_locked.width,gui_ico_locked.height), gui_ico_locked);
			GUI.Label(new Rect(boardShift.x+168+28,boardShift.y+30,gui_ico_locked.width,gui_ico_locked.height), gui_ico_locked);
			GUI.Label(new Rect(boardShift.x+304+28,boardShift.y+30,gui_ico_locked.width,gui_ico_locked.height), gui_ico_locked);
			GUI.Label(new Rect(boardShift.x+30+28,boardShift.y+133,gui_ico_locked.width,gui_ico_locked.height), gui_ico_locked);
			GUI.Label(new Rect(boardShift.x+168+28,boardShift.y+133,gui_ico_locked.width,gui_ico_locked.height), gui_ico_locked);
			GUI.Label(new Rect(boardShift.x+304+28,boardShift.y+133,gui_ico_locked.width,gui_ico_locked.height), gui_ico_locked);
		
		} else {
			
		// Unlocked branch: each of the six tiles gets a large "W-N" label, plus a time strip if a
		// time is saved for it.
		font_quadrangle11.alignment = TextAnchor.UpperCenter;
		font_quadrangle11.normal.textColor = Color.yellow;
		font_quadrangle30.alignment = TextAnchor.UpperCenter;
		
		GUI.Label (new Rect(boardShift.x+30, boardShift.y+50, 118, 38), currentWorld+"-1"   , font_quadrangle30);
			// The strip is a 50%-alpha black bar behind the time text. GUI.color is set back to
			// white right after, so the following text is not tinted.
			if (PlayerPrefs.HasKey("tempo_level_"+currentWorld+"-1")) {
				
				GUI.color = new Color(0, 0, 0, 0.5f);
				GUI.DrawTexture(new Rect(boardShift.x+30, boardShift.y+86, 122, 18), tarja_preta);
				GUI.color = Color.white;
		
				// Builds "mm:ss:cc" from one stored float of seconds. For example, 75.5 becomes
				// "01:15", then ":", then "50", giving "01:15:50".
				GUI.Label(new Rect(boardShift.x+30, boardShift.y+88, 122, 15), (ConvSecToTime(PlayerPrefs.GetFloat("tempo_level_"+currentWorld+"-"+1)))+":"+(ConvMillisToTime(PlayerPrefs.GetFloat("tempo_level_"+currentWorld+"-"+1))), font_quadrangle11);
			}

		
		// Botton 2
		GUI.Label (new Rect(boardShift.x+168, boardShift.y+50, 118, 38), currentWorld+"-2"   , font_quadrangle30);
			// Tiles 2 to 6 repeat the same pattern. Only the column offset (30, 168, 304) and the
			// row offsets (50/86/88 top, 152/188/190 bottom) change.
			if (PlayerPrefs.HasKey("tempo_level_"+currentWorld+"-2")) {
				
				GUI.color = new Color(0, 0, 0, 0.5f);
				GUI.DrawTexture(new Rect(boardShift.x+168, boardShift.y+86, 122, 18), tarja_preta);
				GUI.color = Color.white;
		
				GUI.Label(new Rect(boardShift.x+168, boardShift.y+88, 122, 15), (ConvSecToTime(PlayerPrefs.GetFloat("tempo_level_"+currentWorld+"-"+2)))+":"+(ConvMillisToTime(PlayerPrefs.GetFloat("tempo_level_"+currentWorld+"-"+2))), font_quadrangle11);
			}
		
		// Botton 3
		GUI.Label (new Rect(boardShift.x+304, boardShift.y+50, 118, 38), currentWorld+"-3"   , font_quadrangle30);
			if (PlayerPrefs.HasKey("tempo_level_"+currentWorld+"-3")) {
				
				GUI.color = new Color(0, 0, 0, 0.5f);
				GUI.DrawTexture(new Rect(boardShift.x+304, boardShift.y+86, 122, 18), tarja_preta);
				GUI.color = Color.white;
		
				GUI.Label(new Rect(boardShift.x+304, boardShift.y+88, 122, 15), (ConvSecToTime(PlayerPrefs.GetFloat("tempo_level_"+currentWorld+"-"+3)))+":"+(ConvMillisToTime(PlayerPrefs.GetFloat("tempo_level_"+currentWorld+"-"+3))), font_quadrangle11);
			}
		
		// Botton 4
		GUI.Label (new Rect(boardShift.x+30, boardShift.y+152, 118, 38), currentWorld+"-4"   , font_quadrangle30);
			if (PlayerPrefs.HasKey("tempo_level_"+currentWorld+"-4")) {
				
				GUI.color = new Color(0, 0, 0, 0.5f);
				GUI.DrawTexture(new Rect(boardShift.x+30, boardShift.y+188, 122, 18), tarja_preta);
				GUI.color = Color.white;
		
				GUI.Label(new Rect(boardShift.x+30, boardShift.y+190, 122, 15), (ConvSecToTime(PlayerPrefs.GetFloat("tempo_level_"+currentWorld+"-"+4)))+":"+(ConvMillisToTime(PlayerPrefs.GetFloat("tempo_level_"+currentWorld+"-"+4))), font_quadrangle11);
			}
		
		// Botton 5
		GUI.Label (new Rect(boardShift.x+168, boardShift.y+152, 118, 38), currentWorld+"-5"   , font_quadrangle30);
			if (PlayerPrefs.HasKey("tempo_level_"+currentWorld+"-5")) {
				
				GUI.color = new Color(0, 0, 0, 0.5f);
				GUI.DrawTexture(new Rect(boardShift.x+168, boardShift.y+188, 122, 18), tarja_preta);
				GUI.color = Color.white;
		
				GUI.Label(new Rect(boardShift.x+168, boardShift.y+190, 122, 15), (ConvSecToTime(PlayerPrefs.GetFloat("tempo_level_"+currentWorld+"-"+5)))+":"+(ConvMillisToTime(PlayerPrefs.GetFloat("tempo_level_"+currentWorld+"-"+5))), font_quadrangle11);
			}
		
		// Botton 6
		GUI.Label (new Rect(boardShift.x+304, boardShift.y+152, 118, 38), currentWorld+"-6"   , font_quadrangle30);
			if (PlayerPrefs.HasKey("tempo_level_"+currentWorld+"-6")) {
				
				GUI.color = new Color(0, 0, 0, 0.5f);
				GUI.DrawTexture(new Rect(boardShift.x+304, boardShift.y+188, 122, 18), tarja_preta);
				GUI.color = Color.white;
			
			
			GUI.Label(new Rect(boardShift.x+304, boardShift.y+190, 122, 15), (ConvSecToTime(PlayerPrefs.GetFloat("tempo_level_"+currentWorld+"-"+6)))+":"+(ConvMillisToTime(PlayerPrefs.GetFloat("tempo_level_"+currentWorld+"-"+6))), font_quadrangle11);
				}
		
		
		// Main route to levels
		
		if (GUI.Button(new Rect(boardShift.x+30 , boardShift.y+26 ,122,88), string.Empty,bt_mundo)) {StartCoroutine(CarregaLevel("level_"+currentWorld+"-1"));}
		if (GUI.Button(new Rect(boardShift.x+168, boardShift.y+26 ,122,88), string.Empty,bt_mundo)) {StartCoroutine(CarregaLevel("level_"+currentWorld+"-2"));}
		if (GUI.Button(new Rect(boardShift.x+304, boardShift.y+26 ,122,88), string.Empty,bt_mundo)) {StartCoroutine(CarregaLevel("level_"+currentWorld+"-3"));}
		if (GUI.Button(new Rect(boardShift.x+30 , boardShift.y+128,122,88), string.Empty,bt_mundo)) {StartCoroutine(CarregaLevel("level_"+currentWorld+"-4"));}
		if (GUI.Button(new Rect(boardShift.x+168, boardShift.y+128,122,88), string.Empty,bt_mundo)) {StartCoroutine(CarregaLevel("level_"+currentWorld+"-5"));}
		if (GUI.Button(new Rect(boardShift.x+304, boardShift.y+128,122,88), string.Empty,bt_mundo)) {StartCoroutine(CarregaLevel("level_"+currentWorld+"-6"));}
		}
		
		// GUI - Botton Back
		GUIStyle botaomenu = new GUIStyle();
		// The normal and hover backgrounds swap the back button's image when the pointer is over
		// it.
		botaomenu.normal.background = gui_bt_menu0;
		botaomenu.hover.background = gui_bt_menu1;
		GUI.color = Color.white;
		// Goes straight to the scene "Main" with the click sound and no fade. "bt_main" is only
		// the tooltip of the content.
		if (GUI.Button(new Rect(220,412,350,50),new GUIContent("","bt_main"),botaomenu)) {
			this.audio.PlayOneShot(sound_btclick, 5.2f);
			Application.LoadLevel("Main");
		}
			
		font_quadrangle11.normal.textColor = Color.black;
        GUI.Label(new Rect(240, 386, 460, 24), "Make as fast as you can!",font_aeromatics16);
	
	
		// Full negro fill for transitions
		if (textoLoading){
			
			// Drawn last in OnGUI so it covers the whole 800x480 area above all other elements.
			GUI.color = Color.black;
			GUI.DrawTexture(new Rect(0, 0, guiWidth, guiHeight), tarja_preta);
			GUI.color = Color.white;
			
			// These style changes are undone at the top of the next pass.
			font_aeromatics16.normal.textColor = Color.white;
			font_aeromatics16.alignment = TextAnchor.MiddleCenter;
			GUI.Label(new Rect(0, 0, guiWidth, guiHeight), "Loading...", font_aeromatics16);
		
		}
	}
	/// <summary>
	/// Fades to black over 1 s and waits 0.8 s, then turns on the GUI loading cover. It clears the
	/// CameraFade overlay to transparent and loads the scene while the black GUI cover keeps the
	/// screen dark.
	/// </summary>
	private IEnumerator CarregaLevel(string level){
		
		
					(GetComponent(typeof(CameraFade)) as CameraFade).StartFade(new Color(0, 0, 0, 1), 1f);
			yield return new WaitForSeconds(.8f);
		
		textoLoading = true;
		
		
		(GetComponent(typeof(CameraFade)) as CameraFade).SetScreenOverlayColor(new Color(0,0,0,0)); 
		
			Application.LoadLevel(level);
		
	
	}

	/// <summary>
	/// Replaces the whole rectangle in one step; there is no interpolation here.
	/// </summary>
	private void tween_logo2(Rect newCoordinates) {
		rect_logo2 = newCoordinates;
	}
	
	private void tween_painel1(Rect newCoordinates) {
		rect_painel1 = newCoordinates;
	}
	
	
	/// <summary>
	/// Formats whole minutes and seconds as "mm:ss", dropping hours: 3725 s gives m1 = 62, m2 = 2
	/// and s1 = 5, so the result is "02:05". Fractions of a second are dropped by FloorToInt.
	/// </summary>
	private string ConvSecToTime(float segundos){			
			// Segundos
			int s1 = Mathf.FloorToInt(segundos % 60);
			// Minutos
			int m1 = Mathf.FloorToInt(segundos / 60);
			int m2 = Mathf.FloorToInt(m1  % 60);
				
			// Two-digit padding: prefix "0" and keep the last two characters, so "7" becomes "07"
			// and "12" becomes "012" and then "12".
			string s2 = ("0" + m2.ToString()).Substring(("0" + m2.ToString()).Length-2,2);
			string s3 = ("0" + s1.ToString()).Substring(("0" + s1.ToString()).Length-2,2);
				
				return s2+":"+s3;
		}
	
	/// <summary>
	/// Returns the first two digits after the decimal point, truncated rather than rounded.
	/// Invariant culture makes '.' the separator on every locale.
	/// </summary>
	private string ConvMillisToTime (float tempo) {
		
			string[] tempoConv = tempo.ToString(System.Globalization.CultureInfo.InvariantCulture).Split('.');
			
			string convMil = "00";
			
			
			
			if (tempoConv.Length > 1) {
					// Pads the fraction before cutting it: 75.5 gives "5" + "00" and then "50",
					// while 75.25 gives "25".
					convMil = (tempoConv[1]+"00").Substring(0,2);
			}else{
				// A whole number has no '.' part, so the result is "00".
				convMil = "00";
			}
			
	
			return convMil;
	}
	
}
