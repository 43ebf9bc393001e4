// Host example: builds each scene with the objects and the inspector values that its scripts look
// up, as the engine's scene files would. One layout serves every level_W-L (README lists it).
using UnityEngine;

public static class Cenas
{
	/// <summary>
	/// The as cast gives null instead of throwing when the loaded object is not an AudioClip, so a
	/// wrong asset leaves the inspector field empty.
	/// </summary>
	static AudioClip Som(string nome) => Resources.Load("Sounds/" + nome) as AudioClip;

	static GameObject Objeto(string nome, float x, float y, float z, Transform pai = null)
	{
		GameObject o = new GameObject(nome);
		o.transform.position = new Vector3(x, y, z);
		// A null parent makes a root object. Engine.LoadScene destroys the roots that are not
		// kept, and their children go with them.
		o.transform.parent = pai;
		return o;
	}

	/// <summary>
	/// Engine.Triggers reports contact as a sphere test: the centres are at most the sum of the
	/// radii apart, and at least one of the two colliders is a trigger.
	/// </summary>
	static GameObject Gatilho(string nome, float x, float y, float z, float raio)
	{
		GameObject o = Objeto(nome, x, y, z);
		Collider c = o.AddComponent<Collider>();
		c.isTrigger = true;
		c.radius = raio;
		return o;
	}

	static GameObject Particula(string nome)
	{
		GameObject o = Objeto(nome, 0, -10, 0);
		o.AddComponent<ParticleEmitter>();
		return o;
	}

	static void Musica(string clip)
	{
		GameObject o = new GameObject("Musica");
		o.AddComponent<AudioSource>().clip = Som(clip);
		o.AddComponent<MusicManager>();
	}

	// Each menu scene: its script, CameraFade and AudioSource on one object, and the menu music.
	static T Menu<T>(string nome, bool musica = true) where T : MonoBehaviour
	{
		GameObject o = new GameObject(nome);
		// While a scene is being built, Awake on added components waits until the whole builder
		// has returned. The fields set on the returned script by the callers below are therefore
		// in place before its Awake runs.
		T script = o.AddComponent<T>();
		o.AddComponent<CameraFade>();
		o.AddComponent<AudioSource>();
		// Main passes false, so the main scene gets no menu music object.
		if (musica) Musica("musica_menu");
		return script;
	}

	public static void Registrar()
	{
		Engine.RegisterScene("ilusiva", () =>
		{
			GameObject o = new GameObject("Ilusiva");
			o.AddComponent<Ilusiva>();
			o.AddComponent<CameraFade>();
		});
		Engine.RegisterScene("main", () =>
		{
			Main m = Menu<Main>("Main", false);
			m.num_levels = 36;
			m.sound_bthover = Som("bthover");
			m.sound_btclick = Som("btclick");
			m.sound_move = Som("move");
			m.sound_JanelaEntrada = Som("JanelaEntrada");
		});
		Engine.RegisterScene("LevelMenu", () =>
		{
			LevelMenu m = Menu<LevelMenu>("LevelMenu");
			m.num_levels = 36;
			m.sound_bthover = Som("bthover");
			m.sound_btclick = Som("btclick");
			m.sound_JanelaEntrada = Som("JanelaEntrada");
		});
		Engine.RegisterScene("ranking", () =>
		{
			ranking r = Menu<ranking>("ranking");
			r.sound_btclick = Som("btclick");
			r.sound_JanelaEntrada = Som("JanelaEntrada");
		});
		Engine.RegisterScene("Fim", () => Menu<Fim>("Fim").num_levels = 36);
		// Registers level_1-1 through level_6-6, 36 names, which matches the num_levels of 36 set
		// above; all of them share the one Level builder.
		for (int w = 1; w <= 6; w++)
			for (int l = 1; l <= 6; l++)
				Engine.RegisterScene("level_" + w + "-" + l, Level);
	}

	static void Level()
	{
		GameObject camera = Objeto("Camera", 37.3f, 25.3f, -11.8f);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<Jogo>().gui_style_relogio = new GUIStyle();
		// Its Camera starts disabled, so the frame loop skips it until something enables it.
		Objeto("CameraVoadora", 20, 12, -45).AddComponent<Camera>().enabled = false;
		Musica("musica_level");

		GameObject saida = Gatilho("PortalSaida", 12, 0, 0, 0.5f);
		saida.tag = "saida";
		saida.AddComponent<MeshRenderer>();
		saida.AddComponent<Portal>().Particula = Particula("ParticulaSaida");
		Gatilho("PortalEntrada", 0, 0, 0, 0.5f).AddComponent<Portal>().Particula = Particula("ParticulaEntrada");

		// With radius 0.3 at height 0.35, the player is 0.35 from PortalEntrada's centre, within
		// 0.3 + 0.5 = 0.8. Their OnTriggerEnter therefore fires on the first frame.
		GameObject jogador = Objeto("Player", 0, 0.35f, 0);
		jogador.tag = "Player";
		Player player = jogador.AddComponent<Player>();
		player.Destino = saida;
		player.ParticulaExplode = Particula("ParticulaExplode");
		jogador.AddComponent<AudioSource>();
		jogador.AddComponent<MeshRenderer>();
		jogador.AddComponent<Collider>().radius = 0.3f;
		Objeto("Sombra", 0, 0, 0);

		// One emitter object is shared by both losango items.
		GameObject item = Particula("ParticulaItem");
		for (int i = 1; i <= 2; i++)
		{
			// The items sit at x 4 and 8, both farther than the player's 0.8 touch distance at the
			// start.
			GameObject losango = Gatilho("losango" + i, 4 * i, 0.35f, 0, 0.5f);
			losango.tag = "item";
			losango.AddComponent<losango>().Particula = item;
		}
		Gatilho("Bomba", 0, 0.35f, 6, 0.5f).tag = "explosivo";

		Objeto("Dedo", 50, 970, 0).transform.localScale = Vector3.zero;
		Gatilho("Tutorial", -6, 0.35f, 0, 1).AddComponent<Tutorial>();
		Gatilho("GatilhoBox", -12, 0.35f, 0, 0.5f).AddComponent<box_desaparece>();
		Objeto("box_desaparece", -12, 0.35f, 2);

		GameObject fundo = Objeto("Fundo", 20, -5, -20);
		// Both planes are children of Fundo and sit 0.1 apart in y, so they are destroyed together
		// with it.
		Objeto("bgPlano1", 20, -5, -20, fundo.transform).AddComponent<MeshRenderer>();
		Objeto("bgPlano2", 20, -4.9f, -20, fundo.transform).AddComponent<MeshRenderer>();
		bg_scrolling bg = fundo.AddComponent<bg_scrolling>();
		bg.material1 = new Material();
		bg.material2 = new Material();
		bg.texturaMultiply = new Texture2D(256, 256) { name = "bg_multiply" };
		bg.texturaAnimada = new Texture2D(256, 256) { name = "bg_animada" };
		bg.x = 0.02f;
		bg.y = 0.01f;

		GameObject caminho = Objeto("Caminho", 0, 0, -4);
		caminho.AddComponent<PathAnimation>().ShowGizmos = true;
		Objeto("P1", 0, 0, -4, caminho.transform);
		Objeto("P2", 4, 0, -4, caminho.transform);
		Objeto("P10", 8, 0, -4, caminho.transform);

		Objeto("Orientacao", 20, 5, -20).AddComponent<orientaation>().orienta = jogador.transform;
		new GameObject("Teste").AddComponent<teste>();
	}
}
