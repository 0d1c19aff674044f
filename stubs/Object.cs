// Stand-in of the Unity engine: the object model's base types (Object, Component, Behaviour),
// SendMessageOptions and Debug. A destroyed object compares equal to null, as in Unity.
using System;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int instanceId = ++nextId;
        string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        /// <summary>Destroys the object (a GameObject with its children, or one component) at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            Engine.ScheduleDestroy(obj, 0f);
        }

        /// <summary>Destroys the object once t seconds of game time have passed, at the end of that frame.</summary>
        public static void Destroy(Object obj, float t)
        {
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DestroyObject(Object obj)
        {
            Engine.ScheduleDestroy(obj, 0f);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go is null && target is Component c)
            {
                go = c.gameObject;
            }
            if (!(go is null))
            {
                // Marks the root of the object's hierarchy, so calling this on a child keeps its
                // whole tree across loads. Unity applies DontDestroyOnLoad only to root objects
                // and, for a child, just logs a warning.
                go.transform.Root.gameObject.dontDestroyOnLoad = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Cloner.Instantiate(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Cloner.Instantiate(original, position, rotation);
        }

        /// <summary>A copy of a plain asset (clip, sprite, material) with a new id.</summary>
        internal Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.instanceId = ++nextId;
            copy.destroyed = false;
            copy.objectName = objectName + "(Clone)";
            return copy;
        }

        static bool Alive(Object o)
        {
            return !o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null, yNull = y is null;
            if (xNull && yNull)
            {
                return true;
            }
            if (yNull)
            {
                return !Alive(x);
            }
            if (xNull)
            {
                return !Alive(y);
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !(exists is null) && Alive(exists);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o is null && other != null)
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go?.transform; }
        }

        public string tag
        {
            get { return go?.tag; }
            set { go.tag = value; }
        }

        public override string name
        {
            get { return go?.name; }
            set { go.name = value; }
        }

        public T GetComponent<T>()
        {
            return go is null ? default(T) : go.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return go is null ? default(T) : go.GetComponentInChildren<T>();
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            go.SendMessage(methodName, options);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        /// <summary>Enabling a script on an active object calls its OnEnable, disabling it its OnDisable.</summary>
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                {
                    return;
                }
                enabledFlag = value;
                if (this is MonoBehaviour mb)
                {
                    Engine.EnabledChanged(mb);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledFlag && !(go is null) && go.activeInHierarchy; }
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    /// <summary>Log lines go to standard output.</summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            Console.Out.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + message);
        }

        /// <summary>
        /// Draws nothing in this stub, whereas Unity shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }
}
