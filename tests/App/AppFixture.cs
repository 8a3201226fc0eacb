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
    /// <summary>The booking server on a free loopback port, with 002's Domain pointed at it, as the device does.</summary>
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

        /// <summary>Runs with one of 002's FlightOrderAPI addresses (e.g. "GetTktWebOrderURL") on a closed loopback port, as when the network drops.</summary>
        public static T Offline<T>(string address, Func<T> run)
        {
            var field = typeof(Com.BrinoNex.FlightTicket.Model.FlightOrderAPI).GetField(address, BindingFlags.NonPublic | BindingFlags.Static);
            string url = (string)field.GetValue(null);
            field.SetValue(null, "http://127.0.0.1:9/" + url.Substring(url.IndexOf("api/")));
            try { return run(); } finally { field.SetValue(null, url); }
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture> { }
}
