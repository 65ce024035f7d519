/*
 * Exposes a static Instance and an Authenticated property that returns false in every case, so
 * callers always see the player as not authenticated.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game Center/Initialisation")]
public class GameCenterInitialise : MonoBehaviour
{
    static GameCenterInitialise instance = null;

    public static GameCenterInitialise Instance { get { return instance; } }

    public bool Authenticated
    {
        get { return false; }
    }
}
