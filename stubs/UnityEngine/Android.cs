// Stand-in for the engine's Android bridge (UnityEngine.AndroidJavaObject, AndroidJavaClass): the
// app's Java side can't run here, so each call is printed. The current activity answers
// getPackageName with the identifier this build runs as (Application.identifier).
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string className;
        readonly object value;

        public AndroidJavaObject(string className, params object[] args) : this(className, null, args) { }
        internal AndroidJavaObject(string className, object value, object[] args)
        {
            this.className = className;
            this.value = value;
            if (value == null) Debug.Log("[java] new " + className + "(" + Join(args) + ")");
        }

        static string Join(object[] args) { return args == null ? "" : string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : "" + a)); }

        public void CallStatic(string methodName, params object[] args) { Debug.Log("[java] " + className + "." + methodName + "(" + Join(args) + ")"); }

        /// <summary>
        /// Only getPackageName on the activity and toString are answered; every other call is
        /// printed and gives default(T) instead of running the Java method.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "getPackageName" && className == "android.app.Activity")
                return (T)(object)new AndroidJavaObject("java.lang.String", Application.identifier, null);
            if (methodName == "toString" && typeof(T) == typeof(string)) return (T)(object)("" + value);
            Debug.Log("[java] " + className + "." + methodName + "(" + Join(args) + ")");
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, "class", null) { }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return (T)(object)new AndroidJavaObject("android.app.Activity", "activity", null);
            Debug.Log("[java] " + className + "." + fieldName);
            return default(T);
        }
    }
}
