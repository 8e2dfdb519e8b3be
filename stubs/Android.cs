// Stand-in for Unity's bridge to the Android phone (AndroidJavaClass, AndroidJavaObject). The phone
// is not rebuilt: the UnityPlayer's current activity prints each call it gets as
// "[android] <method> <args>", and an android.content.Intent keeps what is set on it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        string action, type;
        readonly List<string> extras = new List<string>();

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) => Call<object>(methodName, args);

        public T Call<T>(string methodName, params object[] args)
        {
            if (className == "android.content.Intent")
            {
                if (methodName == "setAction") action = (string)args[0];
                if (methodName == "setType") type = (string)args[0];
                if (methodName == "putExtra") extras.Add(args[0] + "=" + args[1]);
                return this is T self ? self : default;
            }
            Player.Out.WriteLine(string.Join(" ", new[] { "[android]", methodName }.Concat(args.Select(a => a.ToString()))));
            return default;
        }

        /// <summary>UnityPlayer.currentActivity, and Intent's constants by Android's naming (ACTION_SEND is android.intent.action.SEND).</summary>
        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity");
            var cut = fieldName.IndexOf('_');
            return (T)(object)("android.intent." + fieldName.Substring(0, cut).ToLowerInvariant() + "." + fieldName.Substring(cut + 1));
        }

        public override string ToString() => $"Intent {{ act={action} typ={type} extras={{{string.Join(", ", extras)}}} }}";

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
