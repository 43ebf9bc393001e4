// Level play: intro, clock and pause, diamonds and exit, death, tutorial hints and the level's
// other scripts, through the host's level scene.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LevelTestes : Cena
{
	// Opens the level and runs the intro until play is on.
	static void Jogar(string level = "level_1-1")
	{
		Engine.LoadScene(level);
		// 9 s covers the whole intro: in Abertura_mostra_o_level_e_passa_ao_jogo the clock still
		// reads 0 at 8.4 s and about 0.5 s at 9 s.
		Engine.Run(9);
	}

	// The clock as drawn: "mm:ss" and ".ff" labels.
	static float Relogio()
	{
		// Finds an "mm:ss" label drawn right before a ".ff" label; "01:05" then ".37" gives 60 + 5
		// + 0.37 = 65.37. With no match, the empty groups make int.Parse throw FormatException.
		Match m = Regex.Match(string.Join("\n", Engine.Drawn), "label \"(\\d\\d):(\\d\\d)\"[^\n]*\nlabel \"\\.(\\d\\d)\"");
		return int.Parse(m.Groups[1].Value) * 60 + int.Parse(m.Groups[2].Value) + int.Parse(m.Groups[3].Value) / 100f;
	}

	static Vector3 Frente(string nome) => Em(nome).rotation * Vector3.forward;

	/// <summary>
	/// The run times add up: after 1 + 4.5 s the title still shows on the flying camera. 1 s later
	/// the play camera is on with the ball at scale 0, and 1.9 s after that the ball is at 0.6.
	/// </summary>
	[Fact]
	public void Abertura_mostra_o_level_e_passa_ao_jogo()
	{
		Engine.LoadScene("level_2-3");
		Engine.Run(1);
		Assert.Equal(2, PlayerPrefs.GetInt("currentWorld"));
		Assert.True(Desenhou("label \"Level 2-3\""));
		Assert.True(GameObject.Find("CameraVoadora").camera.enabled);
		Vector3 voo = Em("CameraVoadora").position;
		Engine.Run(4.5f);
		Assert.NotEqual(voo, Em("CameraVoadora").position);
		Assert.True(Desenhou("label \"Level 2-3\""));
		Engine.Run(1);
		Assert.False(Desenhou("Level 2-3"));
		Assert.True(GameObject.Find("Camera").camera.enabled);
		Assert.Equal(0, Em("Player").localScale.x);
		Engine.Run(1.9f);
		Assert.Equal(0.6f, Em("Player").localScale.x, 3);
		Assert.True(Vector3.Dot(Frente("Camera"), Quaternion.Euler(new Vector3(28, 315, 0)) * Vector3.forward) > 0.999f);
		Assert.Equal(0, Relogio());
		Engine.Run(0.6f);
		Assert.True(Desenhou("button \"gui_relogio\" 0,384,284,101"));
		Assert.InRange(Relogio(), 0.4f, 0.6f);
	}

	/// <summary>
	/// A tap 1 s in skips the rest of the intro: the play camera is on 0.5 s later, and 3 s from
	/// load the clock already reads about 1 s.
	/// </summary>
	[Fact]
	public void Toque_na_abertura_pula_para_o_jogo()
	{
		Engine.LoadScene("level_1-1");
		Engine.Run(1);
		Engine.Click(400, 100);
		Engine.Run(0.5f);
		Assert.True(GameObject.Find("Camera").camera.enabled);
		Engine.Run(1.5f);
		Assert.True(Desenhou("button \"gui_relogio\" 0,384,284,101"));
		Assert.InRange(Relogio(), 0.9f, 1.1f);
	}

	/// <summary>
	/// Play begins with the clock near 0.5 s, so pausing 2 s later stops it near 2.5 s. After the
	/// resume tap, only 0.6 to 0.8 s of the 1.5 s run reaches the clock.
	/// </summary>
	[Fact]
	public void Pausa_para_o_relogio_e_a_musica_e_retoma()
	{
		Jogar();
		Engine.Run(2);
		Engine.Click(100, 430);
		Engine.Run(1.5f);
		float parado = Relogio();
		Assert.InRange(parado, 2.4f, 2.6f);
		Assert.True(Desenhou("texture \"gui_txt_paused\" 240,80"));
		Assert.True(Desenhou("button \"gui_relogio\" -300,384"));
		Assert.Equal(0, GameObject.Find("MusicManager_Old").audio.volume);
		Engine.Run(3);
		Assert.Equal(parado, Relogio());

		Engine.Click(400, 203);
		Engine.Run(1.5f);
		Assert.Equal(1, GameObject.Find("MusicManager_Old").audio.volume);
		Assert.True(Desenhou("button \"gui_relogio\" 0,384,284,101"));
		Assert.InRange(Relogio(), parado + 0.6f, parado + 0.8f);
	}

	/// <summary>
	/// At 1 s the pause menu is still opening, with its resume button at 234,180. The tap that
	/// resumes after 1.5 s in the test above is ignored here.
	/// </summary>
	[Fact]
	public void Toque_enquanto_a_pausa_abre_nao_faz_nada()
	{
		Jogar();
		Engine.Click(100, 430);
		Engine.Run(1);
		Assert.True(Desenhou("button \"gui_bt_resume0\" 234,180"));
		Engine.Click(400, 203);
		Engine.Run(1);
		Assert.True(Desenhou("texture \"gui_txt_paused\" 240,80"));
		Assert.Equal(0, GameObject.Find("MusicManager_Old").audio.volume);
	}

	/// <summary>
	/// The first tap restarts the same level with a new Jogo and its intro; after another full
	/// intro, the second tap goes back to the level menu.
	/// </summary>
	[Fact]
	public void Pausa_reinicia_o_level_ou_volta_ao_menu()
	{
		Jogar("level_3-4");
		Jogo antes = GameObject.Find("Camera").GetComponent<Jogo>();
		Engine.Click(100, 430);
		Engine.Run(1.5f);
		Engine.Click(400, 303);
		Engine.Step();
		Assert.Equal("level_3-4", Application.loadedLevelName);
		Assert.NotSame(antes, GameObject.Find("Camera").GetComponent<Jogo>());
		Assert.True(GameObject.Find("CameraVoadora").camera.enabled);

		Engine.Run(9);
		Engine.Click(100, 430);
		Engine.Run(1.5f);
		Engine.Click(400, 363);
		Engine.Run(0.8f);
		Assert.Equal("LevelMenu", Application.loadedLevelName);
	}

	/// <summary>
	/// Moving to x = 4 and x = 8 takes the two diamonds, and x = 12 reaches the exit, which does
	/// nothing before both are taken. The saved time may exceed the shown one by up to 0.04 s, a
	/// bit more than one 1/30 s frame.
	/// </summary>
	[Fact]
	public void Losangos_acendem_a_saida_que_grava_o_tempo()
	{
		Jogar("level_2-5");
		Mover("Player", 12, 0.35f, 0);
		Engine.Run(0.5f);
		Assert.Equal(0, Logou("FimFase"));

		Mover("Player", 4, 0.35f, 0);
		Assert.Equal(1, Logou("PlayOneShot Item"));
		Assert.Null(GameObject.Find("losango1"));
		Assert.NotNull(GameObject.Find("ParticulaItem(Clone)"));
		Assert.Equal(0, Logou("SwitchOn"));
		Mover("Player", 8, 0.35f, 0);
		Assert.Equal(1, Logou("SwitchOn"));
		Assert.NotNull(GameObject.Find("ParticulaSaida(Clone)"));

		Mover("Player", 12, 0.35f, 0);
		float mostrado = Relogio();
		Assert.Equal(1, Logou("FimFase"));
		Assert.Equal(Color.white.g, GameObject.Find("PortalSaida").renderer.material.color.g);
		Assert.InRange(PlayerPrefs.GetFloat("tempo_level_2-5"), mostrado, mostrado + 0.04f);
		Engine.Run(1);
		Assert.True(Em("Player").position.y > 5);
		Engine.Run(1.4f);
		Assert.Equal("LevelMenu", Application.loadedLevelName);
	}

	// Takes both diamonds and enters the exit, then waits for the next scene.
	static void Concluir(string level)
	{
		Jogar(level);
		Mover("Player", 4, 0.35f, 0);
		Mover("Player", 8, 0.35f, 0);
		Mover("Player", 12, 0.35f, 0);
		// 2.4 s is the 1 + 1.4 s after which Losangos_acendem_a_saida_que_grava_o_tempo reaches
		// LevelMenu.
		Engine.Run(2.4f);
	}

	/// <summary>
	/// Every grid level but 1-1 and 6-6 gets a time, plus 7-1 outside the grid. Finishing 1-1 makes
	/// 36 saved times, yet the game still returns to the menu because 6-6 is missing. Only after
	/// 6-6, with all 36 grid levels timed, does Fim open.
	/// </summary>
	[Fact]
	public void Fim_abre_so_com_os_36_levels_da_grade()
	{
		for (int w = 1; w <= 6; w++)
			for (int l = 1; l <= 6; l++)
				if (w * 10 + l != 11 && w * 10 + l != 66) PlayerPrefs.SetFloat("tempo_level_" + w + "-" + l, 30);
		PlayerPrefs.SetFloat("tempo_level_7-1", 30);
		Concluir("level_1-1");
		Assert.Equal("LevelMenu", Application.loadedLevelName);
		Concluir("level_6-6");
		Assert.Equal("Fim", Application.loadedLevelName);
	}

	/// <summary>
	/// Moving to z = 6 sets off a bomb. 1.1 s later the ball is hidden and the flying camera looks
	/// at it, and 3 s after that retry and quit appear. Retry reloads level_1-1 with its Sombra
	/// back; after a second death, 4.5 s is enough to reach quit.
	/// </summary>
	[Fact]
	public void Bomba_mata_e_oferece_retry_e_quit()
	{
		Jogar();
		Mover("Player", 0, 0.35f, 6);
		Assert.Equal(1, Logou("PlayOneShot Explode"));
		Assert.NotNull(GameObject.Find("ParticulaExplode(Clone)"));
		Engine.Run(1.1f);
		Assert.False(GameObject.Find("Player").renderer.enabled);
		Assert.Null(GameObject.Find("Sombra"));
		Assert.True(GameObject.Find("CameraVoadora").camera.enabled);
		Assert.True(Desenhou("button \"gui_relogio\" -300,384"));
		Vector3 olhar = (Em("Player").position - Em("CameraVoadora").position).normalized;
		Assert.True(Vector3.Dot(olhar, Frente("CameraVoadora")) > 0.99f);
		Engine.Run(3);
		Assert.True(Desenhou("button \"gui_bt_retry0\" 225,240,350,46"));
		Assert.True(Desenhou("button \"gui_bt_quit0\" 225,300,350,46"));
		Assert.True(Desenhou("texture \"gui_txt_lose\" 210,130"));
		Vector3 deriva = Em("CameraVoadora").position;
		Engine.Run(4);
		Assert.NotEqual(deriva, Em("CameraVoadora").position);

		Engine.Click(400, 263);
		Engine.Step();
		Assert.Equal("level_1-1", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Sombra"));

		Engine.Run(9);
		Mover("Player", 0, 0.35f, 6);
		Engine.Run(4.5f);
		Engine.Click(400, 323);
		Engine.Step();
		Assert.Equal("LevelMenu", Application.loadedLevelName);
	}

	/// <summary>
	/// The hint is drawn 4 s in, during the intro. Entering the trigger at x = -6 logs the first
	/// TL2BR only after the 5 s wait and a second one 1.5 s later; leaving and re-entering logs a
	/// third at once.
	/// </summary>
	[Fact]
	public void Tutorial_mostra_o_dedo_enquanto_a_bola_esta_no_gatilho()
	{
		Engine.LoadScene("level_1-1");
		Engine.Run(4);
		Assert.True(Desenhou("label \"TOUCH ON THE YELLOW CIRCLES TO MOVE THE BALL\""));
		Mover("Player", -6, 0.35f, 0);
		Assert.Equal(0, Logou("TL2BR"));
		Engine.Run(5);
		Assert.Equal(1, Logou("TL2BR"));
		Assert.Equal(new Vector3(50, 970, 0), Em("Dedo").position);
		Assert.True(Em("Dedo").localScale.x > 0.5f);
		Engine.Run(1.5f);
		Assert.Equal(2, Logou("TL2BR"));

		Mover("Player", 0, 0.35f, 0);
		Mover("Player", -6, 0.35f, 0);
		Assert.Equal(3, Logou("TL2BR"));
	}

	/// <summary>
	/// One frame is enough to change the second background's texture offset and the ball's
	/// rotation. The ball bobs between 0.29 and 0.41, with its Sombra under it in x and z.
	/// </summary>
	[Fact]
	public void Outros_scripts_do_level_funcionam()
	{
		Jogar();
		Material plano2 = Em("bgPlano2").gameObject.renderer.material;
		Assert.Equal("bg_multiply", Em("bgPlano1").gameObject.renderer.material.mainTexture.name);
		Assert.Equal("bg_animada", plano2.mainTexture.name);
		Vector2 deslocamento = plano2.mainTextureOffset;
		Quaternion giro = Em("Player").rotation;
		Engine.Step();
		Assert.NotEqual(deslocamento, plano2.mainTextureOffset);
		Assert.NotEqual(giro, Em("Player").rotation);
		Assert.InRange(Em("Player").position.y, 0.29f, 0.41f);
		Assert.Equal(Em("Player").position.x, Em("Sombra").position.x);
		Assert.Equal(Em("Player").position.z, Em("Sombra").position.z);

		Mover("Player", -12, 0.35f, 0);
		Assert.Null(GameObject.Find("box_desaparece"));

		// The path keeps the order P1, P10, P2, not name order; its three points give two line
		// gizmos, one per neighbouring pair.
		Vector3[] caminho = GameObject.Find("Caminho").GetComponent<PathAnimation>().path;
		Assert.Equal(new[] { Em("P1").position, Em("P10").position, Em("P2").position }, caminho);
		Assert.Equal(3, Engine.Gizmos.Count(g => g.StartsWith("sphere")));
		Assert.Equal(2, Engine.Gizmos.Count(g => g.StartsWith("line")));
		Assert.Single(Engine.Gizmos, g => g.StartsWith("ray (20.00, 5.00, -20.00)"));
		Vector3 alvo = (Em("Player").position - Em("Orientacao").position).normalized;
		Assert.True(Vector3.Dot(alvo, Frente("Orientacao")) > 0.99f);

		Camera camera = Camera.main;
		// GatilhoBox is put 10 units straight ahead of the main camera, so a tap at the centre of
		// the 800 x 480 screen lands on it.
		Em("GatilhoBox").position = camera.transform.position + camera.transform.rotation * new Vector3(0, 0, 10);
		Engine.Click(400, 240);
		Assert.Equal(1, Logou("hit: GatilhoBox"));
	}
}
