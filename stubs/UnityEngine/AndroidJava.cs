// Stand-in for the Unity engine's Java bridge: AndroidJavaObject records each call (Engine.JavaCalls) and hands it to the Java side a library's stand-in gives (Engine.JavaClasses); AndroidJavaProxy.Invoke runs the C# method of that name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Engine.JavaCalls.Add(new Engine.JavaCall { methodName = "<init>", args = args });
        }

        public void Call(string methodName, params object[] args)
        {
            Engine.JavaCalls.Add(new Engine.JavaCall { methodName = methodName, args = args });
            Action<AndroidJavaObject, string, object[]> java;
            if (Engine.JavaClasses.TryGetValue(className, out java)) java(this, methodName, args);
        }
    }

    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }

        /// <summary>Called as the Java side calls the interface: runs the public method of that name.</summary>
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public).Invoke(this, args);
            return null;
        }
    }

    public static partial class Engine
    {
        public sealed class JavaCall
        {
            public string methodName;
            public object[] args;
        }

        /// <summary>Every Java object made and method called through AndroidJavaObject, in order.</summary>
        public static readonly List<JavaCall> JavaCalls = new List<JavaCall>();

        /// <summary>The Java side of a class by its name: called with the object, method and arguments of each call.</summary>
        internal static readonly Dictionary<string, Action<AndroidJavaObject, string, object[]>> JavaClasses = new Dictionary<string, Action<AndroidJavaObject, string, object[]>>();
    }
}
