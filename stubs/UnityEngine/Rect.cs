// Part of a stand-in for the Unity engine that lets the game's scripts run here.
namespace UnityEngine
{
    public struct Rect
    {
        /// <summary>
        /// These four are private here; Unity's Rect makes them public.
        /// </summary>
        float x;
        float y;
        float width;
        float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float xMin { get { return x; } }
        public float xMax { get { return x + width; } }
        public float yMin { get { return y; } }
        public float yMax { get { return y + height; } }
    }
}
