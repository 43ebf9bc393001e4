/*
 * Runs the end-of-game screen: Start loads textures and fonts, fades the camera in from black and
 * adds up the per-level times stored in PlayerPrefs into the time string that is shown and posted.
 * OnGUI draws on an 800x480 layout scaled to the screen and branches on status_gravando: 0 takes a
 * name, 1 shows a sending animation and 2 shows a connection error. OK with a name sets state 1
 * and starts ranking_grava, which posts the form and retries on failure. Success clears
 * PlayerPrefs, keeps the returned ranking id and opens the ranking scene; exhausted retries store
 * the form and set state 2.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class Fim : MonoBehaviour
{
    #region Vars

    public int					num_levels; 
	/// <summary>
	/// Start copies this into form_pontos once, so a change made after Start is not posted.
	/// </summary>
	public int					bonus_total;
	/// <summary>
	/// Start adds to this rather than assigning it, so any value set beforehand becomes part of the
	/// total.
	/// </summary>
	public float				tempo_total; 

	private Texture2D 			gui_bg1;
	private Rect 				rect_bg1;
	
	private Texture2D 			gui_painel1;
	private Rect 				rect_painel1;

	private Texture2D 			gui_score;
	private Texture2D 			gui_totalTime;
	private Texture2D 			gui_bt_newgame0;
	private Texture2D 			gui_bt_newgame1;
	private Texture2D 			gui_txt_fim;
	private Texture2D 			gui_bt_ok0;
	private Texture2D 			gui_bt_ok1;
	private Texture2D 			gui_textfield;
	
	public Texture2D			tarja_preta;

	public float 				vSbarValue;
    public Vector2 				scrollPosition;

	/// <summary>
	/// These styles are shared and their colors and alignment are changed during OnGUI, so each
	/// label takes whatever was set last before it is drawn.
	/// </summary>
	private GUIStyle 			style_btok = new GUIStyle();
	private GUIStyle 			font_quadrangle = new GUIStyle();
	private GUIStyle 			font_aeromatics = new GUIStyle();
	
	/// <summary>
	/// These strings are exactly what ranking_grava posts and what LimpaDados(true) stores.
	/// </summary>
	private string				form_nome = string.Empty;
	private string				form_device = "mobile";
	private string				form_tempo = string.Empty;
	private string				form_pontos = string.Empty;
	
	/// <summary>
	/// 0 means entering a name, 1 means a post is in progress, 2 means retries were exhausted.
	/// </summary>
	private int					status_gravando = 0;
	private int 				gravaTentativas = 0;
	private int 				gravaTentativasLimite = 3;

    #endregion
	
#region	Process


	void Start ()
	{	
		gravaTentativas = 0;

		
		gui_painel1 = Resources.Load( "GUI/gui_painel1", typeof(Texture2D) ) as Texture2D;
		gui_bg1 = Resources.Load( "GUI/gui_bg1", typeof(Texture2D) ) as Texture2D;
		gui_score = Resources.Load( "GUI/gui_score", typeof(Texture2D) ) as Texture2D;
		gui_totalTime = Resources.Load( "GUI/gui_totaltime", typeof(Texture2D) ) as Texture2D;

		gui_bt_newgame0 = Resources.Load( "GUI/gui_bt_newgame0", typeof(Texture2D) ) as Texture2D;
		gui_bt_newgame1 = Resources.Load( "GUI/gui_bt_newgame1", typeof(Texture2D) ) as Texture2D;
		gui_txt_fim = Resources.Load( "GUI/gui_txt_fim", typeof(Texture2D) ) as Texture2D;
		
		gui_bt_ok0 = Resources.Load( "GUI/gui_bt_ok0", typeof(Texture2D) ) as Texture2D;
		gui_bt_ok1 = Resources.Load( "GUI/gui_bt_ok1", typeof(Texture2D) ) as Texture2D;
		
		style_btok.normal.background= gui_bt_ok0;
		style_btok.hover.background = gui_bt_ok1;
		
		gui_textfield = Resources.Load( "GUI/gui_textfield", typeof(Texture2D) ) as Texture2D;
		
		(GetComponent(typeof(CameraFade)) as CameraFade).StartFade(new Color(0.0f,0.0f,0.0f,1.0f),0);
		(GetComponent(typeof(CameraFade)) as CameraFade).StartFade(new Color(0.0f,0.0f,0.0f,0.0f),1.5f);
		
		// A 1x1 white texture, tinted through GUI.color when drawn, so it can fill any rectangle
		// with a translucent color.
		tarja_preta = new Texture2D(1,1);
		tarja_preta.SetPixel(0,0,Color.white);
		tarja_preta.Apply();

		font_quadrangle.font = Resources.Load("Fonts/quadrangle16", typeof(Font)) as Font;
		font_quadrangle.normal.textColor = Color.white;
		
		font_aeromatics.font = Resources.Load("Fonts/quadrangle24", typeof(Font)) as Font;
		font_aeromatics.normal.textColor = Color.white;

		
		// Calcula pontuação Total

		for (int j = 1; j< 9; j++) {
			// Reads levels 1 to 8 with stages 1 to 6, 48 keys such as "tempo_level_3-5"; GetFloat
			// returns 0 for a missing key, so unplayed stages add nothing.
			for (int i = 1;i< 7;i++){
				tempo_total += PlayerPrefs.GetFloat("tempo_level_"+j + "-"+i);
			}
		}

		Debug.Log(tempo_total);
		Debug.Log(ConvSecToTime(tempo_total) + "." + ConvMillisToTime(tempo_total));

		
		form_pontos = bonus_total.ToString();
		// For 75.5 seconds this gives "01:15" plus "." plus "50", so "01:15.50".
		form_tempo =  ConvSecToTime(tempo_total) + "." + ConvMillisToTime(tempo_total);
	}

	/// <summary>
	/// Fades to black over 0.6 seconds, then waits a full second so the fade finishes before the
	/// scene changes.
	/// </summary>
	public IEnumerator load_level(string level){

		(GetComponent(typeof(CameraFade)) as CameraFade).StartFade(new Color(0.0f,0.0f,0.0f,1.0f),0.6f);		
		yield return new WaitForSeconds( 1.0f ); 
		Application.LoadLevel(level);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnGUI() {
		
		Matrix4x4 oldMat, newMat;
		int gui_x = 800;
		int gui_y = 480;
		
		oldMat = GUI.matrix;
		// Each unit of the 800x480 layout is scaled to the screen; on 1600x960 one unit is two
		// pixels, and other aspect ratios stretch unevenly.
		newMat = Matrix4x4.TRS(Vector3.zero,
                               Quaternion.identity,
                               new Vector3(1f * Screen.width / gui_x, 1f * Screen.height / gui_y, 1f));
		GUI.matrix = newMat;
		
		// fundo ranking list
		GUI.DrawTexture(new Rect(0, 0, gui_x, gui_y), gui_bg1);
		

		// fundo painel fim

		GUI.DrawTexture(new Rect( 55,50, 700, 391 ), gui_painel1);

		// mensagem fim
		GUI.DrawTexture(new Rect( 140,70, 500, 140 ), gui_txt_fim);

		
		
		GUIStyle st_botoes = new GUIStyle();
		st_botoes.normal.background = gui_bt_newgame0;
		st_botoes.hover.background = gui_bt_newgame1;
		

		// total time badge
		GUI.color = Color.white;
		
		font_quadrangle.normal.textColor = new Color(1.0f,0.88f,0.0f);
		font_quadrangle.alignment = TextAnchor.LowerCenter;
		
		GUI.DrawTexture(new Rect( 265, 215, gui_totalTime.width, gui_totalTime.height ), gui_totalTime);
		
		// Black is set just before this label so it overrides the yellow set above.
		font_quadrangle.normal.textColor = Color.black;
		GUI.Label(new Rect(265, 224, gui_totalTime.width, 20), "TOTAL TIME", font_quadrangle);
		
		font_quadrangle.normal.textColor = new Color(1.0f,0.8627451f,0.0f);
		
		font_aeromatics.alignment = TextAnchor.MiddleCenter;
		GUI.Label(new Rect(265, 224, gui_totalTime.width, 85), form_tempo, font_aeromatics);

		// With alpha 0.4 the white texture draws a translucent band behind the ranking prompt.
		GUI.color = new Color(1.0f,1.0f,1.0f,0.4f);
		GUI.DrawTexture( new Rect( 102, 310, 598, 110 ), tarja_preta );

		GUI.color = Color.white;
		font_aeromatics.normal.textColor = Color.black;
		font_aeromatics.alignment = TextAnchor.UpperLeft;

		font_quadrangle.alignment = TextAnchor.UpperLeft;
		font_quadrangle.normal.textColor = new Color(0.0f,0.0f,0.0f);
		GUI.Label(new Rect(160, 320, 480, 100), "Record your results in Online Ranking" ,font_quadrangle );

		switch (status_gravando)
		{
			case 0:	

				font_quadrangle.normal.textColor = new Color(0.0f,0.88f,0.0f);
				GUIStyle style_textfield = new GUIStyle();
				style_textfield.normal.background = gui_textfield;
				style_textfield.font = font_aeromatics.font;
				style_textfield.normal.textColor = new Color(1.0f,0.8627451f,0.0f);
				style_textfield.padding = new RectOffset (10,0,11,0);


				// GUI.TextField caps the name at 16 characters.
				form_nome = GUI.TextField( new Rect( 178, 355, 328, 48 ),form_nome,16 , style_textfield );


				if (GUI.Button( new Rect( 505, 355, 96, 57),"",style_btok)) {
					// An empty name only logs a message and the screen stays in state 0.
					if (form_nome == string.Empty) { 
						Debug.Log("Write your name");
					}	else {
						// The state changes before the post starts, so from the next GUI pass the
						// button is gone and a second press cannot start another post.
						status_gravando = 1;
						StartCoroutine(ranking_grava()); 
					}
				}

				font_aeromatics.normal.textColor = new Color(0.92156863f,0.78431374f,0.0f);
				if (form_nome == string.Empty) { 
					GUI.Label( new Rect( 190, 365, 300, 100 ),"Type your name",font_aeromatics );
				}
				
				break;
			case 1:
				
				font_aeromatics.normal.textColor = Color.red;
				// CeilToInt of the time modulo 4 is 0 to 3, so 7 to 10 characters are kept; at 1
				// second ceil(1.5) is 2, which gives "Sending..".
				string dots =  "Sending...".Substring(0, 7 + Mathf.CeilToInt(Time.time * 1.5f) % 4);
				GUI.Label( new Rect( 310, 365, 250,40  ),dots,font_aeromatics );
				break;
			case 2:
				font_aeromatics.normal.textColor = Color.yellow;
				font_quadrangle.normal.textColor = Color.red;

				font_quadrangle.alignment = TextAnchor.MiddleCenter;
				
				GUI.Label( new Rect( 0, 340, 800,40  ),"Connection Error",font_quadrangle );
				GUI.Label( new Rect( 0, 360, 800,40  ),"We will keep trying to save your score later.",font_quadrangle );

				// This button opens the ranking scene directly without another post.
				if(GUI.Button( new Rect( 355,400, gui_bt_ok0.width, gui_bt_ok0.height),"",style_btok)) {
					Application.LoadLevel("ranking");
					
				} 
				
				break;
		}

	}

	void tween_painel1(Rect newCoordinates) {
		// Only replaces the panel rectangle with the given one.
		rect_painel1 =  newCoordinates;
	}

	public IEnumerator ranking_grava(){

		Debug.Log( "Loading Scores" );
		

		WWWForm form = new WWWForm();
		form.AddField( "opt", "gravar" );
		form.AddField( "nome", form_nome );
		form.AddField( "tempo", form_tempo );
		form.AddField( "pontos", form_pontos );
		form.AddField( "device", form_device );
		WWW download = new WWW( "http://ranking.example/games/brainball/rankingMobile.php", form);
		yield return download;
		
		Debug.Log( download.text);

		// The counter is only raised after a request ends and is never reset after Start, so
		// every failed reply counts toward the limit.
		gravaTentativas++;
		Debug.Log("tentativa numero " + gravaTentativas);

		// An empty reply, such as a failed connection, is handled below as a failed reply: it is
		// retried, then saved for later with status 2.
		if (download.text == string.Empty) {
			Debug.Log("Nenhuma informação foi encontrada. Tente mais tarde.");
		}
		
		Debug.Log(download.text);

		// A successful reply has the form "ok;<id>", and the part after the first ';' is stored as
		// the ranking id; an empty reply splits to a single empty string and goes to the retry
		// branch.
		if (download.text.Split(';')[0] == "ok") {

			Debug.Log("Informação salva com sucesso!");
			Debug.Log(download.text);
			// PlayerPrefs is cleared before id_ranking is written, so the new id survives
			// DeleteAll.
			LimpaDados(false);
			PlayerPrefs.SetString("id_ranking",download.text.Split(';')[1]);
			Application.LoadLevel("ranking"); 
			
		} else {

			// verificar se é o limite
			// se nao for, tenta novamente

			Debug.Log("Erro na gravação");	

			// With the check at <= gravaTentativasLimite (3), a reply that is not "ok" is retried
			// until the fourth failed reply, so at most four posts are sent.
			if (gravaTentativas <= gravaTentativasLimite) {
				// Each retry is a new coroutine posting the same form fields, and status_gravando
				// stays 1 so the sending text keeps showing.
				StartCoroutine(ranking_grava());	
			} else {	
				LimpaDados(true);
				Debug.Log("nao tem jeito");
				status_gravando = 2;
			}


		}

	}

	private string ConvSecToTime(float segundos){		
		// For 75.5 seconds, seconds are floor(15.5) = 15 and minutes are floor(1.26) = 1, giving
		// "01:15".
		int segundos_inteiro = Mathf.FloorToInt(segundos%60);
		int minutos_inteiro =  Mathf.FloorToInt((segundos)/60);
		// All the whole minutes, hours included, pad to at least two digits, so 3725 seconds shows
		// as "62:05"; seconds pad to two by putting a "0" in front and keeping the last two
		// characters.
		string minutos_inteiroS = minutos_inteiro.ToString("00");
		string segundos_inteiroS = ("0" + segundos_inteiro.ToString()).Substring(("0" + segundos_inteiro.ToString()).Length -2,2);
		
		return minutos_inteiroS + ":" + segundos_inteiroS;
	}

	private string ConvMillisToTime(float tempo){
		
		// The invariant culture keeps '.' as the separator; the first two fraction digits are
		// kept, padded with zeros and not rounded, so 75.5 gives "50" and 75 gives "00".
		string[] tempos = tempo.ToString(CultureInfo.InvariantCulture).Split('.');
		string tempo_mls = "00";
		
		if (tempos.Length > 1) { 
			tempo_mls = (tempos[1] + "00").Substring(0,2);
		} else {
			tempo_mls = "00";	
		} 
		return  tempo_mls;		
	}
	
	private void LimpaDados(bool salvaDepois){
		// Clears every key, the per-level times included, before writing the pending form when
		// salvaDepois is true.
		PlayerPrefs.DeleteAll();
		
		if (salvaDepois) {
			PlayerPrefs.SetString("salvaDepois","1");
			PlayerPrefs.SetString("nome",form_nome);
			PlayerPrefs.SetString("tempo",form_tempo);
			PlayerPrefs.SetString("pontos",form_pontos);
			PlayerPrefs.SetString("device",form_device);
			
		}
	}
	

#endregion
}
