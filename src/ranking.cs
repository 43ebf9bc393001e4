/*
 * Shows an online leaderboard drawn with immediate-mode GUI in a fixed 800x480 layout. Start loads
 * textures and fonts, fades in, then runs SalvaPendente if a record is queued under "salvaDepois",
 * otherwise carrega. SalvaPendente ends by starting carrega in every branch. carrega fills
 * _linha_ranking or sets erro, and OnGUI reads those two fields each frame to choose between rows,
 * a loading text and an error message.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ranking : MonoBehaviour
{
	/// <summary>
	/// Null until carrega parses a reply; OnGUI treats null as still loading or failed.
	/// </summary>
	private linha_ranking[] _linha_ranking;
	public int num_levels = 0;
	public int bonus_total;
	public float tempo_total = 0;
	//texturas do menu     
	Texture2D gui_bg1;
	Rect rect_bg1;
	Texture2D gui_painel1;
	Rect rect_painel1;
	Texture2D gui_txt_ranking;
	public  Texture2D tarja_preta;
	public float vSbarValue=1;
	public Vector2 scrollPosition;
	Texture2D gui_bt_menu0;
	Texture2D gui_bt_menu1;
	public AudioClip sound_btclick;
	public AudioClip sound_JanelaEntrada;

	private GUIStyle font_quadrangle11 = new GUIStyle();
	private GUIStyle font_aeromatics16 = new GUIStyle();
	
	string erro=string.Empty;

	struct linha_ranking
	{
		public string pos;
		public string id;
		public string nome;
		public string pontos;
		public string tempo;
	}
	
	void Start ()
	{
		audio.PlayOneShot(sound_JanelaEntrada,2.0f);
		
		
		gui_painel1 = Resources.Load ("GUI/gui_painel1", typeof(Texture2D))as Texture2D;
		gui_bg1 = Resources.Load ("GUI/gui_bg1", typeof(Texture2D))as Texture2D;
		gui_bt_menu0 = Resources.Load ("GUI/gui_bt_menu0", typeof(Texture2D))as Texture2D;
		gui_bt_menu1 = Resources.Load ("GUI/gui_bt_menu1", typeof(Texture2D))as Texture2D;
		gui_txt_ranking = Resources.Load ("GUI/gui_txt_ranking", typeof(Texture2D))as Texture2D;
		
		(GetComponent (typeof(CameraFade)) as CameraFade).StartFade (new Color (0, 0, 0, 1), 0.0f);
		(GetComponent (typeof(CameraFade)) as CameraFade).StartFade (new Color (0, 0, 0, 0), 1.5f);
		
		// A 1x1 white texture tinted through GUI.color, so one texture serves the black,
		// translucent and yellow bars.
		tarja_preta = new Texture2D (1, 1);
		tarja_preta.SetPixel (0, 0, Color.white);
		tarja_preta.Apply ();
		
		font_quadrangle11.font = (Resources.Load ("Fonts/quadrangle11", typeof(Font))as Font);
		font_quadrangle11.normal.textColor =  Color.white;
		font_aeromatics16.font = (Resources.Load ("Fonts/aeromatics16", typeof(Font))as Font);
		font_aeromatics16.normal.textColor = Color.white;
		
		
		//Caso tenha algum recorde pendente, envia para o ranking ao iniciar o jogo
		if (PlayerPrefs.HasKey("salvaDepois")){
			Debug.Log("tem pendente");
			StartCoroutine(SalvaPendente());
		} else {
			Debug.Log("nao tem pendente");
			StartCoroutine(carrega());
		}
	}
	

	/// <summary>
	/// Fades to black over 0.6 s, waits a full second so the fade completes, then loads the named
	/// scene.
	/// </summary>
	public IEnumerator load_level (string level)
	{	
		(GetComponent (typeof(CameraFade)) as CameraFade).StartFade (new Color (0, 0, 0, 1), 0.6f);
		yield return new WaitForSeconds (1);
		Application.LoadLevel (level);
	}
	
	void Update ()
	{
	}
	
	void OnGUI ()
	{	
	
		// Everything below is laid out in 800x480 units; the matrix scales them to the real
		// screen, e.g. 1600x960 gives a factor of 2 on both axes.
		Matrix4x4 guiMatrix, matrix;
		// Our target resolution
		int resizeWidth = 800;
		int resizeHeight = 480;
 
		// Store the current matrix
		guiMatrix = GUI.matrix;
 
		// Build a new matrix with the correct scale 
		matrix = Matrix4x4.TRS (
           Vector3.zero, 
           Quaternion.identity,
 
           // Replace Screen with RenderTexture.active as necessary
		new Vector3 (1.0f * Screen.width / resizeWidth, 1.0f * Screen.height / resizeHeight, 1.0f)
		);
 
		// Apply the new matrix
		GUI.matrix = matrix;
		
		
		
		
		//DESENHA BG
		GUI.DrawTexture(new Rect(0, 0, resizeWidth, resizeHeight), gui_bg1);
		GUI.DrawTexture(new Rect(55, 50, 700, 391), gui_painel1);
		
		//posicao inicial
		int posX = 208;
		// Top-left of the first row; the header bars sit 20 units above it and each row is 20
		// units below the previous one.
		int posY = 164;
		
		GUI.color=Color.black;
		GUI.DrawTexture(new Rect(posX, (posY-20), 256, 22), tarja_preta);
		GUI.DrawTexture(new Rect(posX+257, (posY-20), 121, 22), tarja_preta);
		
		GUI.color=Color.yellow;
		GUI.Label(new Rect(posX+3, (posY-19), 100, 30), "Player", font_aeromatics16);
		GUI.Label(new Rect(posX+292, (posY-19), 121, 30), "Time", font_aeromatics16);
		
		//Mostra os recordes
		if (_linha_ranking!=null) {
			//barra lateral preta
			GUI.color=new Color(0,0,0,0.3f);
			GUI.DrawTexture(new Rect(posX-35, posY+4, 34, 222),  tarja_preta);
			
			//Print linhas do ranking
			for (int i=0; i<_linha_ranking.Length-1; i++) {
				
				// The loop stops at Length-1, matching carrega, which leaves the last split piece
				// unfilled; rows are drawn at posY+4+i*20, so row 3 sits at y=228. Even rows get
				// 0.6 opacity and odd rows 0.4.
				bool destacaJogador = false;
				
				//Imprime a posicao na coluna lateral
				font_quadrangle11.alignment = TextAnchor.UpperCenter;
				GUI.color = Color.white;
				GUI.Label(new Rect(posX-34, ((posY+7)+i*20), 30, 30), _linha_ranking[i].pos, font_quadrangle11);
				
				
				if (i%2==0){
					GUI.color=new Color(0, 0, 0, 0.6f);
				} else {
					GUI.color=new Color(0, 0, 0, 0.4f);
				}
				
				// The row whose id equals the locally stored id_ranking is the player's own: its
				// bars turn yellow and its text dark green.
				if (PlayerPrefs.HasKey("id_ranking")) {
					if ((_linha_ranking[i].id != null) && (PlayerPrefs.GetString("id_ranking") == _linha_ranking[i].id))
					{
							destacaJogador= true;
							GUI.color=new Color(1.0f, 1.0f, 0);
					}
				}
				
				GUI.DrawTexture(new Rect(posX, posY+4+i*20, 256, 21), tarja_preta);
				GUI.DrawTexture(new Rect(posX+258, posY+4+i*20, 121, 21), tarja_preta);
		
				
				if (destacaJogador) {
                    GUI.color = new Color(0, 0.4f, 0);
				}
				else {
					GUI.color = Color.white;
				}
				
				//Imprime o nome
				font_aeromatics16.alignment = TextAnchor.UpperLeft;
				GUI.Label(new Rect(posX+4, posY+4+i*20, 250, 30), _linha_ranking[i].nome, font_aeromatics16);
				
				
				//Imprime o tempo
				font_aeromatics16.alignment = TextAnchor.UpperLeft;
				GUI.Label(new Rect(posX+268, posY+4+i*20, 270, 30), _linha_ranking[i].tempo, font_aeromatics16);
			}
		} else if (erro == string.Empty) {
			// Shows 7 to 10 characters cycling with time: at t=0 CeilToInt gives 0 and the text is
			// "Loading"; at t=1 it gives 2, so "Loading..".
			string txtloading = "Loading...".Substring(0, 7 + Mathf.CeilToInt(Time.time * 1.5f) % 4);
			GUI.Label(new Rect(350, 270, 250, 40), txtloading, font_aeromatics16);
		} else {
			GUI.color = Color.black;
			font_aeromatics16.alignment = TextAnchor.UpperCenter;
			GUI.Label(new Rect(0, 270, 800, 40), erro, font_aeromatics16);
		}
		
		GUI.color=Color.white;
		//titulo
		GUI.DrawTexture(new Rect(170, 75, 200, 70), gui_txt_ranking);
		
		//Desenha botoes
		GUIStyle botaomenu = new GUIStyle ();
		botaomenu.normal.background = gui_bt_menu0;
		botaomenu.hover.background = gui_bt_menu1;
		GUI.color = Color.white;
	
		// No caption, only two background textures and a tooltip string; a click plays the sound
		// and loads Main at once, without load_level's fade.
		if (GUI.Button(new Rect(220,412,350,50), new GUIContent("","bt_main"),botaomenu)) {
			audio.PlayOneShot(sound_btclick, 5.2f);
			Application.LoadLevel ("Main");
		}	
	}
	
	void tween_painel1(Rect newCoordinates) {
		//tween painel1
		rect_painel1 = newCoordinates;
	}
	
	/// <summary>
	/// Formats seconds as mm:ss, wrapping minutes at 60 and padding with a leading "0" before
	/// keeping the last two characters; e.g. 3790 gives 63 minutes and 10 seconds, so "03:10".
	/// </summary>
	string ConvSecToTime(float segundos) {
		int tempoSegundos = Mathf.FloorToInt(segundos%60);
		int tempoMinutos = Mathf.FloorToInt(segundos/ 60);
		int tempoMinutosNaHora = Mathf.FloorToInt(tempoMinutos%60);
		
		
		string minutos = ("0"+tempoMinutosNaHora.ToString()).Substring(("0"+tempoMinutosNaHora.ToString()).Length-2, 2);
		string segundo = ("0"+tempoSegundos.ToString()).Substring(("0"+tempoSegundos.ToString()).Length-2, 2);
		
		return minutos+":"+segundo;
		
	}
	
	/// <summary>
	/// Returns the first two digits after the '.' in the number's string form, padded with zeros:
	/// 12.345 gives "34", 12.3 gives "30", and 12 gives "00".
	/// </summary>
	string ConvMillisToTime(float tempo) {
		//pega o numero separado por um . separa em uma array pelo ponto e pega a segunda parte
		string[] auxTempo = tempo.ToString ().Split (new char[]{'.'});
		string millis = "00";
		if (auxTempo.Length > 1) {
			millis = (auxTempo [1] + "00").Substring (0, 2);
		} else {
			millis = "00";
		}
		return millis;
	}
	
	
	/// <summary>
	/// Requests the ranking with the stored id_ranking appended (empty if none) and parses the
	/// reply: rows split on '|', fields on ';', with fields 1 to 5 read as position, id, name, time
	/// and points, and field 0 ignored.
	/// </summary>
	public IEnumerator carrega() {
			Debug.Log("Loading Scores");
			string id_jogador=string.Empty;
			
			if (PlayerPrefs.HasKey("id_ranking")) {
				id_jogador=PlayerPrefs.GetString("id_ranking");
			}
			
			WWW download = new WWW ("http://ranking.example/games/brainball/rankingMobile.php?opt=carregar&dev=mobile&id="+id_jogador);
			
			yield return download;
			
			Debug.Log(download.error);
			if (download.error == null) {
				// A reply with no error but an empty body still counts as a failure.
				if (download.text == string.Empty) {
					erro = "Connection error. Try again later.";
				} else {
					Debug.Log(download.text);
					string[] linhas = download.text.Split(new char[]{'|'});
					_linha_ranking = new linha_ranking[linhas.Length];
					for (int i= 0; i <linhas.Length-1; i++ ) {
						string[] campo = linhas[i].Split(new char[]{';'});
						_linha_ranking[i].pos = campo[1];
						_linha_ranking[i].id = campo[2];
						_linha_ranking[i].nome = campo[3];
						_linha_ranking[i].tempo = campo[4];
						_linha_ranking[i].pontos = campo[5];
					}
					Debug.Log(_linha_ranking[0].nome);
				}
			} else {
				erro = "Connection error.";
			}
		}
	
	/// <summary>
	/// Posts the queued name, time, points and device from PlayerPrefs; a reply whose first ';'
	/// field is "ok" is a success, and its second field becomes the new id_ranking.
	/// </summary>
	private IEnumerator SalvaPendente() {
		//Empacota os dados
		WWWForm form = new WWWForm();
		form.AddField("opt", "gravar");
		form.AddField("nome", PlayerPrefs.GetString("nome"));
		form.AddField("tempo", PlayerPrefs.GetString("tempo"));
		form.AddField("pontos", PlayerPrefs.GetString("pontos"));
		form.AddField("device", PlayerPrefs.GetString("device"));
		WWW download = new WWW ("http://ranking.example/games/brainball/rankingMobile.php", form);
		
		yield return download;
		
		if (download.text == string.Empty) {
			Debug.Log("Salva pendente: FAIL");
			StartCoroutine(carrega());
		} else if (download.text.Split(new char[]{';'})[0]=="ok") {
			Debug.Log("Salva pendente: SUCESSO!");
			// DeleteAll clears the queued record, including salvaDepois, so it is not sent again
			// on the next start; id_ranking is written afterwards, so it survives.
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetString("id_ranking",download.text.Split(new char[]{';'})[1]);
			StartCoroutine(carrega());
		} else {
			Debug.Log("Salva pendente: FAIL");
			StartCoroutine(carrega());
		}
	}	
	
	
}
