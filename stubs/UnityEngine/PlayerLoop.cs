// Stand-in for Unity's player loop (UnityEngine, host side): the life-cycle calls found by name
// (Awake, OnEnable, Start, FixedUpdate, Update, OnDisable, OnDestroy), Invoke, coroutines, destroys
// and scene loads, one frame of 0.02 s at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float FixedStep = 0.02f;

        internal class Invocation { public MonoBehaviour Target; public string Method; public double Due; }
        private class Routine { public MonoBehaviour Owner; public IEnumerator Body; public double Due; public int Frame; }
        private class PendingDestroy { public Object Target; public double Due; }

        internal static readonly List<Invocation> Invokes = new List<Invocation>();
        private static readonly List<Routine> sRoutines = new List<Routine>();
        private static readonly List<PendingDestroy> sDestroys = new List<PendingDestroy>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> sMethods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int Building;
        internal static int? PendingScene;
        private static bool sInFrame;

        private static int FrameCount;

        internal static MethodInfo Find(Type type, string name, int args)
        {
            if (sMethods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return sMethods[(type, name, args)] = m;
        }

        /// <summary>Calls the named method if the behaviour has it; exceptions reach the host.</summary>
        internal static bool Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = Find(mb.GetType(), name, args.Length);
            if (m == null) return false;
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }

        /// <summary>Awake once, then OnEnable, for a component on an active object.</summary>
        internal static void Wake(Component c)
        {
            if (Building > 0) return;
            c.OnActivated();
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour a) Call(a, "Awake");
            }
            if (c is MonoBehaviour mb && mb.enabled && !mb.enableSent && mb.gameObject.activeInHierarchy && !mb.destroyed)
            {
                mb.enableSent = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            if (Building > 0 || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToList()) Wake(c);
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (mb.enableSent) { mb.enableSent = false; Call(mb, "OnDisable"); }
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void Destroy(Object obj, float seconds)
        {
            if (obj) sDestroys.Add(new PendingDestroy { Target = obj, Due = Time.Now + seconds });
        }

        /// <summary>A destroyed GameObject leaves its parent, and its children go with it.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            // A destroyed component gets no OnDisable or OnDestroy call, unlike Unity, which sends
            // both to a destroyed MonoBehaviour that was enabled and awake.
            if (obj is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); return; }
            var go = (GameObject)obj;
            if (go.activeInHierarchy) Deactivate(go);
            DestroyTree(go);
            go.transform.parent = null;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform.children.ToList()) DestroyTree(child.gameObject);
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (mb.awoken) Call(mb, "OnDestroy");
            foreach (var c in go.components) c.destroyed = true;
            go.destroyed = true;
            GameObject.All.Remove(go);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { Owner = owner, Body = body };
            if (Step(r)) sRoutines.Add(r);
        }

        private static bool Step(Routine r)
        {
            if (!r.Body.MoveNext()) return false;
            // Only WaitForSeconds is recognised; anything else yielded, a nested IEnumerator or
            // another yield instruction included, just waits until the next frame, and a nested
            // IEnumerator is never run, unlike Unity, which runs nested coroutines and honours its
            // other yield instructions.
            r.Due = r.Body.Current is WaitForSeconds w ? Time.Now + w.Seconds : 0;
            r.Frame = FrameCount;
            return true;
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad and builds the scene registered
        /// under that index; during a frame, once the frame's work ends.</summary>
        internal static void LoadScene(int index)
        {
            if (sInFrame) { PendingScene = index; return; }
            foreach (var go in GameObject.All.Where(g => g.transform.parent == null && !g.kept).ToList()) DestroyNow(go);
            sDestroys.RemoveAll(d => !d.Target);
            Building++;
            var before = new HashSet<GameObject>(GameObject.All);
            try { SceneManagement.SceneManager.Scenes[index](); }
            finally { Building--; }
            foreach (var go in GameObject.All.Where(g => g.transform.parent == null && !before.Contains(g)).ToList()) Activate(go);
        }

        /// <summary>Whether a time is reached, allowing for the float steps that led to it.</summary>
        private static bool Reached(double due) => due <= Time.Now + 1e-6;

        private static IEnumerable<MonoBehaviour> Running() =>
            GameObject.All.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList())
                .Where(mb => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && mb.awoken);

        /// <summary>Host side: runs one frame with the input set for it.</summary>
        public static void RunFrame()
        {
            sInFrame = true;
            try { Frame(); }
            finally { sInFrame = false; Input.EndFrame(); }
            if (PendingScene is int scene) { PendingScene = null; LoadScene(scene); }
        }

        private static void Frame()
        {
            FrameCount++;
            Time.deltaTime = FixedStep * Time.timeScale;
            Time.Now += Time.deltaTime;
            foreach (var mb in Running().Where(m => !m.started).ToList())
            {
                mb.started = true;
                Call(mb, "Start");
                // Once a scene load is requested, the rest of the frame's calls are skipped,
                // unlike Unity, where the current frame finishes before the load.
                if (PendingScene != null) return;
            }
            if (Time.timeScale > 0)
            {
                // FixedUpdate and the physics step run exactly once per frame, always with 0.02 s,
                // so a timeScale of 0.5 slows Time but not physics, unlike Unity, which runs fixed
                // steps in proportion to scaled time.
                foreach (var mb in Running().Where(m => m.started))
                {
                    Call(mb, "FixedUpdate");
                    if (PendingScene != null) return;
                }
                Physics2D.Simulate(FixedStep);
            }
            foreach (var mb in Running().Where(m => m.started))
            {
                Call(mb, "Update");
                if (PendingScene != null) return;
            }
            foreach (var inv in Invokes.Where(i => Reached(i.Due)).ToList())
            {
                Invokes.Remove(inv);
                if (!inv.Target.destroyed) Call(inv.Target, inv.Method);
                if (PendingScene != null) return;
            }
            foreach (var r in sRoutines.ToList())
            {
                if (r.Owner.destroyed || !r.Owner.gameObject.activeInHierarchy) { sRoutines.Remove(r); continue; }
                if (r.Frame == FrameCount || !Reached(r.Due)) continue;
                if (!Step(r)) sRoutines.Remove(r);
                if (PendingScene != null) return;
            }
            foreach (var d in sDestroys.Where(d => Reached(d.Due)).ToList())
            {
                sDestroys.Remove(d);
                DestroyNow(d.Target);
            }
        }
    }
}
