/*
 * Holds two Inspector flags, isCheckpoint and isParkticket; Start does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Prime31;

public class PlayAnim : MonoBehaviour
{
    public bool isCheckpoint;
    public bool isParkticket;


    // Use this for initialization
    void Start()
    {
    }
}
