/*
 * Each test starts from a fresh temporary data directory whose preferences set BlueTooth to true,
 * and clears the shared output lines. Some tests launch the app and wait for a scan to appear in
 * the login panel's "user" control. Another drives BlueToothManager directly and logs its messages
 * through Recorder. Dispose finishes every activity on the UI thread, deletes the directory and
 * checks that no scanner is still connected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Android.Bluetooth;
using Android.Content;
using Android.Host;
using Android.OS;
using ru.az.BarCode;
using Xunit;

namespace TermDroid.Tests
{
    /// <summary>Scans reaching the login form's operator field: the Bluetooth scanner and DataWedge broadcasts.</summary>
    public class ScannerTests : IDisposable
    {
        public ScannerTests()
        {
            Device.App = typeof(MainActivity).Assembly;
            Device.DataDir = Path.Combine(Path.GetTempPath(), "scan-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Device.DataDir, "shared_prefs"));
            File.WriteAllText(Path.Combine(Device.DataDir, "shared_prefs", "ru.az.termdroid_preferences.xml"),
                "<map><boolean name=\"BlueTooth\" value=\"true\"/></map>");
            // Every read of Device.Lines here takes this lock, since lines can arrive while the
            // tests poll.
            lock (Device.Lines) Device.Lines.Clear();
        }

        public void Dispose()
        {
            while (Device.Top != null) Device.Invoke(() => Device.Top.Finish());
            Directory.Delete(Device.DataDir, true);
            Assert.Null(BluetoothAdapter.Scanner.Connected);
        }

        private static bool waitFor(Func<bool> done)
        {
            // At most 100 rounds of an idle wait plus 50 ms, about five seconds. done() is checked
            // once more afterwards, so success in the last round still counts.
            for (int i = 0; i < 100 && !done(); i++) { Device.WaitIdle(); Thread.Sleep(50); }
            return done();
        }

        private static bool printed(string line) { lock (Device.Lines) return Device.Lines.Contains(line); }

        /// <summary>
        /// The control is read on the UI thread through Device.Invoke.
        /// </summary>
        private static string user() { return Device.Invoke(() => ((MainActivity)Device.Top).getCurrentPanel().getControl("user").getValue()); }

        [Fact]
        public void BluetoothLineFillsOperatorAndBeeps()
        {
            Device.Launch();
            Assert.True(waitFor(() => printed("toast: Connected to Scanner.")));
            // The fed line "20OPER1" must show as "OPER1", with the leading 20 gone.
            BluetoothAdapter.Feed("20OPER1");
            Assert.True(waitFor(() => user() == "OPER1"));
            Assert.True(printed("sound: beep"));
        }

        [Fact]
        public void NoLineAfterCancel()
        {
            List<string> got = new List<string>();
            BlueToothManager manager = new BlueToothManager(new Recorder(got));
            manager.Start("", 200, false);
            // Waits for the device-name entry, which names the device Scanner.
            Assert.True(waitFor(() => { lock (got) return got.Contains("4 Scanner"); }));
            BluetoothAdapter.Feed("");
            BluetoothAdapter.Feed("A1");
            // The expected list below holds no entry for the empty feed.
            Assert.True(waitFor(() => { lock (got) return got.Contains("2 A1"); }));
            manager.Cancel();
            BluetoothAdapter.Feed("A2");
            // This waits longer than the 200 given to Start, so a stray A2 would be recorded
            // before the check.
            Thread.Sleep(400);
            Device.WaitIdle();
            lock (got) Assert.Equal(new[] { "4 Scanner", "2 A1" }, got);
        }

        [Fact]
        public void DataWedgeBytesAndStringReachOperator()
        {
            Device.Launch();
            // The same extra arrives first as UTF-8 bytes and then as a string, and both forms
            // must reach the field.
            Android.App.Application.Context.SendBroadcast(new Intent("com.dwexample.ACTION").PutExtra("com.symbol.datawedge.data_string", Encoding.UTF8.GetBytes("20BYTES")));
            Assert.True(waitFor(() => user() == "BYTES"));
            Android.App.Application.Context.SendBroadcast(new Intent("com.dwexample.ACTION").PutExtra("com.symbol.datawedge.data_string", "20TEXT"));
            Assert.True(waitFor(() => user() == "TEXT"));
        }

        private class Recorder : Handler
        {
            private readonly List<string> got;
            public Recorder(List<string> got) { this.got = got; }
            public override void HandleMessage(Message msg)
            {
                // Each entry is What, a space, and then the device name for name messages, or else
                // Obj's text, which is empty when Obj is null.
                lock (got) got.Add(msg.What + " " + (msg.What == Constants.MESSAGE_DEVICE_NAME ? msg.Data.GetString(Constants.DEVICE_NAME) : msg.Obj?.ToString()));
            }
        }
    }
}
