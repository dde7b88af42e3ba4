// Stand-in for the project's SteamManager script (no Steam host here): there is no instance, as on a plain device.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public bool steamEnabled;

    /// <summary>
    /// Always null: the game does not run under Steam.
    /// </summary>
    public static SteamManager Instance
    {
        get { return null; }
    }
}
