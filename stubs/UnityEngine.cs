// Stand-in for the Unity engine, with a plain frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public static void Destroy(Object obj)
        {
            // Removal takes effect at once here, unlike Unity, which delays destruction until
            // after the current Update loop.
            GameObject.Live.RemoveAll(component => component.gameObject == obj);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool started;

        public void SendMessage(string name)
        {
            // Only this component is searched, and a missing method does nothing, unlike Unity,
            // which calls the method on every script of the GameObject and logs an error when none
            // has it.
            GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }

    public class Camera : Component
    {
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                GameObject.Routines.Add(routine);
            }
        }
    }

    public class GameObject : Object
    {
        public static List<Component> Live = new List<Component>();
        internal static List<IEnumerator> Routines = new List<IEnumerator>();

        public GameObject(string name)
        {
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            Live.Add(component);
            component.SendMessage("Awake");
            return component;
        }

        public static void Frame()
        {
            foreach (var component in Live.ToArray())
            {
                if (!component.started)
                {
                    component.started = true;
                    component.SendMessage("Start");
                }
                component.SendMessage("Update");
            }
            foreach (var routine in Routines.ToArray())
            {
                // The yielded value is ignored and the routine resumes every frame, unlike Unity,
                // which waits on yield instructions such as WaitForSeconds.
                if (!routine.MoveNext())
                {
                    Routines.Remove(routine);
                }
            }
        }
    }
}

namespace UnityEngine.Video
{
    public enum VideoRenderMode { CameraNearPlane }
    public enum VideoAspectRatio { FitOutside }
    public enum VideoSource { Url }

    public class VideoPlayer : Component
    {
        public bool playOnAwake, isPrepared, isPlaying;
        public VideoRenderMode renderMode;
        public Camera targetCamera;
        public VideoAspectRatio aspectRatio;
        public VideoSource source;
        public string url;
        private int framesLeft;
        public event Action<VideoPlayer, string> errorReceived;

        public void Prepare()
        {
            isPrepared = File.Exists(url);
            if (!isPrepared) errorReceived?.Invoke(this, url);
        }

        public void Play()
        {
            isPlaying = isPrepared;
            framesLeft = 5;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        private void Update()
        {
            isPlaying = isPlaying && --framesLeft > 0;
        }
    }
}
