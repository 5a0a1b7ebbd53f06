/*
 * Shared test plumbing. Portal starts the portal script on a free loopback port and makes it the
 * process-wide default web proxy. The program collection shares that one instance across every
 * Harness test, and parallel runs are off because the proxy, settings, environment variable and
 * static fields all belong to the process. Each Harness resets brand flags, scan throttle and
 * settings, logs off at the gateway, closes message boxes on a timer while recording their titles,
 * and offers reflection helpers for private handlers and fields. PlainPage swaps in a fixed-reply
 * proxy until it is disposed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NativeWifi;
using PrisaTor.util;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrisaTor.Tests
{
    /// <summary>
    /// Starts stubs/portal.py once and makes it the HTTP proxy, as the README's http_proxy does.
    /// </summary>
    public class Portal : IDisposable
    {
        private readonly Process process;

        public Portal()
        {
            // Port 0 lets the system pick a free port, which is released at once for the script to
            // bind.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // The trailing '/' is cut first so that GetDirectoryName climbs one folder per pass;
            // with no stubs folder above, dir becomes null and Path.Combine throws.
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            process = Process.Start(new ProcessStartInfo("python3", Path.Combine(dir, "stubs", "portal.py") + " " + port) { UseShellExecute = false });
            // Waits through up to 100 tries of 100 ms each; if the script never accepts, the loop
            // just ends and the proxy points at a closed port.
            for (int i = 0; i < 100; i++)
            {
                try { new TcpClient("127.0.0.1", port).Close(); break; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            // From here on, every request that uses WebRequest's default proxy goes to the script.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        }

        public void Dispose()
        {
            process.Kill();
        }
    }

    [CollectionDefinition("program")]
    public class ProgramCollection : ICollectionFixture<Portal>
    {
    }

    /// <summary>
    /// Each test gets its own simulated adapter and settings, and modal boxes are answered.
    /// </summary>
    [Collection("program")]
    public abstract class Harness : IDisposable
    {
        public const string Card = "1234567812345678";
        /// <summary>
        /// World text with an adapter MAC, an open HotspotTest network at quality 80 and a secured
        /// Locked one at 90, and no saved profiles.
        /// </summary>
        public const string Hotspot = "mac 00:1A:2B:3C:4D:5E\nnetwork HotspotTest 80 open\nnetwork Locked 90 secured\n";

        protected readonly List<string> boxes = new List<string>();
        /// <summary>
        /// A WinForms timer ticks on the UI thread only while messages are pumped, as in WaitFor's
        /// DoEvents or a message box's own modal loop.
        /// </summary>
        private readonly System.Windows.Forms.Timer boxCloser = new System.Windows.Forms.Timer { Interval = 100 };
        private readonly List<Form> forms = new List<Form>();

        protected Harness()
        {
            boxCloser.Tick += (s, e) =>
            {
                // ToList copies the matches first, since closing a box changes
                // Application.OpenForms while it is being enumerated.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    boxes.Add(box.Text);
                    box.Close();
                }
            };
            boxCloser.Start();
            BrandUtil.brandId = 0;
            BrandUtil.freeCard = false;
            ResetScanThrottle();
            Settings(true, Card);
            // Logs off at the gateway so that each test starts with no portal session; the reply
            // is ignored.
            HttpUtils.getUrl("http://gateway.example/logoff");
        }

        public void Dispose()
        {
            boxCloser.Stop();
            forms.ForEach(f => f.Dispose());
        }

        protected static void Settings(bool active, string code)
        {
            Properties.Settings.Default["active"] = active;
            Properties.Settings.Default["accesscode"] = code;
            // Notifications and the connection sound are turned off and the log-off URL is
            // cleared; Save then writes them to the user settings store.
            Properties.Settings.Default["notificationEnable"] = false;
            Properties.Settings.Default["connectionRing"] = false;
            Properties.Settings.Default["logOffUrl"] = "";
            Properties.Settings.Default.Save();
        }

        /// <summary>Lets the next scan notification through the scan listener's 10 s throttle.</summary>
        protected static void ResetScanThrottle()
        {
            typeof(PrisaTor.wlan.ScanListener).GetField("lastCalled", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1L);
        }

        /// <summary>The adapter of a new world file; null when the world has no adapter.</summary>
        protected static WlanClient.WlanInterface World(string world)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, world);
            // A null world writes an empty file but points the variable at a name that doesn't
            // exist, so there is no adapter and FirstOrDefault gives null. A new temp path on
            // every call also makes WlanClient rebuild its adapter.
            Environment.SetEnvironmentVariable("WLAN_NETWORKS", world == null ? path + ".none" : path);
            return new WlanClient().Interfaces.FirstOrDefault();
        }

        /// <summary>Opens the main window as Program.Main does.</summary>
        protected frmPreferences Start()
        {
            frmPreferences form = new frmPreferences();
            forms.Add(form);
            form.Show();
            return form;
        }

        /// <summary>Scans and waits until the login has updated the whole window.</summary>
        protected static void LogOn(frmPreferences form)
        {
            Click(form, "tsbScan_Click");
            WaitFor(() => form.toolStripStatusLabel1.Text == "Logged in to: HotspotTest");
        }

        protected static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // DoEvents lets the window handle queued messages while waiting up to 10 s; the final
            // Assert fails the test on a timeout.
            while (!condition() && watch.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(condition());
        }

        protected static T Get<T>(object target, string field)
        {
            // Private fields of base classes are not found, and a missing field throws
            // NullReferenceException.
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(target);
        }

        protected static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(target, args);
        }

        protected static void Click(frmPreferences form, string handler)
        {
            Call(form, handler, form, EventArgs.Empty);
        }

        protected static bool GatewayLetsThrough()
        {
            return HttpUtils.getUrl(new PrisaTor.logger.WebLogger().BLOCKED_URL) == "CONNECTED";
        }
    }
}

namespace PrisaTor.Tests
{
    /// <summary>
    /// A proxy that answers every GET with the same raw HTTP reply, by default a page that holds no
    /// WISPr XML.
    /// </summary>
    public class PlainPage : IDisposable
    {
        private readonly IWebProxy before = WebRequest.DefaultWebProxy;
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        /// <summary>
        /// The default body "&lt;html&gt;welcome&lt;/html&gt;" is 20 characters long, which matches
        /// its Content-Length.
        /// </summary>
        public PlainPage(string reply = "HTTP/1.0 200 OK\r\nContent-Length: 20\r\n\r\n<html>welcome</html>")
        {
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    // Stop in Dispose makes AcceptTcpClient throw, and the catch below turns that
                    // into a quiet end of this thread.
                    while (true)
                        using (TcpClient client = listener.AcceptTcpClient())
                        {
                            StreamReader reader = new StreamReader(client.GetStream());
                            // Skips the request line and headers up to the blank line; any body is
                            // left unread, and the same reply goes back whatever was asked.
                            while (reader.ReadLine().Length > 0) { }
                            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(reply);
                            client.GetStream().Write(bytes, 0, bytes.Length);
                        }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        }

        public void Dispose()
        {
            listener.Stop();
            WebRequest.DefaultWebProxy = before;
        }
    }
}
