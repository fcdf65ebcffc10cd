// The host's scene list: a builder for each Loader.Level index, as the player build's scene files, and the prefabs.
using UnityEngine;

public static class Scenes
{
	public static void RegisterAll()
	{
		Engine.RegisterScene((int)Loader.Level.Intro, FrontEndScenes.Intro);
		Engine.RegisterScene((int)Loader.Level.MainMenu, FrontEndScenes.MainMenu);
		Engine.RegisterScene((int)Loader.Level.EmptyScene, FrontEndScenes.Loading);
		TutorialScenes.Register();
		LevelScenes.Register();
	}
}
