// The scenes of the game, built as their scene files would be: the objects the scripts look up or that
// the jobs touch, with their fields wired. Scene files and art are not here; this is the host's part.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
	public static readonly List<string> Build = new List<string> { "Main", "Intro", "ChapterSelect" };

	/// <summary>Hands the engine stand-in its scene table and scene builder.</summary>
	public static void Install ()
	{
		Host.BuildScenes = Build;
		Host.SceneBuilder = Make;
	}

	/// <summary>Starts the game as the player would: build index 0, then one second of frames.</summary>
	public static void Boot ()
	{
		Install ();
		SceneManager.LoadScene (0);
		Host.Wait (1f);
	}

	static void Make (string scene)
	{
		switch (scene) {
		case "Main": MainScene (); break;
		case "Intro": Intro (); break;
		case "ChapterSelect": ChapterSelect (); break;
		}
	}

	// Build index 0: the boot controller and the services kept across scenes.
	static void MainScene ()
	{
		MainController main = World.Obj ("MainController").With<MainController> ();
		main.lockedBuild = true;
		World.Obj ("DateMaster").With<DateMaster> ();
	}

	static void Intro ()
	{
		GameObject canvas = World.UI ("Canvas");
		Intro intro = World.Obj ("Intro").With<Intro> ();
		intro.exitGamePanel = World.UI ("ExitGamePanel", canvas, false);
		intro.CharacterSelectPanel = World.UI ("CharacterSelectPanel", canvas, false);
		SelectInstructor select = World.UI ("SelectInstructor", intro.CharacterSelectPanel).With<SelectInstructor> ();
		select.Chosen_CharacterTick = World.Many ("Tick", select.gameObject, 4, false);
		select.ContinueCharacterSelection = World.Button ("Continue", select.gameObject);
		select.ContinueBtnText = World.Text ("Continue Text", select.ContinueCharacterSelection.gameObject);
	}

	static void ChapterSelect ()
	{
		GameObject canvas = World.UI ("Canvas");
		ChapterSelect chapters = World.Obj ("ChapterSelect").With<ChapterSelect> ();
		chapters.FreeDriveLockedPopUp = World.UI ("FreeDriveLockedPopUp", canvas, false);
		chapters.FreeDriveUnLockedPopUp = World.UI ("FreeDriveUnLockedPopUp", canvas, false);
		chapters.CongratsPopUp = World.UI ("CongratsPopUp", canvas, false);
		chapters.permissionPopup = World.UI ("PermissionPopup", canvas, false);
	}
}
