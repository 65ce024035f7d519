// Part of a stand-in for the Unity engine that lets the game's scripts run here.
using System.Collections.Generic;

namespace UnityEngine
{
    // Bodies move by their velocities; there is no collision detection (the host sends
    // the collision and trigger messages itself).
    public static class Physics
    {
        public static float maxAngularVelocity { get; set; } = 7f;

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Object body in Object.FindObjectsOfType(typeof(Rigidbody)))
            {
                ((Rigidbody)body).Step(dt);
            }
        }

        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Object found in Object.FindObjectsOfType(typeof(Collider)))
            {
                Collider collider = (Collider)found;
                RaycastHit hit;
                if ((layerMask & (1 << collider.gameObject.layer)) != 0 && collider.Raycast(ray, out hit, distance))
                {
                    hits.Add(hit);
                }
            }
            return hits.ToArray();
        }
    }

    public struct LayerMask
    {
        int mask;

        public static implicit operator int(LayerMask layerMask)
        {
            return layerMask.mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask layerMask;
            layerMask.mask = intVal;
            return layerMask;
        }

        // The project's own layer names, each given a user layer (8 up) as its settings would.
        internal static readonly Dictionary<string, int> userLayers = new Dictionary<string, int>();

        // Unity's built-in layers keep their numbers; any other name gets a user layer of its own
        // (no layer is named "").
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "TransparentFX": return 1;
                case "Ignore Raycast": return 2;
                case "Water": return 4;
                case "UI": return 5;
                case "": return -1;
            }
            int layer;
            if (!userLayers.TryGetValue(layerName, out layer))
            {
                layer = 8 + userLayers.Count;
                userLayers.Add(layerName, layer);
            }
            return layer;
        }
    }
}
