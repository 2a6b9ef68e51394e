// Stands in for UnityEngine.Object: identity, null-on-destroy, Instantiate (hierarchy clone), Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        internal bool destroyed;
        string m_Name = "";

        public virtual string name { get { return m_Name; } set { m_Name = value; } }
        public int GetInstanceID() => id;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static Object Instantiate(Object original) => Cloner.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent);

        /// <summary>
        /// A Transform passed in is ignored here without any message, whereas Unity refuses it and
        /// logs an error that a Transform cannot be destroyed.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c && !(c is Transform)) c.gameObject.RemoveComponent(c);
            else if (!(obj is Transform)) obj.destroyed = true;
        }

        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => FindObjectsOfType<T>(includeInactive).FirstOrDefault();
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            var list = new List<T>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || !(includeInactive || go.activeInHierarchy)) continue;
                if (go is T g) list.Add(g);
                foreach (Component c in go.components) if (c is T t && !c.destroyed) list.Add(t);
            }
            return list.ToArray();
        }
    }

    // Copies serialized state the way Unity's Instantiate does.
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            GameObject src = (original as GameObject) ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object o = (Object)Ser.Create(original.GetType());
                map[original] = o;
                CopyFields(original, o, original.GetType(), map, 0);
                o.name = original.name + "(Clone)";
                return o;
            }
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(src, map, pairs);
            foreach (var p in pairs)
            {
                CopyFields(p.Key, p.Value, p.Key.GetType(), map, 0);
                if (p.Key is Behaviour b) ((Behaviour)p.Value).m_Enabled = b.m_Enabled;
            }
            root.name = src.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, false);
            Engine.Refresh(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name) { tag = src.tag };
            go.m_Active = src.activeSelf;
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Ser.Create(c.GetType());
                go.Attach(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform ch in st.children.ToArray())
            {
                GameObject cg = CloneTree(ch.gameObject, map, pairs);
                cg.transform.AttachTo(t);
            }
            return go;
        }

        internal static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Ser.Fields(type))
                f.SetValue(to, Copy(f.GetValue(from), map, depth));
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 10) return v;
            if (v is Array a)
            {
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (v is IList l && t.IsGenericType)
            {
                IList r = (IList)Activator.CreateInstance(t);
                foreach (object e in l) r.Add(Copy(e, map, depth + 1));
                return r;
            }
            if (!Ser.IsSerializable(t)) return v;
            object c = Ser.Create(t);
            CopyFields(v, c, t, map, depth + 1);
            return c;
        }
    }
}
