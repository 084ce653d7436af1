// Part of the stand-in for the Unity engine: Java bridge objects. There is no Java VM off Android, so every call throws.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string m_ClassName;

        /// <summary>
        /// Unlike Unity on Android, which creates the Java object in its constructor, this stub
        /// only keeps the class name for error messages and ignores args.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        protected Exception NoJava(string member)
        {
            return new NotSupportedException("AndroidJavaObject: cannot use " + m_ClassName + "." + member + ": there is no Java VM outside Android.");
        }

        public void Call(string methodName, params object[] args)
        {
            throw NoJava(methodName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            throw NoJava(methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            throw NoJava(methodName);
        }

        public T Get<T>(string fieldName)
        {
            throw NoJava(fieldName);
        }

        public T GetStatic<T>(string fieldName)
        {
            throw NoJava(fieldName);
        }

        /// <summary>
        /// Releases nothing here; in Unity, Dispose frees the Java reference held by the object.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
