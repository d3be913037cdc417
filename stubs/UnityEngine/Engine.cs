// Stand-in for the Unity engine: the frame loop and the object registry (internal).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        // Scene objects and components in creation order (prefab assets are in neither).
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<MonoBehaviour> deferredAwake = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static int deferDepth;
        internal static int assetDepth;
        internal static string pendingScene;
        internal static string sceneName = "";
        internal static bool quit;

        /// <summary>Forgets every object, coroutine and pending action; time back to 0.</summary>
        internal static void Reset()
        {
            foreach (GameObject go in objects) MarkDestroyed(go);
            objects.Clear();
            components.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            deferredAwake.Clear();
            deferDepth = 0;
            assetDepth = 0;
            pendingScene = null;
            sceneName = "";
            quit = false;
            Time.frame = 0;
        }

        internal static void Register(GameObject go)
        {
            if (assetDepth > 0) go.isAsset = true;
            else objects.Add(go);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.components.Add(c);
            if (go.isAsset) return c;
            components.Add(c);
            if (c is MonoBehaviour mb && go.activeInHierarchy) Wake(mb);
            return c;
        }

        static void Wake(MonoBehaviour mb)
        {
            if (deferDepth > 0) deferredAwake.Add(mb);
            else CallAwake(mb);
        }

        static void CallAwake(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            Call(mb, "Awake");
        }

        /// <summary>Holds back Awake calls until EndDefer, so setup code can fill fields after AddComponent.</summary>
        internal static void BeginDefer() { deferDepth++; }

        internal static void EndDefer()
        {
            if (--deferDepth > 0) return;
            List<MonoBehaviour> list = new List<MonoBehaviour>(deferredAwake);
            deferredAwake.Clear();
            foreach (MonoBehaviour mb in list)
                if (!mb.destroyed && mb.gameObject.activeInHierarchy) CallAwake(mb);
        }

        internal static void OnActivated(GameObject go)
        {
            if (go.isAsset || !go.activeInHierarchy) return;
            WakeTree(go);
        }

        static void WakeTree(GameObject go)
        {
            if (!go.activeSelf) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.awoken) Wake(mb);
            foreach (Transform child in go.transform.children.ToArray()) WakeTree(child.gameObject);
        }

        internal static void OnDeactivated(GameObject go)
        {
            foreach (Coroutine co in coroutines)
                if (!co.owner.gameObject.activeInHierarchy) co.done = true;
        }

        internal static void OnParentChanged(GameObject go)
        {
            if (go.isAsset) return;
            if (go.activeInHierarchy) OnActivated(go);
            else OnDeactivated(go);
        }

        // ---- lifecycle methods found by name, like Unity's messages ----

        internal static MethodInfo FindMethod(Type type, string name, bool noParameters = false)
        {
            var key = (type, name, noParameters);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (noParameters ? n == 0 : n <= 1) { found = m; break; }
                }
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, true);
            if (m == null) return;
            try
            {
                object r = m.Invoke(mb, null);
                // Any message method returning IEnumerator is started as a coroutine here; Unity
                // allows that for Start but refuses it for Awake and Update.
                if (r is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Runs an action of game code; an exception is logged and the frame goes on, as in Unity.</summary>
        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == owner) co.done = true;
        }

        static void Step(Coroutine co)
        {
            co.steppedFrame = Time.frame;
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                co.done = true;
                return;
            }
            // Only WaitForSeconds delays a coroutine here; any other yielded value resumes next
            // frame, including a nested IEnumerator or Coroutine that Unity would wait on.
            WaitForSeconds w = co.routine.Current as WaitForSeconds;
            co.resumeAt = w != null ? Time.time + w.seconds : 0f;
        }

        static void StepCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (co.steppedFrame == Time.frame || co.resumeAt > Time.time + 0.0001f) continue;
                Step(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        // ---- the frame ----

        internal static void Frame()
        {
            // Unlike Unity's player loop, this frame calls no FixedUpdate or LateUpdate.
            Time.frame++;
            RunStarts();
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                    Call(mb, "Update");
            }
            StepCoroutines();
            EndOfFrame();
            Input.EndFrame();
        }

        /// <summary>Start for every woken, active component not started yet; Unity runs these before input events.</summary>
        internal static void RunStarts()
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken && !mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
        }

        internal static void EndOfFrame()
        {
            FlushDestroy();
            while (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                LoadSceneNow(s);
            }
        }

        internal static void LoadSceneNow(string name)
        {
            if (!UnityEngine.SceneManagement.SceneManager.scenes.TryGetValue(name, out Action setup))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keepOnLoad && (go.hideFlags & HideFlags.DontSave) == 0)
                    DestroyNow(go);
            Compact();
            sceneName = name;
            BeginDefer();
            try { Guard(setup); }
            finally { EndDefer(); }
            FlushDestroy();
        }

        // ---- destroy ----

        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            // Destroying a prefab asset is ignored silently here; Unity refuses it with an error
            // about data loss.
            if (obj is GameObject g ? g.isAsset : (obj is Component c && c.gameObject.isAsset)) return;
            if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void FlushDestroy()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] list = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in list)
                {
                    if (o.destroyed) continue;
                    if (o is GameObject go) DestroyNow(go);
                    else if (o is Component c && !(c is Transform))
                    {
                        c.gameObject.components.Remove(c);
                        c.destroyed = true;
                    }
                }
            }
            Compact();
        }

        static void DestroyNow(GameObject go)
        {
            Transform p = go.transform.parent;
            if (p != null) p.children.Remove(go.transform);
            MarkDestroyed(go);
        }

        internal static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            coroutines.RemoveAll(co => co.done || co.owner.destroyed);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is GameObject g ? g : ((Component)target).gameObject;
            // A child object is ignored silently; Unity warns that DontDestroyOnLoad only works
            // for root objects.
            if (go.transform.parent == null) go.keepOnLoad = true;
        }

        // ---- finding ----

        internal static Object FindObjectOfType(Type type)
        {
            if (type == typeof(GameObject))
            {
                foreach (GameObject go in objects)
                    if (!go.destroyed && go.activeInHierarchy) return go;
                return null;
            }
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed && c.gameObject.activeInHierarchy) return c;
            return null;
        }

        /// <summary>An active object by name, or by path A/B where A is any active object's name.</summary>
        internal static GameObject Find(string name)
        {
            int slash = name.IndexOf('/');
            string first = slash < 0 ? name : name.Substring(0, slash);
            foreach (GameObject go in objects)
            {
                if (go.destroyed || go.m_name != first || !go.activeInHierarchy) continue;
                if (slash < 0) return go;
                Transform t = go.transform.Find(name.Substring(slash + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        internal static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in objects)
                if (!go.destroyed && go.tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }

        // ---- instantiate ----

        internal static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original is GameObject g ? g : ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone;
            BeginDefer();
            try
            {
                clone = CloneTree(src, null, map);
                clone.m_name = src.m_name + "(Clone)";
                clone.transform.localPosition = src.transform.position;
                clone.transform.localRotation = src.transform.rotation;
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            }
            finally { EndDefer(); }
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.m_name);
            go.tag = src.tag;
            go.hideFlags = src.hideFlags;
            Transform st = src.transform, t = go.transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            if (parent != null)
            {
                t.m_parent = parent.transform;
                parent.transform.children.Add(t);
            }
            go.m_active = src.activeSelf;
            map[src] = go;
            map[st] = t;
            foreach (Component c in src.components.ToArray())
                if (!(c is Transform)) map[c] = AddComponent(go, c.GetType());
            foreach (Transform child in st.children.ToArray()) CloneTree(child.gameObject, go, map);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            // Copies every instance field, private and non-serialized ones included; Unity's
            // Instantiate copies only serialized fields and leaves the rest to the new component's
            // field initializers.
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(dst, Remap(f.GetValue(src), map));
            if (src is Behaviour b) ((Behaviour)dst).enabled = b.enabled;
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v == null || v is string) return v;
            if (v is Object o) return map.TryGetValue(o, out Object r) ? r : o;
            if (v is Array a)
            {
                if (a.Rank > 1) return a.Clone();
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            Type type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object e in (IList)v) copy.Add(Remap(e, map));
                return copy;
            }
            if (v is ICloneable c) return c.Clone();
            // Other reference values, such as a Dictionary or an instance of a plain class, end up
            // shared by original and clone; Unity deep-copies serializable class fields and does
            // not copy dictionaries.
            return v;
        }
    }
}
