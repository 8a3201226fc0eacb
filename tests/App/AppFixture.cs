using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BookingServer;
using Device;
using Microsoft.AspNetCore.Builder;
using Xunit;

// The Android stand-in has one host per process, and the app keeps its state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App.Tests
{
    /// <summary>The booking server on a free loopback port, with the client library's Domain pointed at it, as the device does.</summary>
    public class AppFixture : IAsyncLifetime
    {
        public WebApplication Server;

        public async Task InitializeAsync()
        {
            Server = await ServerApp.StartAsync("http://127.0.0.1:0");
            Session.ConfigureApi(Server.Urls.First());
        }

        public async Task DisposeAsync() => await Server.DisposeAsync();

        /// <summary>Starts the app on a fresh device (empty data folder), at the launcher or the named activity.</summary>
        public Session Start(string activity = null, double[] location = null)
        {
            Session.UseDataFolder(Path.Combine(Path.GetTempPath(), "apptests", Guid.NewGuid().ToString("N")));
            return new Session(activity, location) { TypePause = TimeSpan.FromSeconds(1.2) };
        }

        /// <summary>Runs the commands in turn; the screen after the last.</summary>
        public static string Run(Session device, params string[] commands) => commands.Aggregate("", (_, c) => device.Run(c));

        /// <summary>Runs the step with one of the client library's API address fields (e.g. FlightOrderAPI.SetTktWebOrderURL) at a closed
        /// loopback port, as a dropped connection; the field is restored after.</summary>
        public static string Offline(Type api, string field, Func<string> step)
        {
            var f = api.GetField(field, BindingFlags.NonPublic | BindingFlags.Static);
            var url = f.GetValue(null);
            f.SetValue(null, "http://127.0.0.1:1/");
            try { return step(); } finally { f.SetValue(null, url); }
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture> { }
}
