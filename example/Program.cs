/*
 * Drives one chosen game from text commands and prints a status line for each. Main takes a single
 * game name, Start resets the engine, registers that game's levels and loads a level. Each
 * following non-blank line goes to Run, which holds the named inputs, steps the engine a number of
 * fixed frames and asks Status for a summary. Text meshes are recorded before the steps and
 * compared afterwards, so only changed texts are printed. The list of started sounds is cleared
 * after each line, so every report shows only the sounds started during that line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The host: registers the chosen game's levels (built in code), loads the first, then reads lines
/// of "FRAMES [name[=value] ...]" from standard input and prints one status line after each.
/// </summary>
public static class Program
{
	/// <summary>
	/// One frame is 1/60 s, so a line starting "60" advances one second.
	/// </summary>
	public const float Step = 1 / 60f;

	public static int Main(string[] args)
	{
		// Exit code 2 when there is not exactly one argument or the name is unknown.
		if (args.Length != 1 || !Start(args[0]))
		{
			Console.Error.WriteLine("usage: dotnet run --project example -- ad|sa|ys   (then lines of: FRAMES [name[=value] ...])");
			return 2;
		}
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Blank lines are skipped without output, which also guarantees Run gets at least one
			// word.
			if (line.Trim().Length == 0) continue;
			string status = Run(line);
			// A bad line prints a "?" message and reading goes on.
			Console.WriteLine(status ?? "? " + line + ": expected FRAMES [name[=value] ...]");
		}
		return 0;
	}

	/// <summary>Registers the game's levels and loads the first; false for an unknown game.</summary>
	public static bool Start(string game)
	{
		// Engine state is reset before any registration.
		Engine.Reset();
		if (game == "ad") AdGame.Register();
		else if (game == "sa") SaGame.Register();
		else if (game == "ys") YsGame.Register();
		else return false;
		Engine.LoadLevelNow(Application.loadedLevelName);
		return true;
	}

	/// <summary>Holds the named input for FRAMES frames; returns the status line, or null for a bad line.</summary>
	public static string Run(string line)
	{
		// A null separator splits on whitespace; with empty entries removed, words[0] is the first
		// word.
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		int frames;
		// The count must be a non-negative integer; 0 only reports the current state.
		if (!int.TryParse(words[0], out frames) || frames < 0) return null;
		// Inputs are released for every line, so a key is held only for that line's frames.
		Input.ReleaseAll();
		for (int i = 1; i < words.Length; i++)
		{
			string[] kv = words[i].Split('=');
			// "Mouse_0" becomes "Mouse 0", so a name containing a space can be written as one
			// word.
			if (kv[0].StartsWith("Mouse_")) kv[0] = "Mouse " + kv[0].Substring(6);
			float v;
			// A bare name holds a key, "mouse=x,y" sets the pointer and "name=value" sets an axis,
			// such as "Horizontal=-1"; any other value returns null.
			if (kv.Length == 1) Input.SetKey(kv[0], true);
			else if (kv[0] == "mouse")
			{
				string[] xy = kv[1].Split(',');
				Input.mousePosition = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
			}
			else if (float.TryParse(kv[1], NumberStyles.Float, CultureInfo.InvariantCulture, out v)) Input.SetAxis(kv[0], v);
			else return null;
		}
		// Taken before stepping so Status can find texts that changed during these frames.
		Dictionary<TextMesh, string> before = Texts();
		for (int i = 0; i < frames; i++) Engine.Step(Step);
		string status = Status(before);
		// Cleared after the status is built so the next line starts with an empty list.
		AudioSource.started.Clear();
		return status;
	}

	static Dictionary<TextMesh, string> Texts()
	{
		Dictionary<TextMesh, string> d = new Dictionary<TextMesh, string>();
		// Keyed by the TextMesh object itself, so two meshes with the same name are kept apart.
		foreach (TextMesh t in (TextMesh[])UnityEngine.Object.FindObjectsOfType(typeof(TextMesh))) d[t] = t.text;
		return d;
	}

	static string Status(Dictionary<TextMesh, string> before)
	{
		StringBuilder s = new StringBuilder();
		s.Append("frame ").Append(Engine.frame).Append(' ').Append(Application.loadedLevelName);
		GameObject hero = GameObject.Find("hero");
		ud_chara chr = hero != null ? hero.GetComponent<ud_chara>() : null;
		// The hero part appears only when an object named "hero" exists and has ud_chara.
		if (chr != null) s.Append(" | hero ").Append(Fmt(hero.transform.position)).Append(" sct ").Append(chr.sct).Append(" life ").Append(Num(chr.life));
		GameObject god = GameObject.Find("god");
		if (god != null) s.Append(" | score ").Append(god.GetComponent<ud_god>().score).Append(" zanki ").Append(god.GetComponent<ud_god>().zanki);
		int enemies = 0;
		// Counts living enemies: dead is 0 and one of the four games' enemy components is present,
		// so other ud_chara objects, such as the title or dialogue objects, are not counted.
		foreach (ud_chara c in (ud_chara[])UnityEngine.Object.FindObjectsOfType(typeof(ud_chara)))
			if (c.dead == 0 && (c.GetComponent<ad_teki>() != null || c.GetComponent<sa_teki>() != null || c.GetComponent<sa_boss>() != null || c.GetComponent<ys_teki>() != null)) enemies++;
		s.Append(" | enemies ").Append(enemies);
		GameObject boss = GameObject.Find("boss");
		ud_chara bc = boss != null ? boss.GetComponent<ud_chara>() : null;
		if (bc != null) s.Append(" | boss sct ").Append(bc.sct).Append(" life ").Append(Num(bc.life));
		List<string> changed = new List<string>();
		foreach (KeyValuePair<TextMesh, string> t in Texts())
		{
			string old;
			// A mesh counts as changed when it is new or its text differs; meshes gone since the
			// snapshot are not reported.
			if (!before.TryGetValue(t.Key, out old) || old != t.Value) changed.Add(t.Key.name + "=" + t.Value);
		}
		if (changed.Count > 0) s.Append(" | text ").Append(string.Join(" ", changed));
		if (AudioSource.started.Count > 0)
		{
			List<string> names = new List<string>();
			Dictionary<string, int> count = new Dictionary<string, int>();
			foreach (string n in AudioSource.started)
			{
				// Names keep the order of their first start; a repeated sound prints as, for
				// example, "snd_shot*3".
				if (!count.ContainsKey(n)) { count[n] = 0; names.Add(n); }
				count[n]++;
			}
			s.Append(" | sound");
			foreach (string n in names) s.Append(' ').Append(n).Append(count[n] > 1 ? "*" + count[n] : "");
		}
		return s.ToString();
	}

	/// <summary>
	/// At most two decimals in the invariant culture: 3.14159 gives "3.14", 2 gives "2".
	/// </summary>
	static string Num(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }
	static string Fmt(Vector3 v) { return "(" + Num(v.x) + ", " + Num(v.y) + ", " + Num(v.z) + ")"; }
}
