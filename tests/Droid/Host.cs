using System;
using Android.App;
using Xunit;

// The Android stand-in has one host per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Droid.Tests
{
    public class BlankActivity : Activity
    {
    }

    static class Host
    {
        // A fresh host with one blank activity in front.
        public static Activity Start()
        {
            AndroidHost.Reset();
            AndroidHost.Start(typeof(BlankActivity));
            Idle();
            return AndroidHost.Foreground;
        }

        public static void Idle()
        {
            Assert.True(AndroidHost.WaitIdle(TimeSpan.FromSeconds(10)));
            Assert.Empty(AndroidHost.Errors);
        }
    }
}
