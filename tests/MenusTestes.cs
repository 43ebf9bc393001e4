// Splash, title, level menu and music, through the host's scenes.
using UnityEngine;
using Xunit;

public class MenusTestes : Cena
{
	/// <summary>
	/// The logo and the CameraFade overlay are drawn at 0.1 s, and the fade is gone by 1.7 s. The
	/// scene is still ilusiva at 3.5 s and is main by 3.7 s.
	/// </summary>
	[Fact]
	public void Abertura_mostra_o_logo_e_abre_o_titulo()
	{
		Engine.LoadScene("ilusiva");
		Engine.Run(0.1f);
		Assert.True(Desenhou("texture \"ilusiva\" 200,160,400,160"));
		Assert.True(Desenhou("\"CameraFade\""));
		Engine.Run(1.6f);
		Assert.False(Desenhou("\"CameraFade\""));
		Engine.Run(1.8f);
		Assert.Equal("ilusiva", Application.loadedLevelName);
		Engine.Run(0.2f);
		Assert.Equal("main", Application.loadedLevelName);
	}

	/// <summary>
	/// The stray lixo key shows that a new game clears every saved key before writing num_levels 36
	/// and level 1. With no saved time, no load button is drawn.
	/// </summary>
	[Fact]
	public void Titulo_sem_jogo_salvo_comeca_um_jogo_novo()
	{
		PlayerPrefs.SetString("lixo", "x");
		Engine.LoadScene("main");
		Engine.Run(3);
		Assert.Equal(2, Logou("PlayOneShot move"));
		Assert.True(Desenhou("texture \"gui_painel1\" 55,50,700,391"));
		Assert.True(Desenhou("texture \"gui_logo1\" 140,80,490,159"));
		Assert.False(Desenhou("gui_bt_loadgame0"));
		Engine.Click(400, 296);
		Engine.Run(0.6f);
		Assert.Equal("LevelMenu", Application.loadedLevelName);
		Assert.False(PlayerPrefs.HasKey("lixo"));
		Assert.Equal(36, PlayerPrefs.GetInt("num_levels"));
		Assert.Equal(1, PlayerPrefs.GetInt("level"));
	}

	[Fact]
	public void Titulo_abre_o_ranking()
	{
		Engine.LoadScene("main");
		Engine.Run(3);
		Engine.Click(400, 356);
		Engine.Step();
		Assert.Equal("ranking", Application.loadedLevelName);
	}

	/// <summary>
	/// A saved time makes New game ask first: the tap at 480,367 keeps the key and closes the
	/// question, and the New game button is back in place only 1 s later. The tap at 325,367 clears
	/// the key. Last, a time for 1-1 set after LoadScene but before any frame still lets the tap at
	/// 400,276 continue to the menu.
	/// </summary>
	[Fact]
	public void Titulo_com_jogo_salvo_continua_ou_confirma_o_jogo_novo()
	{
		PlayerPrefs.SetFloat("tempo_level_3-2", 10);
		Engine.LoadScene("main");
		Engine.Run(3);
		Engine.Click(400, 331);
		Engine.Step();
		Assert.True(Desenhou("and start a new one?"));
		Engine.Click(480, 367);
		Engine.Step();
		Assert.True(PlayerPrefs.HasKey("tempo_level_3-2"));
		Assert.False(Desenhou("and start a new one?"));
		Assert.False(Desenhou("button \"gui_bt_newgame0\" 165,305"));
		Engine.Run(1);
		Assert.True(Desenhou("button \"gui_bt_newgame0\" 165,305,460,53"));
		Engine.Click(400, 331);
		Engine.Step();
		Engine.Click(325, 367);
		Engine.Run(0.6f);
		Assert.Equal("LevelMenu", Application.loadedLevelName);
		Assert.False(PlayerPrefs.HasKey("tempo_level_3-2"));

		Engine.LoadScene("main");
		PlayerPrefs.SetFloat("tempo_level_1-1", 10);
		Engine.Run(3);
		Engine.Click(400, 276);
		Engine.Step();
		Assert.Equal("LevelMenu", Application.loadedLevelName);
	}

