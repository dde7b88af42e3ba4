// Stand-in for the Unity engine's object runtime (no engine here): the registry of GameObjects, lifecycle messages, the frame loop, Destroy, Instantiate and scene swaps. Internal; the host drives it through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class CoreRuntime
    {
        private sealed class PendingDestroy
        {
            internal Object target;
            internal float dueTime;
        }

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();
        private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly Assembly stubsAssembly = typeof(Object).Assembly;

        private static bool inFrame;
        private static int suspendDepth;
        private static string pendingScene;
        private static AsyncOperation pendingSceneOperation;
        private static string activeSceneName = "";
        private static bool quitPending;

        internal static string ActiveSceneName
        {
            get { return activeSceneName; }
        }

        internal static bool IsCoreBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        // ---------- state of objects ----------

        internal static bool IsPrefabPart(GameObject go)
        {
            return go.transform.root.gameObject.isPrefab;
        }

        // Active in the hierarchy, in the scene and not destroyed: gets messages and frames.
        internal static bool IsLive(GameObject go)
        {
            return (object)go != null && !go.destroyed && go.activeInHierarchy && !IsPrefabPart(go);
        }

        internal static List<GameObject> SceneGameObjects()
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in objects)
            {
                if (!go.destroyed && !IsPrefabPart(go))
                {
                    result.Add(go);
                }
            }
            return result;
        }

        internal static List<GameObject> SceneRoots()
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in SceneGameObjects())
            {
                if (go.transform.parentTransform == null)
                {
                    result.Add(go);
                }
            }
            return result;
        }

        private static List<Component> SceneComponents()
        {
            List<Component> result = new List<Component>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && !IsPrefabPart(go))
                {
                    result.AddRange(go.components);
                }
            }
            return result;
        }

        // ---------- messages ----------

        // A method of that name and parameter count, private or public, declared on the type or a base class of it below the engine's own classes.
        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            (Type, string, int) key = (type, name, parameterCount);
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(object) && !IsCoreBase(t); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == name && method.GetParameters().Length == parameterCount && !method.IsGenericMethodDefinition)
                    {
                        found = method;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            methodCache[key] = found;
            return found;
        }

        // Calls a message method if the object has one; exceptions are logged, as Unity does.
        internal static object CallMessage(object target, string name, params object[] args)
        {
            MethodInfo method = FindMethod(target.GetType(), name, args.Length);
            if (method == null)
            {
                return null;
            }
            return Call(method, target, args);
        }

        internal static object Call(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return null;
        }

        internal static void SendMessage(GameObject go, string methodName, object value, bool hasValue, bool requireReceiver)
        {
            bool received = false;
            foreach (Component component in go.components.ToArray())
            {
                if (component.destroyed)
                {
                    continue;
                }
                MethodInfo method = hasValue ? FindMethod(component.GetType(), methodName, 1) : null;
                if (method == null)
                {
                    method = FindMethod(component.GetType(), methodName, 0);
                }
                if (method == null)
                {
                    continue;
                }
                received = true;
                object[] args = method.GetParameters().Length == 1 ? new object[] { value } : new object[0];
                Call(method, component, args);
            }
            if (!received && requireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // ---------- activation ----------

        // Brings every component under go in line with its active/enabled state (Awake, OnEnable, OnDisable).
        internal static void Reconcile(GameObject go)
        {
            if (suspendDepth > 0 || go == null)
            {
                return;
            }
            foreach (Component component in go.components.ToArray())
            {
                ReconcileComponent(component);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Reconcile(child.gameObject);
            }
        }

        internal static void ReconcileComponent(Component c)
        {
            if (suspendDepth > 0 || c.destroyed || c.owner == null || c.owner.destroyed)
            {
                return;
            }
            bool live = IsLive(c.owner);
            if (live && !c.awoken)
            {
                c.awoken = true;
                CallMessage(c, "Awake");
                if (c.destroyed)
                {
                    return;
                }
                live = IsLive(c.owner);
            }
            bool shouldBeEnabled = live && c.awoken && c.IsEnabledFlag;
            if (shouldBeEnabled && !c.onEnableCalled)
            {
                c.onEnableCalled = true;
                CallMessage(c, "OnEnable");
            }
            else if (!shouldBeEnabled && c.onEnableCalled)
            {
                c.onEnableCalled = false;
                CallMessage(c, "OnDisable");
            }
            MonoBehaviour behaviour = c as MonoBehaviour;
            if (behaviour != null && !IsLive(c.owner))
            {
                StopCoroutines(behaviour);
            }
        }

        private static void StopCoroutines(MonoBehaviour behaviour)
        {
            foreach (Coroutine coroutine in behaviour.coroutines.ToArray())
            {
                coroutine.Stop();
            }
        }

        // While a scene is built no message is sent; afterwards every object gets Awake/OnEnable, as when Unity loads a scene.
        internal static void Suspend()
        {
            suspendDepth++;
        }

        internal static void Resume()
        {
            suspendDepth--;
            if (suspendDepth == 0)
            {
                foreach (GameObject root in SceneRoots())
                {
                    Reconcile(root);
                }
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return go.transform;
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.owner = go;
            FillSerializedDefaults(component, go);
            go.components.Add(component);
            ReconcileComponent(component);
            return component;
        }

        internal static void SetParent(Transform child, Transform parent, bool worldPositionStays)
        {
            for (Transform t = parent; t != null; t = t.parentTransform)
            {
                if (t == (object)child)
                {
                    Debug.LogError("SetParent: a transform can't become a child of itself or of its children.");
                    return;
                }
            }
            Vector3 worldPosition = child.position;
            Vector3 worldScale = child.lossyScale;
            Quaternion worldRotation = child.rotation;
            if (child.parentTransform != null)
            {
                child.parentTransform.children.Remove(child);
            }
            child.parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(child);
            }
            if (worldPositionStays)
            {
                child.KeepWorld(worldPosition, worldScale, worldRotation);
            }
            Reconcile(child.gameObject);
        }

        // ---------- frame ----------

        internal static void Frame(float deltaTime)
        {
            inFrame = true;
            try
            {
                Time.Advance(deltaTime);

                List<Component> components = SceneComponents();
                foreach (Component c in components)
                {
                    if (!c.started && c.onEnableCalled && !c.destroyed && IsLive(c.owner))
                    {
                        c.started = true;
                        object result = CallMessage(c, "Start");
                        MonoBehaviour behaviour = c as MonoBehaviour;
                        if (result is IEnumerator && behaviour != null)
                        {
                            behaviour.StartCoroutine((IEnumerator)result);
                        }
                    }
                }
                // There is no FixedUpdate phase in this loop. Unity sends FixedUpdate on its fixed
                // timestep before Update, but this stub never sends it.
                RunPhase(components, "Update");
                foreach (Component c in components)
                {
                    MonoBehaviour behaviour = c as MonoBehaviour;
                    if (behaviour != null && !behaviour.destroyed)
                    {
                        RunInvokes(behaviour);
                        foreach (Coroutine coroutine in behaviour.coroutines.ToArray())
                        {
                            coroutine.Tick();
                        }
                    }
                }
                RunPhase(components, "LateUpdate");
                RunDestroys();
                if (pendingScene != null)
                {
                    LoadPendingScene();
                }
            }
            finally
            {
                inFrame = false;
            }
            if (quitPending)
            {
                quitPending = false;
                Host.Quit();
            }
        }

        private static void RunPhase(List<Component> components, string message)
        {
            foreach (Component c in components)
            {
                if (c.started && c.onEnableCalled && !c.destroyed && IsLive(c.owner))
                {
                    CallMessage(c, message);
                }
            }
        }

        // Invoke timers run on scaled time, and also while the object is inactive.
        private static void RunInvokes(MonoBehaviour behaviour)
        {
            if (behaviour.invokes.Count == 0)
            {
                return;
            }
            foreach (InvokeTimer timer in behaviour.invokes.ToArray())
            {
                if (timer.cancelled || timer.dueTime > Time.time || behaviour.destroyed)
                {
                    continue;
                }
                if (timer.repeatRate > 0f)
                {
                    timer.dueTime += timer.repeatRate;
                }
                else
                {
                    behaviour.invokes.Remove(timer);
                }
                Call(timer.method, behaviour, new object[0]);
            }
        }

        internal static void RequestQuit()
        {
            if (inFrame)
            {
                quitPending = true;
            }
            else
            {
                Host.Quit();
            }
        }

        internal static void SendToAll(string message, params object[] args)
        {
            foreach (Component c in SceneComponents())
            {
                if (!c.destroyed && c.awoken)
                {
                    CallMessage(c, message, args);
                }
            }
        }

        // ---------- destroy ----------

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
                return;
            }
            pendingDestroys.Add(new PendingDestroy { target = obj, dueTime = Time.time + Math.Max(0f, delay) });
        }

        private static void RunDestroys()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                List<PendingDestroy> due = new List<PendingDestroy>();
                foreach (PendingDestroy pending in pendingDestroys)
                {
                    if (pending.dueTime <= Time.time)
                    {
                        due.Add(pending);
                    }
                }
                if (due.Count == 0)
                {
                    return;
                }
                foreach (PendingDestroy pending in due)
                {
                    pendingDestroys.Remove(pending);
                    DestroyNow(pending.target);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                DestroyGameObject(go);
            }
            else if (component is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
            }
            else if (component != null)
            {
                DestroyComponent(component);
                component.owner.components.Remove(component);
            }
            else
            {
                // An asset such as a ScriptableObject is only marked destroyed here. Unity also
                // sends a ScriptableObject OnDisable and OnDestroy when it is destroyed.
                obj.destroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> subtree = new List<GameObject>();
            CollectSubtree(go, subtree);
            foreach (GameObject g in subtree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c.onEnableCalled && !c.destroyed)
                    {
                        c.onEnableCalled = false;
                        CallMessage(c, "OnDisable");
                    }
                }
            }
            foreach (GameObject g in subtree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    DestroyComponent(c);
                }
                g.destroyed = true;
                objects.Remove(g);
            }
            Transform parent = go.transform.parentTransform;
            if (parent != null)
            {
                parent.children.Remove(go.transform);
            }
        }

        private static void CollectSubtree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                CollectSubtree(child.gameObject, into);
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (c.onEnableCalled)
            {
                c.onEnableCalled = false;
                CallMessage(c, "OnDisable");
            }
            MonoBehaviour behaviour = c as MonoBehaviour;
            if (behaviour != null)
            {
                StopCoroutines(behaviour);
                behaviour.CancelInvoke();
            }
            if (c.awoken)
            {
                CallMessage(c, "OnDestroy");
            }
            c.destroyed = true;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go == null)
            {
                return;
            }
            if (go.transform.parentTransform != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.dontDestroyOnLoad = true;
        }

        // ---------- find ----------

        // By name, or by a '/' path from a root; scene objects only, active ones unless includeInactive.
        internal static GameObject FindGameObject(string name, bool includeInactive)
        {
            if (name == null)
            {
                return null;
            }
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                string rest = slash < 0 ? "" : path.Substring(slash + 1);
                foreach (GameObject root in SceneRoots())
                {
                    if (root.name != rootName)
                    {
                        continue;
                    }
                    Transform found = rest.Length == 0 ? root.transform : root.transform.Find(rest);
                    if (found != null && (includeInactive || found.gameObject.activeInHierarchy))
                    {
                        return found.gameObject;
                    }
                }
                return null;
            }
            foreach (GameObject go in SceneGameObjects())
            {
                if (go.name == name && (includeInactive || go.activeInHierarchy))
                {
                    return go;
                }
            }
            return null;
        }

        internal static List<Object> FindObjectsOfType(Type type)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject go in SceneGameObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    result.Add(go);
                }
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c) && !c.destroyed)
                    {
                        result.Add(c);
                    }
                }
            }
            return result;
        }

        // ---------- scenes ----------

        internal static void RegisterScene(string name, Action build)
        {
            sceneBuilders[name] = build;
        }

        internal static AsyncOperation LoadScene(string name)
        {
            if (!sceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            AsyncOperation operation = new AsyncOperation();
            pendingScene = name;
            pendingSceneOperation = operation;
            // Outside a frame the scene is swapped before LoadScene returns. Unity's
            // SceneManager.LoadScene never loads within the call; the load completes in the next
            // frame.
            if (!inFrame)
            {
                LoadPendingScene();
            }
            return operation;
        }

        private static void LoadPendingScene()
        {
            string name = pendingScene;
            AsyncOperation operation = pendingSceneOperation;
            pendingScene = null;
            pendingSceneOperation = null;
            foreach (GameObject root in SceneRoots())
            {
                if (!root.dontDestroyOnLoad)
                {
                    DestroyNow(root);
                }
            }
            activeSceneName = name;
            Suspend();
            try
            {
                sceneBuilders[name]();
            }
            finally
            {
                Resume();
            }
            if (operation != null)
            {
                operation.Complete();
            }
        }

        // ---------- host ----------

        internal static void ResetAll()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentTransform == null)
                {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            pendingDestroys.Clear();
            pendingScene = null;
            pendingSceneOperation = null;
            activeSceneName = "";
            quitPending = false;
            suspendDepth = 0;
            Time.ResetClock();
        }

        // ---------- serialized defaults ----------

        private static bool IsSystemType(Type t)
        {
            string assembly = t.Assembly.GetName().Name;
            return t.Assembly == typeof(object).Assembly || assembly.StartsWith("System") || assembly.StartsWith("Microsoft")
                || assembly.StartsWith("Newtonsoft") || assembly == "netstandard" || assembly == "mscorlib";
        }

        // A widget, GameObject or art asset of the engine (not a script of the game or of an SDK).
        private static bool IsEngineObjectType(Type t)
        {
            return typeof(Object).IsAssignableFrom(t) && t.Assembly == stubsAssembly && !t.IsAbstract && !IsCoreBase(t)
                && t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
        }

        private static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t != typeof(string)
                && !IsSystemType(t) && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericTypeDefinition;
        }

        // As Unity's loader leaves serialized fields: strings "", arrays and lists empty, [Serializable] classes constructed,
        // engine widgets/objects/assets blank (widgets on a new child of widgetParent); the game's own classes stay null.
        internal static void FillSerializedDefaults(object target, GameObject widgetParent)
        {
            FillSerializedDefaults(target, widgetParent, 0);
        }

        private static void FillSerializedDefaults(object target, GameObject widgetParent, int depth)
        {
            if (depth > 7)
            {
                return;
            }
            foreach (FieldInfo field in UnitySerialization.InstanceFields(target.GetType()))
            {
                if (field.DeclaringType.Assembly == stubsAssembly || !UnitySerialization.IsSerialized(field))
                {
                    continue;
                }
                Type type = field.FieldType;
                object value = field.GetValue(target);
                if (value != null)
                {
                    if (IsSerializableClass(value.GetType()))
                    {
                        FillSerializedDefaults(value, widgetParent, depth + 1);
                    }
                    continue;
                }
                object filled = null;
                if (type == typeof(string))
                {
                    filled = "";
                }
                else if (type.IsArray)
                {
                    if (type.GetArrayRank() == 1)
                    {
                        filled = Array.CreateInstance(type.GetElementType(), 0);
                    }
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    filled = Activator.CreateInstance(type);
                }
                else if (typeof(Object).IsAssignableFrom(type))
                {
                    // An engine object reference gets a blank object here, while Unity leaves an
                    // unassigned reference null. Code that null-checks such a field finds a live,
                    // empty object instead.
                    filled = MakeBlank(type, field.Name, widgetParent);
                }
                else if (FromEmptyString(type) != null)
                {
                    filled = FromEmptyString(type).Invoke(null, new object[] { "" });
                }
                else if (IsSerializableClass(type))
                {
                    filled = CreateOrNull(type);
                    if (filled != null)
                    {
                        FillSerializedDefaults(filled, widgetParent, depth + 1);
                    }
                }
                if (filled != null)
                {
                    field.SetValue(target, filled);
                }
            }
        }

        // An implicit conversion from string (for example an obscured string): Unity would load "" into it.
        private static MethodInfo FromEmptyString(Type type)
        {
            if (!type.IsClass || IsSystemType(type))
            {
                return null;
            }
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                if (method.Name == "op_Implicit" && method.ReturnType == type)
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length == 1 && parameters[0].ParameterType == typeof(string))
                    {
                        return method;
                    }
                }
            }
            return null;
        }

        private static object CreateOrNull(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return null;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        // A blank asset of an engine type (a sprite, clip, texture...): its parameterless constructor, else its shortest one with default arguments.
        internal static Object CreateBlankAsset(Type type, string name)
        {
            Object asset = (Object)CreateOrNull(type);
            if (asset == null)
            {
                ConstructorInfo shortest = null;
                foreach (ConstructorInfo ctor in type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (shortest == null || ctor.GetParameters().Length < shortest.GetParameters().Length)
                    {
                        shortest = ctor;
                    }
                }
                if (shortest == null)
                {
                    return null;
                }
                List<object> args = new List<object>();
                foreach (ParameterInfo parameter in shortest.GetParameters())
                {
                    args.Add(parameter.ParameterType.IsValueType ? Activator.CreateInstance(parameter.ParameterType) : null);
                }
                asset = (Object)shortest.Invoke(args.ToArray());
            }
            asset.name = name;
            return asset;
        }

        // A blank engine object standing for the scene's own: widgets and GameObjects on a new child named after the field.
        // Without a parent (a data asset's field) the blank GameObject is a prefab, as an asset can only point at prefabs.
        private static Object MakeBlank(Type type, string fieldName, GameObject widgetParent)
        {
            if (!IsEngineObjectType(type))
            {
                return null;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(fieldName);
                if (widgetParent != null)
                {
                    SetParent(go.transform, widgetParent.transform, false);
                }
                else
                {
                    go.isPrefab = true;
                }
                if (type == typeof(GameObject))
                {
                    return go;
                }
                return go.AddComponent(type);
            }
            Object asset = CreateBlankAsset(type, fieldName);
            if (asset is ScriptableObject)
            {
                FillSerializedDefaults(asset, null, 1);
            }
            return asset;
        }

        // ---------- instantiate ----------

        internal static Object Instantiate(Object original)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            Component component = original as Component;
            if (go == null && component == null)
            {
                return CloneAsset(original);
            }
            GameObject source = go ?? component.gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CloneShell(source, null, map, pairs);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            Reconcile(copy);
            return go != null ? (Object)copy : (Object)map[component];
        }

        private static GameObject CloneShell(GameObject source, GameObject parentCopy, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.SetActiveSilently(source.activeSelf);
            copy.tag = source.tag;
            RectTransform from = (RectTransform)source.transform;
            RectTransform to = (RectTransform)copy.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;
            to.anchorMin = from.anchorMin;
            to.anchorMax = from.anchorMax;
            to.pivot = from.pivot;
            if (parentCopy != null)
            {
                to.parentTransform = parentCopy.transform;
                parentCopy.transform.children.Add(to);
            }
            map[source] = copy;
            map[from] = to;
            foreach (Component component in source.components)
            {
                if (component is Transform || component.destroyed)
                {
                    continue;
                }
                Component shell = (Component)(CreateOrNull(component.GetType()) ?? RuntimeHelpers.GetUninitializedObject(component.GetType()));
                shell.owner = copy;
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null)
                {
                    ((Behaviour)shell).SetEnabledSilently(behaviour.enabled);
                }
                copy.components.Add(shell);
                map[component] = shell;
                pairs.Add(new KeyValuePair<Component, Component>(component, shell));
            }
            foreach (Transform child in source.transform.children)
            {
                CloneShell(child.gameObject, copy, map, pairs);
            }
            return copy;
        }

        // Serialized fields of the game's classes, and every field of the engine's own widgets, are copied;
        // references into the copied hierarchy point at the copy. The game's non-serialized fields keep their initial values, as in Unity.
        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo field in UnitySerialization.InstanceFields(source.GetType()))
            {
                bool engineField = field.DeclaringType.Assembly == stubsAssembly;
                if (!engineField && !UnitySerialization.IsSerialized(field))
                {
                    continue;
                }
                field.SetValue(target, CopyValue(field.GetValue(source), map, 0));
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            object mapped;
            if (map.TryGetValue(value, out mapped))
            {
                return mapped;
            }
            if (value is Object || value is Delegate || depth > 8)
            {
                return value is Delegate ? null : value;
            }
            Type type = value.GetType();
            if (type.IsArray)
            {
                Array sourceArray = (Array)value;
                if (sourceArray.Rank != 1)
                {
                    return value;
                }
                Array array = Array.CreateInstance(type.GetElementType(), sourceArray.Length);
                map[value] = array;
                for (int i = 0; i < sourceArray.Length; i++)
                {
                    array.SetValue(CopyValue(sourceArray.GetValue(i), map, depth + 1), i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                map[value] = list;
                foreach (object item in (IList)value)
                {
                    if (item is Delegate)
                    {
                        continue;
                    }
                    list.Add(CopyValue(item, map, depth + 1));
                }
                return list;
            }
            if (type.Assembly == stubsAssembly || IsSerializableClass(type))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(copy, CopyValue(field.GetValue(value), map, depth + 1));
                    }
                }
                return copy;
            }
            return value;
        }

        private static Object CloneAsset(Object original)
        {
            Object copy = (Object)(CreateOrNull(original.GetType()) ?? RuntimeHelpers.GetUninitializedObject(original.GetType()));
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            CopyFields(original, copy, map);
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }
}
