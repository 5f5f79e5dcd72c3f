// Unity engine stand-in (device, plain stand-in): the Java bridge of an Android device; there is no Java side here, so calls return nothing (a static object field gives an object of the bridge); calls are noted in UnityStandIn.Device.JavaCalls.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { ClassName = className; }

        public string ClassName { get; private set; }

        public void Call(string methodName, params object[] args) { UnityStandIn.Device.JavaCalls.Add(ClassName + "." + methodName); }
        public T Call<T>(string methodName, params object[] args) { Call(methodName, args); return default(T); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public T GetStatic<T>(string fieldName) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default(T); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
