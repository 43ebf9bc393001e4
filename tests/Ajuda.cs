// Test helpers: each test starts from a fresh world and its own PlayerPrefs file, with the host's
// own scenes; servers for the ranking tests.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test class; xUnit builds a new instance for each test, so this constructor resets
/// the shared static state before every test.
/// </summary>
public abstract class Cena
{
	protected Cena()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Echo = false;
		Engine.Reset();
		// A fresh empty temp file per test; PlayerPrefs reloads whenever this path differs from
		// the one it last read, so no earlier test's keys carry over.
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
		Cenas.Registrar();
	}

	protected static bool Desenhou(string trecho) => Engine.Drawn.Any(d => d.Contains(trecho));
	protected static int Logou(string trecho) => Engine.Log.Count(l => l.Contains(trecho));
	protected static Transform Em(string nome) => GameObject.Find(nome).transform;
	/// <summary>
	/// The Engine.Step after the move lets the scripts react to the new position before the test
	/// asserts.
	/// </summary>
	protected static void Mover(string nome, float x, float y, float z) { Em(nome).position = new Vector3(x, y, z); Engine.Step(); }
	/// <summary>
	/// WWW copies HttpClient.DefaultProxy when it is constructed, so this must be set before the
	/// game makes its request.
	/// </summary>
	protected static void Proxy(int porta) => System.Net.Http.HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + porta);

	internal static int PortaLivre()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int porta = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return porta;
	}
}

/// <summary>The ranking stand-in (stubs/RankingServer), started on a free loopback port.</summary>
public sealed class ServidorRanking : IDisposable
{
	readonly Process processo;
	public readonly int Porta;

	public ServidorRanking()
	{
		// Walks up from the test output folder to the first folder that holds README.md; the
		// server's path is built from there.
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "README.md"))) dir = Path.GetDirectoryName(dir);
		string config = AppContext.BaseDirectory.Contains("/Release/") ? "Release" : "Debug";
		string dll = Path.Combine(dir, "stubs/RankingServer/bin", config, "net10.0/RankingServer.dll");
		Porta = Cena.PortaLivre();
		processo = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls http://127.0.0.1:{Porta}") { RedirectStandardOutput = true });
		// Polls up to 100 times at 100 ms, about 10 s, and returns at the first accepted
		// connection; if none is accepted, the constructor still returns once the loop ends.
		for (int i = 0; i < 100; i++)
		{
			try { using TcpClient c = new TcpClient("127.0.0.1", Porta); return; }
			catch (SocketException) { Thread.Sleep(100); }
		}
	}

	public void Dispose() { processo.Kill(); processo.WaitForExit(); }
}

/// <summary>A server that gives every request the same reply and counts the requests.</summary>
public sealed class ServidorFalso : IDisposable
{
	readonly TcpListener ouvinte = new TcpListener(IPAddress.Loopback, 0);
	public int Pedidos;
	public int Porta => ((IPEndPoint)ouvinte.LocalEndpoint).Port;

	public ServidorFalso(string resposta)
	{
		ouvinte.Start();
		Task.Run(async () =>
		{
			// Dispose stops the listener, which makes the pending accept throw; the empty catch
			// ends the loop there.
			try
			{
				while (true)
				{
					using TcpClient c = await ouvinte.AcceptTcpClientAsync();
					NetworkStream s = c.GetStream();
					StreamReader r = new StreamReader(s);
					int tamanho = 0;
					// Reads header lines up to the blank line, then reads the body by its
					// Content-Length, so the request is consumed before the reply goes out.
					// Substring(15) drops the 15-character header name.
					for (string l = r.ReadLine(); !string.IsNullOrEmpty(l); l = r.ReadLine())
						if (l.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) tamanho = int.Parse(l.Substring(15));
					r.Read(new char[tamanho], 0, tamanho);
					Interlocked.Increment(ref Pedidos);
					byte[] b = Encoding.UTF8.GetBytes($"HTTP/1.1 200 OK\r\nContent-Length: {resposta.Length}\r\nConnection: close\r\n\r\n{resposta}");
					s.Write(b, 0, b.Length);
				}
			}
			catch (Exception) { }
		});
	}

	public void Dispose() => ouvinte.Stop();
}
