// Stand-in for the Niobium Studios daily-rewards asset: its interface is a canvas the game shows, whose claim
// button hands one prize a calendar day to the game (onClaimPrize); the asset keeps the day of the last claim.
using System;
using UnityEngine;

namespace NiobiumStudios
{
	public class DailyRewardsInterface : MonoBehaviour
	{
		public Canvas canvas;

		/// <summary>What the game does with a claimed prize.</summary>
		public static Action onClaimPrize;

		/// <summary>The claim button: once a calendar day.</summary>
		public void OnClaimClick ()
		{
			string today = DateTime.Now.ToString ("yyyy-MM-dd");
			if (PlayerPrefs.GetString ("NiobiumLastRewardDay", "") == today) return;
			PlayerPrefs.SetString ("NiobiumLastRewardDay", today);
			if (onClaimPrize != null) onClaimPrize ();
		}
	}
}
