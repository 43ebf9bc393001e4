// End screen and ranking screen against the ranking stand-in on a free loopback port, and against
// servers that give a fixed reply, for the error paths.
using UnityEngine;
using Xunit;

public class RankingTestes : Cena, IClassFixture<ServidorRanking>
{
	/// <summary>
	/// xUnit builds one ServidorRanking for the whole class and hands the same instance to every
	/// test here, so all tests share its port.
	/// </summary>
	readonly ServidorRanking servidor;

	public RankingTestes(ServidorRanking servidor) { this.servidor = servidor; }

	// Opens Fim, types the name into its field and presses OK.
	static void Enviar(string nome)
	{
		Engine.LoadScene("Fim");
		Engine.Step();
		Engine.Click(300, 380);
		Engine.Type(nome);
		Engine.Click(550, 380);
	}

	[Fact]
	public void Fim_mostra_o_tempo_total_e_grava_no_ranking()
	{
		// The two level times sum to 125.75 s, which the screen must show as 02:05.75.
		PlayerPrefs.SetFloat("tempo_level_1-1", 65.25f);
		PlayerPrefs.SetFloat("tempo_level_6-6", 60.5f);
		Proxy(servidor.Porta);
		Engine.LoadScene("Fim");
		Engine.Step();
		Assert.True(Desenhou("label \"TOTAL TIME\""));
		Assert.True(Desenhou("label \"02:05.75\""));
		// Pressing OK with the field still empty must log the prompt once and must not start
		// loading scores.
		Engine.Click(550, 380);
		Engine.Step();
		Assert.Equal(1, Logou("Write your name"));
		Assert.Equal(0, Logou("Loading Scores"));

		Engine.Click(300, 380);
		Engine.Type("Jogadora de nome comprido");
		Engine.Step();
		// The 25-character name is cut to its first 16 characters, and that cut name is what later
		// shows in the ranking.
		Assert.True(Desenhou("textfield \"Jogadora de nome\""));
		Engine.Click(550, 380);
		Engine.Step();
		Assert.True(Desenhou("label \"Sending"));
		Assert.Equal("ranking", Application.loadedLevelName);
		// Once the entry is sent, the level times are cleared and an id_ranking key is kept.
		Assert.False(PlayerPrefs.HasKey("tempo_level_1-1"));
		Assert.True(PlayerPrefs.HasKey("id_ranking"));

		Engine.Run(0.2f);
		Assert.True(Desenhou("label \"Jogadora de nome\" 212,"));
		Assert.True(Desenhou("label \"02:05.75\""));
		Assert.True(Desenhou("RGBA(1.00, 1.00, 0.00, 1.00)"));
	}

	[Fact]
	public void Fim_tenta_quatro_vezes_e_guarda_para_depois()
	{
		PlayerPrefs.SetFloat("tempo_level_2-2", 65.25f);
		using ServidorFalso falso = new ServidorFalso("erro");
		Proxy(falso.Porta);
		Enviar("Ana");
		Engine.Run(0.5f);
		// After four failed requests the entry is stored under salvaDepois, nome, tempo, pontos
		// and device for a later send, and the level time is still cleared.
		Assert.Equal(4, falso.Pedidos);
		Assert.Equal("1", PlayerPrefs.GetString("salvaDepois"));
		Assert.Equal("Ana", PlayerPrefs.GetString("nome"));
		Assert.Equal("01:05.25", PlayerPrefs.GetString("tempo"));
		Assert.Equal("0", PlayerPrefs.GetString("pontos"));
		Assert.Equal("mobile", PlayerPrefs.GetString("device"));
		Assert.False(PlayerPrefs.HasKey("tempo_level_2-2"));
		Assert.True(Desenhou("label \"Connection Error\""));
		Engine.Click(403, 428);
		Engine.Step();
		Assert.Equal("ranking", Application.loadedLevelName);
	}

	[Fact]
	public void Fim_sem_conexao_tenta_e_guarda_o_tempo_com_as_horas()
	{
		PlayerPrefs.SetFloat("tempo_level_3-3", 3725.25f);
		// Nothing listens on a free port, so each of the four attempts fails to connect and logs
		// "tentativa numero".
		Proxy(PortaLivre());
		Enviar("Bia");
		Engine.Run(0.5f);
		Assert.Equal(4, Logou("tentativa numero"));
		// 3725.25 s is 62 min 5.25 s, and minutes above 59 are kept rather than carried over.
		Assert.Equal("62:05.25", PlayerPrefs.GetString("tempo"));
		Assert.True(Desenhou("label \"Connection Error\""));
	}

	[Fact]
	public void Ranking_envia_o_pendente_e_lista_os_resultados()
	{
		// These keys match what a failed send from Fim stores, so opening ranking must send them
		// first and then clear salvaDepois.
		PlayerPrefs.SetString("salvaDepois", "1");
		PlayerPrefs.SetString("nome", "Pendente");
		PlayerPrefs.SetString("tempo", "00:01.00");
		PlayerPrefs.SetString("pontos", "0");
		PlayerPrefs.SetString("device", "mobile");
		PlayerPrefs.SetFloat("tempo_level_1-1", 1);
		Proxy(servidor.Porta);
		Engine.LoadScene("ranking");
		Engine.Step();
		Assert.True(Desenhou("label \"Loading"));
		Engine.Run(0.2f);
		Assert.False(PlayerPrefs.HasKey("salvaDepois"));
		Assert.False(PlayerPrefs.HasKey("tempo_level_1-1"));
		Assert.True(PlayerPrefs.HasKey("id_ranking"));
		Assert.True(Desenhou("label \"1\" 174,171"));
		Assert.True(Desenhou("label \"Pendente\" 212,168,250,30 RGBA(0.00, 0.40, 0.00, 1.00)"));
		Assert.True(Desenhou("label \"00:01.00\" 476,168"));
		Engine.Click(395, 437);
		Engine.Step();
		Assert.Equal("main", Application.loadedLevelName);
	}

	[Fact]
	public void Ranking_mostra_os_erros_de_conexao()
	{
		// An empty reply gives the longer message, and a port with no listener gives the shorter
		// one.
		using (ServidorFalso vazio = new ServidorFalso(""))
		{
			Proxy(vazio.Porta);
			Engine.LoadScene("ranking");
			Engine.Run(0.2f);
			Assert.True(Desenhou("label \"Connection error. Try again later.\""));
		}
		Proxy(PortaLivre());
		Engine.LoadScene("ranking");
		Engine.Run(0.2f);
		Assert.True(Desenhou("label \"Connection error.\""));
	}
}
