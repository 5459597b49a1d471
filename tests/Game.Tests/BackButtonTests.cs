/*
 * Checks that Escape, sent through the key command, closes the topmost popup or added scene first
 * and leaves a screen only when nothing is open over it. Each test opens screens by Press or by
 * setting panels active, then asserts which panels stay active and which scenes are loaded.
 */
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BackButtonTests : GameTest
{
	/// <summary>
	/// A returning player at chapter select with only the challenges chapter unlocked.
	/// </summary>
	void Start ()
	{
		AtChapterSelect ("CHALLENGES");
	}

	[Fact]
	public void BackLeavesChapterSelectAfterClosingItsPopups ()
	{
		Start ();
		ChapterSelect chapters = ChapterSelect._inst;
		// FREE is locked, so pressing it opens FreeDriveLockedPopUp; Escape closes that and leaves
		// the permission popup showing.
		Press ("chapter FREE");
		Press ("key Escape");
		Assert.False (chapters.FreeDriveLockedPopUp.activeSelf);
		Assert.True (chapters.permissionPopup.activeSelf);
		Press ("key Escape");
		Assert.False (chapters.permissionPopup.activeSelf);
		Assert.Contains ("android.permission.WRITE_EXTERNAL_STORAGE", EtceteraAndroid.RequestedPermissions);
		Press ("key Escape");
		Assert.True (Loaded ("Intro"));
	}

	[Fact]
	public void BackClosesTheDailyRewardThenLeavesTheLevelSelect ()
	{
		Start ();
		// With no currentDay saved, CAREER brings DailyReward up over LevelSelect, and Escape
		// drops only that overlay.
		Press ("chapter CAREER");
		Assert.True (Loaded ("DailyReward"));
		Press ("key Escape");
		Assert.False (Loaded ("DailyReward"));
		Assert.True (Loaded ("LevelSelect"));
		Press ("key Escape");
		Assert.True (Loaded ("ChapterSelect"));
	}

	[Fact]
	public void BackClosesTheStoreSettingsAndDealsOverAScreen ()
	{
		// Day 30, as AtLevelSelect saves, for a player who has had the daily rewards.
		PlayerPrefs.SetInt ("currentDay", 30);
		Start ();
		Press ("chapter CAREER");
		Press ("LevelSelect OpenStore");
		Press ("Store OpenDeals");
		Press ("key Escape");
		Assert.False (Loaded ("Deals"));
		Assert.True (Loaded ("Store"));
		Press ("key Escape");
		Assert.False (Loaded ("Store"));
		Press ("LevelSelect SettingsBtn");
		Press ("key Escape");
		Assert.False (Loaded ("Settings"));
		Assert.True (Loaded ("LevelSelect"));
	}

	[Fact]
	public void BackInTheGarageClosesPopupsThenReturns ()
	{
		PlayerPrefs.SetInt ("currentDay", 30);
		Start ();
		Press ("chapter CHALLENGES");
		Press ("LevelSelect GarageBtn");
		BaseGarage._inst.CarLockedPopUp.SetActive (true);
		Press ("key Escape");
		Assert.False (BaseGarage._inst.CarLockedPopUp.activeSelf);
		Press ("key Escape");
		Assert.True (Loaded ("LevelSelect_missions"));
		// Reopened by command, the garage then goes back to ChapterSelect rather than to the
		// mission levels.
		Press ("load Garage");
		// With a download showing, Escape asks to confirm the cancel instead of leaving.
		BaseGarage._inst.DownloadingPanel.SetActive (true);
		Press ("key Escape");
		Assert.True (BaseGarage._inst.DownloadingCancelConfirmPanel.activeSelf);
		Press ("key Escape");
		Assert.False (BaseGarage._inst.DownloadingCancelConfirmPanel.activeSelf);
		BaseGarage._inst.DownloadingPanel.SetActive (false);
		Press ("key Escape");
		Assert.True (Loaded ("ChapterSelect"));
	}

	[Fact]
	public void BackOnGameOverClosesItsPanelsThenGoesToTheLevels ()
	{
		PlayerPrefs.SetInt ("currentDay", 30);
		Start ();
		// Mission mode sends GameOver's back to LevelSelect_missions.
		RALVENIXGameConstants.isMissionMode = true;
		Press ("load GameOver");
		GameOver._inst.FeedbackPanel.SetActive (true);
		Press ("key Escape");
		Assert.False (GameOver._inst.FeedbackPanel.activeSelf);
		Press ("key Escape");
		Assert.True (Loaded ("LevelSelect_missions"));
	}
}
