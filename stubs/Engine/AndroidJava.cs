// Stand-in for the engine's Java bridge (AndroidJavaClass, AndroidJavaObject). It knows only the Android
// classes and calls that fill.NativePlugin makes: the current activity of com.unity3d.player.UnityPlayer
// (getWindowManager, getDefaultDisplay, getMetrics filling android.util.DisplayMetrics' density from
// Screen.dpi / 160, startActivity printing its intent) and android.content.Intent (setAction, setType, putExtra).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T Get<T>(string fieldName) { return (T)fields[fieldName]; }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity");
            throw new InvalidOperationException("No static field " + fieldName + " in " + className);
        }

        public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }

        public T Call<T>(string methodName, params object[] args)
        {
            switch (className + "." + methodName)
            {
                case "android.app.Activity.getWindowManager":
                    return (T)(object)new AndroidJavaObject("android.view.WindowManager");
                case "android.view.WindowManager.getDefaultDisplay":
                    return (T)(object)new AndroidJavaObject("android.view.Display");
                case "android.view.Display.getMetrics":
                    ((AndroidJavaObject)args[0]).fields["density"] = Screen.dpi / 160f;
                    return default(T);
                case "android.app.Activity.startActivity":
                    Debug.Log("startActivity: " + args[0]);
                    return default(T);
                case "android.content.Intent.setAction":
                case "android.content.Intent.setType":
                    fields[methodName.Substring(3).ToLower()] = args[0];
                    return (T)(object)this;
                case "android.content.Intent.putExtra":
                    fields[(string)args[0]] = args[1];
                    return (T)(object)this;
            }
            throw new InvalidOperationException("No method " + methodName + " in " + className);
        }

        public override string ToString()
        {
            return className + " { " + string.Join(", ", fields.Select(f => f.Key + "=" + f.Value).ToArray()) + " }";
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
