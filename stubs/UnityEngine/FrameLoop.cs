// Part of the stand-in for the Unity engine: the scene's objects and the frame loop behind Application.RunFrame
// (Start, FixedUpdate, Update, invokes, coroutines, LateUpdate, OnGUI, end-of-frame coroutines, deferred destroys).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class FrameLoop
    {
        internal sealed class InvokeEntry
        {
            public readonly MonoBehaviour Owner;
            public readonly string MethodName;
            public float Time;
            public readonly float RepeatRate;
            public bool Cancelled;

            public InvokeEntry(MonoBehaviour owner, string methodName, float time, float repeatRate)
            {
                Owner = owner;
                MethodName = methodName;
                Time = time;
                RepeatRate = repeatRate;
            }
        }

        // Scene objects (prefab templates are not here), scripts that got Awake, and pending work.
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> s_PendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        internal static bool s_InFixedUpdate;
        private static float s_FixedAccumulator;

        internal static void Run(float deltaTime)
        {
            Time.Advance(deltaTime);
            WWW.CompleteFinished();

            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (Runs(mb) && !mb.m_Started)
                {
                    RunStart(mb);
                }
            }

            s_FixedAccumulator += Time.deltaTime;
            while (Time.fixedDeltaTime > 0f && s_FixedAccumulator >= Time.fixedDeltaTime)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                s_InFixedUpdate = true;
                try
                {
                    foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                    {
                        if (Runs(mb) && mb.m_Started)
                        {
                            ScriptMethods.Call(mb, ScriptMethods.Get(mb.GetType()).FixedUpdate);
                        }
                    }
                }
                finally
                {
                    s_InFixedUpdate = false;
                }
            }

            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!Runs(mb))
                {
                    continue;
                }
                if (!mb.m_Started)
                {
                    RunStart(mb);
                    if (!Runs(mb))
                    {
                        continue;
                    }
                }
                ScriptMethods.Call(mb, ScriptMethods.Get(mb.GetType()).Update);
            }

            Animation.Advance(Time.deltaTime);
            RunInvokes();
            ResumeCoroutines(false);

            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (Runs(mb) && mb.m_Started)
                {
                    ScriptMethods.Call(mb, ScriptMethods.Get(mb.GetType()).LateUpdate);
                }
            }

            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (Runs(mb) && mb.m_Started)
                {
                    // OnGUI is called once per frame here, while Unity calls it at least twice per
                    // frame, once for the layout event and once for the repaint event, plus once
                    // for each input event.
                    ScriptMethods.Call(mb, ScriptMethods.Get(mb.GetType()).OnGUI);
                }
            }
            GUI.EndPass();

            ResumeCoroutines(true);

            while (s_PendingDestroy.Count > 0)
            {
                Object[] pending = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object o in pending)
                {
                    Object.DestroyImmediate(o);
                }
            }

            s_Objects.RemoveAll(go => go.m_Destroyed);
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
            s_Coroutines.RemoveAll(co => co.m_Done);
            s_Invokes.RemoveAll(e => e.Cancelled);
        }

        // An enabled script on a scene object that is active in the hierarchy.
        private static bool Runs(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.m_Enabled && mb.m_GameObject.m_InWorld && mb.m_GameObject.activeInHierarchy;
        }

        private static void RunStart(MonoBehaviour mb)
        {
            mb.m_Started = true;
            IEnumerator routine = ScriptMethods.Call(mb, ScriptMethods.Get(mb.GetType()).Start) as IEnumerator;
            if (routine != null)
            {
                StartCoroutine(mb, routine, "Start");
            }
        }

        internal static void QuitAll()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
                {
                    ScriptMethods.Call(mb, ScriptMethods.Get(mb.GetType()).OnApplicationQuit);
                }
            }
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.Cancelled)
                {
                    continue;
                }
                if (e.Owner.m_Destroyed)
                {
                    e.Cancelled = true;
                    continue;
                }
                if (Time.time < e.Time)
                {
                    continue;
                }
                if (e.RepeatRate > 0f)
                {
                    e.Time += e.RepeatRate;
                }
                else
                {
                    e.Cancelled = true;
                }
                if (!ScriptMethods.SendTo(e.Owner, e.MethodName, null))
                {
                    Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.MethodName + " couldn't be called.");
                }
            }
        }

        internal static void CancelInvokes(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeEntry e in s_Invokes)
            {
                if (ReferenceEquals(e.Owner, owner) && (methodName == null || e.MethodName == methodName))
                {
                    e.Cancelled = true;
                }
            }
        }

        internal static bool IsInvoking(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeEntry e in s_Invokes)
            {
                if (!e.Cancelled && ReferenceEquals(e.Owner, owner) && (methodName == null || e.MethodName == methodName))
                {
                    return true;
                }
            }
            return false;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, methodName);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (ReferenceEquals(co.m_Owner, owner) && (match == null || match(co)))
                {
                    co.m_Done = true;
                }
            }
        }

        // Runs the routine to its next yield and records what it waits for; a yielded IEnumerator runs as a nested coroutine.
        private static void Step(Coroutine co)
        {
            object current;
            try
            {
                if (!co.m_Routine.MoveNext())
                {
                    co.m_Done = true;
                    return;
                }
                current = co.m_Routine.Current;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                co.m_Done = true;
                return;
            }
            co.m_YieldFrame = Time.frameCount;
            WaitForSeconds wait = current as WaitForSeconds;
            if (wait != null)
            {
                co.m_ResumeTime = Time.time + wait.m_Seconds;
            }
            IEnumerator nested = current as IEnumerator;
            if (nested != null && !co.m_Done)
            {
                current = StartCoroutine(co.m_Owner, nested, null);
            }
            co.m_Wait = current;
        }

        // null (or any other value) resumes on the next frame, after Update.
        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            object wait = co.m_Wait;
            if (wait is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || Time.frameCount <= co.m_YieldFrame)
            {
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return Time.time >= co.m_ResumeTime;
            }
            WWW www = wait as WWW;
            if (www != null)
            {
                return www.isDone;
            }
            Coroutine inner = wait as Coroutine;
            if (inner != null)
            {
                return inner.m_Done;
            }
            return true;
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done)
                {
                    continue;
                }
                if (co.m_Owner.m_Destroyed)
                {
                    co.m_Done = true;
                    continue;
                }
                if (Ready(co, endOfFrame))
                {
                    Step(co);
                }
            }
        }
    }
}
