// Stands in for the Unity engine (UnityEngine), which is not to be had here: only the types and members
// that the game's scripts call, plus what the host needs to build a scene and run its frames.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Unity also points references inside the copied hierarchy at the copies. This stub copies
        /// each component memberwise, so a field that referred to the original or its objects still
        /// refers to them in the clone.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = new GameObject(original.name + "(Clone)");
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (Component component in original.components)
                clone.components.Add(component.cloneOnto(clone));
            return clone;
        }
    }

    public class GameObject : Object
    {
        public static List<GameObject> sceneObjects = new List<GameObject>();

        public Transform transform;
        internal List<Component> components = new List<Component>();
        private bool isActive = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            sceneObjects.Add(this);
        }

        public bool active
        {
            get { return isActive; }
        }

        public virtual void SetActive(bool value)
        {
            isActive = value;
        }

        public virtual T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Unity answers GetComponent&lt;Transform&gt;() with the object's Transform. This stub
        /// never puts the transform in the component list, so that call gives null here.
        /// </summary>
        public virtual T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
                if (component is T)
                    return (T)component;
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public virtual T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public virtual Component GetComponent(string type)
        {
            foreach (Component component in gameObject.components)
                if (component.GetType().Name == type)
                    return component;
            return null;
        }

        /// <summary>
        /// Unity reports an error by default when no MonoBehaviour has the method. Here the call
        /// goes to every component with a parameterless method of that name, and nothing happens
        /// when there is none.
        /// </summary>
        public virtual void SendMessage(string methodName)
        {
            foreach (Component component in gameObject.components.ToArray())
                component.call(methodName);
        }

        internal void call(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, System.Type.EmptyTypes);
            if (method != null)
                method.Invoke(this, null);
        }

        internal virtual Component cloneOnto(GameObject clone)
        {
            Component component = (Component)MemberwiseClone();
            component.gameObject = clone;
            return component;
        }
    }

    public class MonoBehaviour : Component
    {
        private class Invocation
        {
            public MonoBehaviour behaviour;
            public string methodName;
            public float time;
        }

        private static List<Invocation> invocations = new List<Invocation>();
        private bool isStarted;

        public virtual void Invoke(string methodName, float time)
        {
            invocations.Add(new Invocation { behaviour = this, methodName = methodName, time = Time.time + time });
        }

        internal override Component cloneOnto(GameObject clone)
        {
            MonoBehaviour behaviour = (MonoBehaviour)base.cloneOnto(clone);
            behaviour.isStarted = false;
            return behaviour;
        }

        // One frame of the player loop: Start, FixedUpdate and Update on the active objects, then the Invokes that are due.
        public static void runFrame()
        {
            // Unlike Unity, where frame times vary and FixedUpdate keeps its own fixed step, time
            // here advances by a set deltaTime and FixedUpdate runs exactly once per frame.
            Time.time += Time.deltaTime;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject gameObject in GameObject.sceneObjects.ToArray())
                if (gameObject.active)
                    foreach (Component component in gameObject.components)
                        if (component is MonoBehaviour)
                            behaviours.Add((MonoBehaviour)component);
            foreach (MonoBehaviour behaviour in behaviours)
                if (!behaviour.isStarted)
                {
                    behaviour.isStarted = true;
                    behaviour.call("Start");
                }
            foreach (MonoBehaviour behaviour in behaviours)
                behaviour.call("FixedUpdate");
            foreach (MonoBehaviour behaviour in behaviours)
                behaviour.call("Update");
            foreach (Invocation invocation in invocations.ToArray())
                if (invocation.time <= Time.time && invocations.Remove(invocation))
                    invocation.behaviour.call(invocation.methodName);
        }

        internal static void clearInvocations()
        {
            invocations.Clear();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 localEulerAngles
        {
            get { return eulerAngles; }
            set { eulerAngles = value; }
        }

        public Vector3 up
        {
            get { return rotation * new Vector3(0, 1, 0); }
        }

        public virtual void Rotate(float xAngle, float yAngle, float zAngle)
        {
            rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
    }

    public struct WheelFrictionCurve
    {
        public float stiffness;
    }

    public class WheelCollider : Component
    {
        public float radius;
        public float suspensionDistance;
        public float rpm;
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;
        public WheelFrictionCurve forwardFriction;
        public WheelFrictionCurve sidewaysFriction;
    }

    public class Material : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public struct ContactPoint
    {
    }

    public class Collision
    {
        public Transform transform;
        public ContactPoint[] contacts = new ContactPoint[0];
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        // The stand-in world has one collider: a flat ground at y = 0.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 way = direction * (1 / direction.magnitude);
            if (origin.y < 0 || way.y >= 0 || origin.y / -way.y > maxDistance)
                return false;
            hitInfo.point = origin + way * (origin.y / -way.y);
            return true;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude
        {
            get { return (float)System.Math.Sqrt(x * x + y * y + z * z); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator -(Vector3 a)
        {
            return new Vector3(-a.x, -a.y, -a.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public static Quaternion identity
        {
            get { return new Quaternion(0, 0, 0, 1); }
        }

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        // Unity's order: z first, then x, then y.
        public static Quaternion Euler(float x, float y, float z)
        {
            double toHalfRadians = System.Math.PI / 360;
            Quaternion aroundX = new Quaternion((float)System.Math.Sin(x * toHalfRadians), 0, 0, (float)System.Math.Cos(x * toHalfRadians));
            Quaternion aroundY = new Quaternion(0, (float)System.Math.Sin(y * toHalfRadians), 0, (float)System.Math.Cos(y * toHalfRadians));
            Quaternion aroundZ = new Quaternion(0, 0, (float)System.Math.Sin(z * toHalfRadians), (float)System.Math.Cos(z * toHalfRadians));
            return aroundY * aroundX * aroundZ;
        }

        public Vector3 eulerAngles
        {
            get
            {
                double toDegrees = 180 / System.Math.PI;
                double sinX = System.Math.Min(System.Math.Max(-2 * (y * z - w * x), -1), 1);
                double angleX = System.Math.Asin(sinX) * toDegrees;
                double angleY = System.Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y)) * toDegrees;
                double angleZ = System.Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z)) * toDegrees;
                return new Vector3((float)(angleX + 360) % 360, (float)(angleY + 360) % 360, (float)(angleZ + 360) % 360);
            }
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            Vector3 axis = new Vector3(rotation.x, rotation.y, rotation.z);
            Vector3 twice = cross(axis, point) * 2;
            return point + twice * rotation.w + cross(axis, twice);
        }

        private static Vector3 cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }
    }

    public static class Mathf
    {
        public const float PI = (float)System.Math.PI;

        public static float Round(float f)
        {
            return (float)System.Math.Round(f);
        }

        public static float Abs(float f)
        {
            return System.Math.Abs(f);
        }

        public static int Max(int a, int b)
        {
            return System.Math.Max(a, b);
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * System.Math.Min(System.Math.Max(t, 0), 1);
        }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }

        /// <summary>
        /// Unity's float Range can return max. NextDouble stays below 1, so here the result is
        /// always below max.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    public static class Input
    {
        private static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName)
        {
            // Unity throws for an axis that is not set up. Here any axis never set gives 0.
            float value;
            axes.TryGetValue(axisName, out value);
            return value;
        }

        // The host's keyboard: what GetAxis answers for that axis.
        public static void setAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }
    }

    public static class Time
    {
        public static float deltaTime = 0.02f;
        public static float time;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Unity saves PlayerPrefs to disk. This stub keeps them in memory, so they last only as
        /// long as the process.
        /// </summary>
        private static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }
    }

    public static class Application
    {
        public static int loadedLevel;
        // The host builds the level's scene afresh.
        public static System.Action<int> levelLoader;

        public static void LoadLevel(int index)
        {
            // Unity finishes loading a level after the call. This stub clears the scene list and
            // pending Invokes and builds the new scene before LoadLevel returns.
            GameObject.sceneObjects.Clear();
            MonoBehaviour.clearInvocations();
            loadedLevel = index;
            levelLoader(index);
        }
    }
}
