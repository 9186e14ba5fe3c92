using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts a level of the start's own builders, with the log caught, and plays it as a player would.
static class Play
{
	static StringWriter log;

	public static string Log { get { return log.ToString(); } }

	public static void Fresh()
	{
		log = new StringWriter();
		Console.SetOut(log);
		Engine.Reset();
	}

	public static void Level(int level)
	{
		Fresh();
		Levels.Register();
		Engine.Load(level);
	}

	public static void For(float seconds)
	{
		Engine.RunUntil(Time.time + seconds);
	}

	public static void Press(string button)
	{
		Input.Set(button, 1);
		Engine.Step();
		Input.Set(button, 0);
	}

	public static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	// Before the first frame, so the bee's Start takes the new place as its own.
	public static void PlaceBee(string player, Vector3 position)
	{
		Find<Transform>("Bee " + player).position = position;
	}

	public static Vector3 Hive(string player)
	{
		return Find<Transform>("Hive " + player).position;
	}

	public static int Count(string line)
	{
		return Log.Split(line).Length - 1;
	}
}
