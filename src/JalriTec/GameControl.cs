/*
 * Each frame, Escape quits the application and the Submit button loads the scene at build index 0,
 * which restarts the game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace JalriTec
{
    /// <summary>
    /// Controls In-game related functions
    /// </summary>
    public class GameControl : MonoBehaviour
    {
        /// <summary>
        /// Quit Application when Esc is pressed, load the first scene on Submit
        /// </summary>
        private void Update()
        {
            // Quits Application
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // This has no effect when running inside the editor.
                Application.Quit();
            }
			if (Input.GetButtonDown("Submit"))
			{
				Application.LoadLevel(0);
			}

        }
    }
}
