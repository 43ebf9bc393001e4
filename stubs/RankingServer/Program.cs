// Stand-in of the online ranking service that the game posts to and loads from
// (rankingMobile.php). Run with --urls http://127.0.0.1:PORT; the game reaches it as its HTTP
// proxy, so it answers on any path and for any host. Records live in memory.
//   POST opt=gravar, nome, tempo ("mm:ss.ff"), pontos, device  ->  ok;<id>
//   GET opt=carregar&dev=D&id=I  ->  rows "D;<pos>;<id>;<nome>;<tempo>;<pontos>|", fastest first,
//   at most 10, then record I with its own position when it is not among them.
var app = WebApplication.CreateBuilder(args).Build();
var registros = new List<(int id, string nome, string tempo, string pontos, string device)>();

app.Run(async ctx =>
{
	var form = ctx.Request.HasFormContentType ? await ctx.Request.ReadFormAsync() : null;
	string Campo(string nome) => form != null && form.ContainsKey(nome) ? form[nome].ToString() : ctx.Request.Query[nome].ToString();
	string resposta;
	lock (registros)
	{
		if (Campo("opt") == "gravar")
		{
			int id = registros.Count + 1;
			registros.Add((id, Campo("nome"), Campo("tempo"), Campo("pontos"), Campo("device")));
			resposta = "ok;" + id;
		}
		else if (Campo("opt") == "carregar")
		{
			string dev = Campo("dev"), meu = Campo("id");
			var ordem = registros.Where(r => r.device == dev).OrderBy(r => r.tempo.Length).ThenBy(r => r.tempo, StringComparer.Ordinal).ThenBy(r => r.id).ToList();
			var linhas = ordem.Select((r, i) => (r, pos: i + 1)).Where(x => x.pos <= 10 || x.r.id.ToString() == meu);
			resposta = string.Concat(linhas.Select(x => $"{dev};{x.pos};{x.r.id};{x.r.nome};{x.r.tempo};{x.r.pontos}|"));
		}
		else resposta = "erro: opt";
	}
	await ctx.Response.WriteAsync(resposta);
});
app.Run();
