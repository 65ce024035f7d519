// Part of a stand-in for the Unity engine that lets the game's scripts run here.
namespace UnityEngine
{
    // A sound's name and length: nothing is heard here.
    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Unity's AudioClip has no public constructor; clips come from assets or AudioClip.Create.
        /// </summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }
}