	/// <summary>
	/// With no saved times, world 2 shows six locked icons and no level labels. The left arrow at
	/// 137,250 reaches world 1, and the right arrow taps end at world 6, where no right arrow is
	/// drawn.
	/// </summary>
	[Fact]
	public void Menu_de_levels_abre_no_ultimo_mundo_e_troca_de_mundo()
	{
		PlayerPrefs.SetInt("currentWorld", 2);
		Engine.LoadScene("LevelMenu");
		Engine.Run(0.1f);
		Assert.True(Desenhou("texture \"bg_mundo2\""));
		Assert.Equal(6, Engine.Drawn.FindAll(d => d.Contains("ico_locked")).Count);
		Assert.False(Desenhou("label \"2-1\""));
		Engine.Click(137, 250);
		Engine.Step();
		Assert.True(Desenhou("texture \"bg_mundo1\""));
		Assert.False(Desenhou("seta_esquerda"));
		for (int i = 0; i < 6; i++) Engine.Click(663, 250);
		Engine.Step();
		Assert.True(Desenhou("texture \"bg_mundo6\""));
		Assert.False(Desenhou("seta_direita"));
		Engine.Click(395, 437);
		Engine.Step();
		Assert.Equal("main", Application.loadedLevelName);
	}

	/// <summary>
	/// Six times in world 1 open world 2. The labels show minutes, seconds and hundredths: 125.37
	/// gives 02:05:37 and 61 gives 01:01:00.
	/// </summary>
	[Fact]
	public void Menu_de_levels_abre_o_mundo_seguinte_quando_o_anterior_tem_seis_tempos()
	{
		for (int l = 1; l <= 5; l++) PlayerPrefs.SetFloat("tempo_level_1-" + l, 60 + l);
		PlayerPrefs.SetFloat("tempo_level_1-6", 125.37f);
		PlayerPrefs.SetInt("currentWorld", 2);
		Engine.LoadScene("LevelMenu");
		Engine.Run(0.1f);
		Assert.False(Desenhou("ico_locked"));
		Assert.True(Desenhou("label \"2-6\""));
		Engine.Click(137, 250);
		Engine.Step();
		Assert.True(Desenhou("label \"02:05:37\""));
		Assert.True(Desenhou("label \"01:01:00\""));

		Engine.Click(535, 312);
		Engine.Run(0.8f);
		Assert.True(Desenhou("label \"Loading...\""));
		Engine.Step();
		Assert.Equal("level_1-6", Application.loadedLevelName);
	}

	/// <summary>
	/// The music object made in LevelMenu is still the same one in ranking, which keeps no Musica
	/// of its own, and musica_menu is played only once. In a level it fades and is destroyed within
	/// 1.5 s, as the Object bool check shows, and a new one plays musica_level.
	/// </summary>
	[Fact]
	public void Musica_segue_entre_cenas_e_troca_quando_muda()
	{
		Engine.LoadScene("LevelMenu");
		GameObject musica = GameObject.Find("MusicManager_Old");
		Engine.Step();
		Engine.LoadScene("ranking");
		Engine.Step();
		Assert.Same(musica, GameObject.Find("MusicManager_Old"));
		Assert.Null(GameObject.Find("Musica"));
		Assert.Equal(1, Logou("Play musica_menu"));

		Engine.LoadScene("level_1-1");
		Engine.Run(0.5f);
		Assert.True(musica);
		Assert.InRange(musica.audio.volume, 0.02f, 0.9f);
		Engine.Run(1);
		Assert.False(musica);
		Assert.Equal("musica_level", GameObject.Find("MusicManager_Old").audio.clip.name);
	}
}
