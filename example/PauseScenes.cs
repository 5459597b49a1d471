// The pause and settings overlays, and the older pause template's scene.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Builds the Pause scene as its scene file holds it: one canvas holding the panels, and a
	/// Pause component on its own object whose fields are set directly to those panels. Each panel
	/// created with false is deactivated by World.UI before it is returned, so every top-level
	/// panel starts hidden.
	/// </summary>
	static void Pause ()
	{
		GameObject canvas = World.UI ("PauseCanvas");
		Pause pause = World.Obj ("Pause").With<Pause> ();
		pause.pausePanel = World.UI ("PausePanel", canvas, false);
		pause.pausePanelFreeDrive = World.UI ("PausePanelFreeDrive", canvas, false);
		pause.reallyWantToQuitPanel = World.UI ("QuitPanel", canvas, false);
		// The quit question text is a child of the quit panel, so it is hidden and shown together
		// with that panel.
		pause.areYouSureQuitText = World.Text ("AreYouSure", pause.reallyWantToQuitPanel);
		pause.reallyWantToRestartPanel = World.UI ("RestartPanel", canvas, false);
		pause.reallyWantToGoToGaragePanel = World.UI ("GaragePanel", canvas, false);
		// World.Slider's third argument sets maxValue, so this slider runs up to 5 and the two
		// audio sliders below run up to 6.
		pause.sensitivitySlider = World.Slider ("Sensitivity", pause.pausePanel, 5);
		// The blip is inactive in its own right, so it stays hidden even when the pause panel is
		// shown, until something activates it.
		pause.CarUnlockBlip = World.UI ("CarUnlockBlip", pause.pausePanel, false);
		pause.CarOnGarageBtn = World.Image ("GarageButton", pause.pausePanel);
		pause.sfxSlider = World.Slider ("SFX", pause.pausePanel, 6);
		pause.musicSlider = World.Slider ("Music", pause.pausePanel, 6);
	}

	/// <summary>
	/// Builds the Settings scene: four hidden panels under one canvas, with the control buttons,
	/// sprites and control images inside controlsPanel and the audio sliders inside audioPanel.
	/// </summary>
	static void Settings ()
	{
		GameObject canvas = World.UI ("SettingsCanvas");
		Settings settings = World.Obj ("Settings").With<Settings> ();
		settings.controlsPanel = World.UI ("ControlsPanel", canvas, false);
		settings.tutorialsPanel = World.UI ("TutorialsPanel", canvas, false);
		settings.audioPanel = World.UI ("AudioPanel", canvas, false);
		settings.selectInstructorPanel = World.UI ("SelectInstructorPanel", canvas, false);
		settings.volumeController = World.Slider ("Volume", settings.audioPanel);
		// Each name must match a public field of Settings whose type accepts a Button. GetField
		// returns null for an unknown or non-public name, and SetValue on null then throws, so the
		// rest of the scene is not built.
		foreach (string b in new[] { "LHC", "RHC", "LeftHandButtonSelect", "RightHandButtonSelect", "RHCTilt", "LHCTilt", "audioButton", "switchButton", "ControlPanelButton", "TutorialPanelButton" }) {
			Button button = World.Button (b, settings.controlsPanel);
			typeof (Settings).GetField (b).SetValue (settings, button);
		}
		// The sprites have a name and nothing else. The same name-to-field rule applies as for the
		// buttons above.
		foreach (string sprite in new[] { "audioMuteButton", "audioOnButton", "Control_yellow", "Control_white", "Tutorial_yellow", "Tutorial_white",
			"leftButton", "rightButton", "leftSteering", "rightSteering", "leftTilt", "rightTilt" })
			typeof (Settings).GetField (sprite).SetValue (settings, new Sprite { name = sprite });
		settings.tiltSensitivitySlider = World.Slider ("TiltSensitivity", settings.controlsPanel, 5);
		// These texts and objects hang on the canvas itself rather than on a panel, so they stay
		// active when every panel is hidden.
		settings.reviveCountText = World.Text ("ReviveCount", canvas);
		settings.restoreButton = World.UI ("RestorePurchases", canvas);
		settings.Manual_on = World.UI ("ManualOn", settings.controlsPanel);
		settings.Manual_off = World.UI ("ManualOff", settings.controlsPanel);
		settings.SelectInstructor_p1 = World.Text ("SelectInstructor1", canvas);
		settings.SelectInstructor_p2 = World.Text ("SelectInstructor2", canvas);
		settings.icloudText = World.UI ("iCloud", canvas);
		settings.leftHandPanel = World.UI ("LeftHandPanel", settings.controlsPanel, false);
		settings.rightHandPanel = World.UI ("RightHandPanel", settings.controlsPanel, false);
		settings.tiltPanel = World.UI ("TiltPanel", settings.controlsPanel, false);
		// The Toggle is added bare, with no Image, unlike the buttons, which World.Button pairs
		// with an Image.
		settings.flipControlsToggle = World.UI ("FlipControls", settings.controlsPanel).With<Toggle> ();
		settings.buttonControlsImage = World.Image ("ButtonControls", settings.controlsPanel);
		settings.steeringCongrolImage = World.Image ("SteeringControls", settings.controlsPanel);
		settings.tiltCongrolImage = World.Image ("TiltControls", settings.controlsPanel);
		settings.sfxSlider = World.Slider ("SFX", settings.audioPanel, 6);
		settings.musicSlider = World.Slider ("Music", settings.audioPanel, 6);
		// No field here keeps a reference to the share panel, and it starts hidden.
		World.UI ("SharePanel", canvas, false).With<SharePanel> ();
		// Tutorials goes on the hidden tutorials panel itself, not on a child object. Its pages
		// and buttons therefore sit under an inactive parent until that panel is shown.
		Tutorials tutorials = settings.tutorialsPanel.With<Tutorials> ();
		// Creates three pages named "TutorialPage 0" to "TutorialPage 2", all active in their own
		// right.
		tutorials.tutorialPages = World.Many ("TutorialPage", settings.tutorialsPanel, 3);
		tutorials.prevButton = World.Button ("Prev", settings.tutorialsPanel);
		tutorials.nextButton = World.Button ("Next", settings.tutorialsPanel);
	}

	// The older pause template: a panel over play, win or lose to "GameOver", retry and level select.
	static void GamePlay ()
	{
		GamePlay play = World.Obj ("GamePlay").With<GamePlay> ();
		// The pause screen is a hidden child of the GamePlay object rather than of a canvas.
		play.pauseScreenPanel = World.UI ("PauseScreen", play.gameObject, false);
		World.Obj ("ResetLevel").With<ResetLevel> ();
		// Both the AudioSource and ControlMusic end up on the "Music" object. The AudioSource is
		// added first, so it is already present when ControlMusic is added, and the same holds for
		// "Effects" on the next line.
		World.Obj ("Music").With<AudioSource> ().gameObject.With<ControlMusic> ();
		World.Obj ("Effects").With<AudioSource> ().gameObject.With<ControlSFX> ();
	}
}
