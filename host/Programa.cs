// Host example: does the engine's part. It builds the scenes, steps frames and takes a player's
// input as typed lines (wait S, click X Y, type TEXT, move NAME X Y Z, screen, quit).
using System;
using System.Globalization;
using UnityEngine;

public static class Programa
{
	public static void Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Cenas.Registrar();
		Engine.LoadScene(args.Length > 0 ? args[0] : "ilusiva");
		string linha;
		while ((linha = Console.ReadLine()) != null && linha.Trim() != "quit")
		{
			string[] p = linha.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (p.Length == 0) continue;
			try
			{
				switch (p[0])
				{
					case "wait": Engine.Run(float.Parse(p[1])); break;
					case "click": Engine.Click(float.Parse(p[1]), float.Parse(p[2])); break;
					case "type": Engine.Type(linha.Trim().Substring(5)); break;
					case "move":
						GameObject o = GameObject.Find(p[1]);
						if (o) o.transform.position = new Vector3(float.Parse(p[2]), float.Parse(p[3]), float.Parse(p[4]));
						else Console.WriteLine("no object " + p[1]);
						break;
					case "screen":
						Console.WriteLine("scene " + Application.loadedLevelName);
						foreach (string d in Engine.Drawn) Console.WriteLine(d);
						foreach (string d in Engine.Gizmos) Console.WriteLine(d);
						break;
					default: Console.WriteLine("commands: wait S, click X Y, type TEXT, move NAME X Y Z, screen, quit"); break;
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("bad command: " + linha);
			}
		}
	}
}
