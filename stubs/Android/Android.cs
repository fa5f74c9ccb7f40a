// Stand-in for the Android host (no Android build or device here): the Android types that the
// app's activity uses. This device has no paid-key package, so CheckSignatures never matches.
using System;

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }

    public enum SignatureResult
    {
        Match = 0,
        NoMatch = -3
    }

    public class PackageManager
    {
        public SignatureResult CheckSignatures(string package1, string package2)
        {
            return SignatureResult.NoMatch;
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        public PM.PackageManager PackageManager { get; } = new PM.PackageManager();
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Content.Context
    {
        /// <summary>
        /// BaseContext is the activity itself in this stub, unlike Android, where it is the
        /// separate context that the activity wraps.
        /// </summary>
        public Content.Context BaseContext => this;

        protected virtual void OnCreate(OS.Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnStop()
        {
        }

        internal void PerformCreate(OS.Bundle bundle) => OnCreate(bundle);
        internal void PerformResume() => OnResume();
    }
}
