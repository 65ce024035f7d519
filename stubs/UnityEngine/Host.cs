// Part of a stand-in for the Unity engine that lets the game's scripts run here.
// The host plays the engine's part: it runs the frames, holds the scenes, prefabs and
// resources it registered, and clears the world between runs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<KeyValuePair<string, bool>> toLoad = new List<KeyValuePair<string, bool>>();
        static bool inFrame;

        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.WindowsPlayer;

        public static SystemLanguage Language { get; set; } = SystemLanguage.English;

        // The file PlayerPrefs live in (read when set), or null to keep them in memory.
        public static string PlayerPrefsFile
        {
            get { return PlayerPrefs.file; }
            set { PlayerPrefs.Use(value); }
        }

        // Forgets every object, scene, resource and setting.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                foreach (Component component in go.components)
                {
                    component.destroyed = true;
                }
                go.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            resources.Clear();
            scenes.Clear();
            toDestroy.Clear();
            toLoad.Clear();
            inFrame = false;
            Time.Reset();
            PlayerPrefs.Use(null);
            Platform = RuntimePlatform.WindowsPlayer;
            Language = SystemLanguage.English;
            Shader.Reset();
            LayerMask.userLayers.Clear();
            Gizmos.color = Color.white;
            ResetInput();
        }

        // One frame of the player loop.
        public static void Frame(float seconds = 1f / 60f)
        {
            inFrame = true;
            Time.Advance(seconds);
            foreach (MonoBehaviour script in Scripts())
            {
                if (!script.started && script.Live)
                {
                    script.started = true;
                    Messages.Call(script, "Start");
                }
            }
            Time.inFixedUpdate = true;
            // This stub sends FixedUpdate and steps physics once per Frame, whatever seconds is,
            // whereas Unity runs the fixed step zero or more times a frame to match its fixed
            // timestep.
            Call("FixedUpdate");
            Time.inFixedUpdate = false;
            Physics.Step();
            // This loop sends no LateUpdate after Update, unlike Unity, which sends LateUpdate to
            // enabled scripts later in every frame.
            Call("Update");
            foreach (Object found in Object.FindObjectsOfType(typeof(Animation)))
            {
                Animation animation = (Animation)found;
                if (animation.Live)
                {
                    animation.Advance(Time.deltaTime);
                }
            }
            ResumeCoroutines();
            DestroyQueued();
            while (toLoad.Count > 0)
            {
                KeyValuePair<string, bool> load = toLoad[0];
                toLoad.RemoveAt(0);
                Load(load.Key, load.Value);
                DestroyQueued();
            }
            Input.EndFrame();
            inFrame = false;
        }

        public static void Frames(int count, float seconds = 1f / 60f)
        {
            for (int i = 0; i < count; i++)
            {
                Frame(seconds);
            }
        }

        // What Application.LoadLevel(name) builds.
        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // What Resources.Load(path, type) returns.
        public static void RegisterResource(string path, Object asset)
        {
            resources[path] = asset;
        }

        // A GameObject kept out of the scene: no messages, not found. Its clones are in the scene.
        // Objects parented under it belong to it.
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.prefab = true;
            return go;
        }

        public static AnimationClip AddClip(Animation animation, string name, float length)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = name;
            clip.length = length;
            animation.AddClip(clip);
            return clip;
        }

        // The application going to the background (true) or coming back (false).
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour script in Scripts())
            {
                if (script.Live)
                {
                    Messages.Send(script, "OnApplicationPause", paused);
                }
            }
        }

        public static void Quit()
        {
            foreach (MonoBehaviour script in Scripts())
            {
                if (script.Live)
                {
                    Messages.Call(script, "OnApplicationQuit");
                }
            }
        }

        // The scripts on active scene objects, at the time of asking.
        static List<MonoBehaviour> Scripts()
        {
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                if (go.InScene && go.active)
                {
                    foreach (Component component in go.components)
                    {
                        if (component is MonoBehaviour script)
                        {
                            scripts.Add(script);
                        }
                    }
                }
            }
            return scripts;
        }

        // Started scripts only: one added or enabled meanwhile waits for its Start next frame.
        static void Call(string message)
        {
            foreach (MonoBehaviour script in Scripts())
            {
                if (script.started && script.Live)
                {
                    Messages.Call(script, message);
                }
            }
        }

        static void ResumeCoroutines()
        {
            bool resumed = true;
            while (resumed)
            {
                resumed = false;
                foreach (Coroutine coroutine in coroutines.ToArray())
                {
                    if (coroutine.Ready)
                    {
                        coroutine.Step();
                        resumed = true;
                    }
                }
            }
            coroutines.RemoveAll(coroutine => coroutine.done);
        }

        internal static void StopCoroutines(GameObject go)
        {
            foreach (Coroutine coroutine in coroutines)
            {
                if (ReferenceEquals(coroutine.owner.gameObject, go))
                {
                    coroutine.done = true;
                }
            }
        }

        static void StopCoroutines(MonoBehaviour script)
        {
            foreach (Coroutine coroutine in coroutines)
            {
                if (ReferenceEquals(coroutine.owner, script))
                {
                    coroutine.done = true;
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !toDestroy.Exists(queued => ReferenceEquals(queued, obj)))
            {
                toDestroy.Add(obj);
            }
        }

        static void DestroyQueued()
        {
            while (toDestroy.Count > 0)
            {
                Object[] queued = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object obj in queued)
                {
                    DestroyNow(obj);
                }
            }
        }

        // OnDisable, then OnDestroy (for what was awake), then the object equals null.
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject root)
            {
                List<GameObject> tree = root.Tree();
                foreach (GameObject go in tree)
                {
                    foreach (Component component in go.components.ToArray())
                    {
                        component.Disable();
                    }
                    StopCoroutines(go);
                }
                foreach (GameObject go in tree)
                {
                    foreach (Component component in go.components.ToArray())
                    {
                        if (component.awoken)
                        {
                            Messages.Call(component, "OnDestroy");
                        }
                    }
                }
                root.transform.Link(null);
                foreach (GameObject go in tree)
                {
                    objects.RemoveAll(o => ReferenceEquals(o, go));
                    foreach (Component component in go.components)
                    {
                        component.destroyed = true;
                    }
                    go.destroyed = true;
                }
            }
            else if (obj is Component component)
            {
                if (component is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                component.Disable();
                if (component is MonoBehaviour script)
                {
                    StopCoroutines(script);
                }
                if (component.awoken)
                {
                    Messages.Call(component, "OnDestroy");
                }
                component.gameObject.components.RemoveAll(c => ReferenceEquals(c, component));
                component.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        // Called in a frame, the level loads at the end of that frame (as in Unity); called
        // between frames, at once.
        internal static void RequestLoad(string name, bool additive)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (inFrame)
            {
                toLoad.Add(new KeyValuePair<string, bool>(name, additive));
            }
            else
            {
                Load(name, additive);
            }
        }

        static void Load(string name, bool additive)
        {
            if (!additive)
            {
                foreach (GameObject go in objects.ToArray())
                {
                    if (go.InScene && go.transform.parent is null && !go.keepOnLoad)
                    {
                        DestroyNow(go);
                    }
                }
                Time.LevelLoaded();
            }
            scenes[name]();
        }
    }
}
