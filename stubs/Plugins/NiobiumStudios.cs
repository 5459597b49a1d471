// Stand-in for the Niobium Studios daily-rewards asset: its interface is a canvas the game shows.
using UnityEngine;

namespace NiobiumStudios
{
	public class DailyRewardsInterface : MonoBehaviour
	{
		public Canvas canvas;
	}
}
