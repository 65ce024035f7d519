// Part of a stand-in for the Unity engine that lets the game's scripts run here.
using System.Collections;

namespace UnityEngine
{
    // The base of the game's scripts. The engine calls their messages (Awake, Start, Update, ...)
    // by name, so none is declared here.
    public class MonoBehaviour : Behaviour
    {
        // Runs the routine to its first yield at once; the player loop resumes it.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.InScene || !gameObject.active)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            Host.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }
    }
}
