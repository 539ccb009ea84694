// Stand-in for Mono.Android's Android.App: the application context, activities with their lifecycle, and the attributes.
// The host starts an activity as Android does, through Instrumentation (CallActivityOnCreate, OnStart, OnResume, OnPause, OnDestroy).
using System;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        Android.Content.Res.Resources.Theme _theme;

        // The theme named in the activity's [Activity(Theme = "@style/...")].
        public Android.Content.Res.Resources.Theme Theme => _theme ??= new Android.Content.Res.Resources.Theme(GetType().GetCustomAttribute<ActivityAttribute>()?.Theme);

        public bool IsFinishing { get; private set; }

        /// <summary>
        /// These are empty in this stub, while Android throws SuperNotCalledException when an
        /// override skips the base call.
        /// </summary>
        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnStart() { }
        protected internal virtual void OnResume() { }
        protected internal virtual void OnPause() { }
        protected internal virtual void OnDestroy() { }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Permission[] grantResults) { }

        public virtual void OnBackPressed() => Finish();

        /// <summary>
        /// Finish only sets IsFinishing in this stub, while on Android the activity then also gets
        /// paused, stopped and destroyed.
        /// </summary>
        public virtual void Finish() => IsFinishing = true;
    }

    public class Instrumentation
    {
        public void CallActivityOnCreate(Activity activity, Bundle icicle) => activity.OnCreate(icicle);
        public void CallActivityOnStart(Activity activity) => activity.OnStart();
        public void CallActivityOnResume(Activity activity) => activity.OnResume();
        public void CallActivityOnPause(Activity activity) => activity.OnPause();
        public void CallActivityOnDestroy(Activity activity) => activity.OnDestroy();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
    }
}
