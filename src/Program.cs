// The start: builds the menu and both arenas (Levels) on the stand-in engine and plays them on an input
// file with one line per change, "<seconds> <name> <value>", where # starts a comment.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Levels.Register();
		Engine.Load(0);
		foreach (string line in File.ReadAllLines(args[0]))
		{
			string[] words = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 3)
			{
				Engine.RunUntil(float.Parse(words[0], CultureInfo.InvariantCulture));
				Input.Set(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
			}
		}
		foreach (GameObject body in Engine.Scene)
		{
			if (body.rigidbody != null)
			{
				Console.WriteLine("end " + body.name + " at " + body.transform.position);
			}
		}
	}
}
