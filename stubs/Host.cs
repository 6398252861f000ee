// Stand-in for the Unity player loop: the host (example or test) runs one frame at a time.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool inFrame;
        public static int frameCount;

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void Frame(float length = 0.02f)
        {
            inFrame = true;
            frameCount++;
            Time.deltaTime = length * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += length;
            Input.NextFrame();
            foreach (GameObject go in scene.ToList()) Awake(go);
            List<Component> live = Live();
            foreach (MonoBehaviour b in live.OfType<MonoBehaviour>())
                if (!b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
            foreach (Rigidbody r in live.OfType<Rigidbody>()) if (r.gameObject.activeInHierarchy) r.Step(Time.deltaTime);
            foreach (MonoBehaviour b in Live().OfType<MonoBehaviour>())
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "Update");
            foreach (Coroutine c in coroutines.ToList())
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (frameCount >= c.frame && Time.time >= c.until) { c.Step(); if (c.done) coroutines.Remove(c); }
            inFrame = false;
        }

        public static void Frames(int count, float length = 0.02f) { for (int i = 0; i < count; i++) Frame(length); }

        /// <summary>Empties the scene and resets time, input, prefs and loaded assets.</summary>
        public static void Reset()
        {
            foreach (GameObject go in scene.ToList()) Object.Destroy(go);
            coroutines.Clear();
            inFrame = false;
            Time.time = Time.realtimeSinceStartup = 0;
            Time.timeScale = 1;
            Input.Clear();
            PlayerPrefs.DeleteAll();
            Resources.loaded.Clear();
            Application.loadedLevelName = "";
        }

        static List<Component> Live() { return scene.SelectMany(g => g.components).ToList(); }

        internal static void Added(GameObject go)
        {
            if (inFrame && !go.isAsset) foreach (GameObject g in go.Tree()) Awake(g);
        }

        static void Awake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                if (!b.awoken && !b.destroyed) { b.awoken = true; Call(b, "Awake"); }
        }

        static void Call(MonoBehaviour b, string method)
        {
            var m = b.GetType().GetMethod(method, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, System.Type.EmptyTypes, null);
            if (m != null && m.Invoke(b, null) is IEnumerator routine) b.StartCoroutine(routine);
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float until;
        internal bool done;

        internal void Step()
        {
            done = !routine.MoveNext();
            frame = Host.frameCount + 1;
            // Only WaitForSeconds delays longer than one frame; any other yielded value, a
            // Coroutine included, resumes on the next frame, unlike Unity, which waits for a
            // yielded coroutine to finish.
            until = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }
    }
}
