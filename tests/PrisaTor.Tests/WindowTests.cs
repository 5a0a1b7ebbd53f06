/*
 * Drives the preferences window and the scan listener end to end through the shared harness. Each
 * test first describes a wireless world with World, which returns the adapter it builds, then
 * starts the form or calls the listener directly. It then checks the status text, the toolbar
 * buttons, the saved settings and the adapter state. Outcomes raised by events are awaited with
 * WaitFor, or with a short sleep plus Application.DoEvents, and ResetScanThrottle runs before each
 * scan notification that must be handled again.
 */
using System.Threading;
using System.Windows.Forms;
using NativeWifi;
using PrisaTor.util;
using PrisaTor.wlan;
using Xunit;

namespace PrisaTor.Tests
{
    public class WindowTests : Harness
    {
        [Fact]
        public void StartShowsTheSavedPreferencesAndActive()
        {
            World(Hotspot);
            frmPreferences form = Start();

            Assert.False(form.IsDisposed);
            Assert.Equal("Active", form.toolStripStatusLabel1.Text);
            Assert.Equal(Card, Get<MaskedTextBox>(form, "mbAccessCode").Text);
            Assert.True(Get<CheckBox>(form, "cbActive").Checked);
        }

        [Fact]
        public void StartWithoutAdapterClosesAndWithRadioOffDisablesScan()
        {
            // A null world gives no adapter, and the form disposes itself during Start.
            World(null);
            Assert.True(Start().IsDisposed);

            // With the radio-off line the form stays open, but the Disabled message must appear
            // among the collected boxes and scanning is turned off.
            World("radio off\n" + Hotspot);
            frmPreferences form = Start();
            Assert.False(form.IsDisposed);
            Assert.Contains("Disabled", boxes);
            Assert.False(form.tsbScan.Enabled);
            Assert.Equal("Please enable WiFi!", form.toolStripStatusLabel1.Text);
        }

        [Fact]
        public void BrandChangesTitle()
        {
            World(Hotspot);
            // brandId is static state read when the form starts, so it must be set before Start.
            BrandUtil.brandId = 3;
            Assert.Equal("TalvoZo Preferences", Start().Text);
        }

        [Fact]
        public void SaveKeepsPreferencesAndSwitchingOffWhileLoggedOnDropsTheLink()
        {
            WlanClient.WlanInterface adapter = World(Hotspot);
            frmPreferences form = Start();
            // Logging on first means unchecking Active must also drop the existing link when
            // saved.
            LogOn(form);

            Get<CheckBox>(form, "cbActive").Checked = false;
            Get<MaskedTextBox>(form, "mbAccessCode").Text = "1111222233334444";
            Get<CheckBox>(form, "cbSound").Checked = true;
            Click(form, "btnSave_Click");
            // Reload re-reads the stored settings, so the asserts check what was persisted rather
            // than values still held in memory.
            Properties.Settings.Default.Reload();

            Assert.False((bool)Properties.Settings.Default["active"]);
            Assert.Equal("1111222233334444", Properties.Settings.Default["accesscode"]);
            Assert.True((bool)Properties.Settings.Default["connectionRing"]);
            Assert.Equal(Wlan.WlanInterfaceState.Disconnected, adapter.InterfaceState);

            ResetScanThrottle();
            adapter.Scan();
            // The sleep and DoEvents let the scan events reach the form's thread before the status
            // text is read.
            Thread.Sleep(300);
            Application.DoEvents();
            Assert.Equal("Active", form.toolStripStatusLabel1.Text);
        }

        [Fact]
        public void ScanJoinsTheOpenHotspotAndLogsOn()
        {
            // A far open network is listed ahead of the hotspot, yet the join must still land on
            // the HotspotTest profile.
            WlanClient.WlanInterface adapter = World("network elrofen-far 30 open\n" + Hotspot);
            frmPreferences form = Start();

            LogOn(form);

            Assert.Equal("HotspotTest", adapter.CurrentConnection.profileName);
            // After logon only log off and disconnect are usable, and scan stays disabled.
            Assert.True(form.tsbLogoff.Enabled && form.tsbDisconnect.Enabled && !form.tsbScan.Enabled);
            Assert.True(GatewayLetsThrough());
        }

        [Fact]
        public void ScanStaysOffWhenASavedNetworkIsInRange()
        {
            // A saved HomeNet profile in range keeps the listener from joining the hotspot.
            WlanClient.WlanInterface adapter = World(Hotspot + "network HomeNet 70 secured\nprofile HomeNet\n");
            frmPreferences form = Start();

            Click(form, "tsbScan_Click");
            WaitFor(() => form.toolStripStatusLabel1.Text != "Active");

            Assert.Equal("Use available network: HomeNet", form.toolStripStatusLabel1.Text);
            Assert.Equal(Wlan.WlanInterfaceState.Disconnected, adapter.InterfaceState);
        }

        [Fact]
        public void ScanWaitsWhileTheAdapterIsBusyAndAsksTheGatewayWhenNoLogOffUrlIsKept()
        {
            // One ScanComplete notification is reused for every listener call below.
            Wlan.WlanNotificationData scan = new Wlan.WlanNotificationData { NotificationCode = Wlan.WlanNotificationCode.ScanComplete };
            WlanClient.WlanInterface adapter = World("state Discovering\n" + Hotspot);
            // While the adapter is Discovering, the listener leaves its state untouched.
            ScanListener.wlanIface_WlanNotification(scan);
            Assert.Equal(Wlan.WlanInterfaceState.Discovering, adapter.InterfaceState);

            adapter = World(Hotspot + "profile HotspotTest\n");
            int joins = 0;
            // joins counts connection notifications, so each reconnect the listener starts can be
            // seen.
            adapter.WlanConnectionNotification += (data, connection) => joins++;
            adapter.Connect(Wlan.WlanConnectionMode.Profile, Wlan.Dot11BssType.Any, "HotspotTest");
            WaitFor(() => joins == 1);
            // The gateway answers CONNECTED here, so this scan must not start a second join.
            using (new PlainPage("HTTP/1.0 200 OK\r\n\r\nCONNECTED"))
            {
                ResetScanThrottle();
                ScanListener.wlanIface_WlanNotification(scan);
            }
            // An empty page makes haveConnection false, so this scan rejoins and joins reaches 2.
            using (new PlainPage("HTTP/1.0 200 OK\r\nContent-Length: 0\r\n\r\n"))
            {
                Assert.False(SWUtil.haveConnection());
                ResetScanThrottle();
                ScanListener.wlanIface_WlanNotification(scan);
            }
            WaitFor(() => joins == 2);
            // The pause confirms that no third join follows.
            Thread.Sleep(300);
            Assert.Equal(2, joins);
        }

        [Fact]
        public void WindowsXPTimerScanJoinsTheHotspot()
        {
            WlanClient.WlanInterface adapter = World(Hotspot);
            Settings(true, "");
            // scanXP is invoked directly with a null state instead of waiting for its timer.
            ScanListener.scanXP(null);
            WaitFor(() => adapter.InterfaceState == Wlan.WlanInterfaceState.Connected);
        }

        [Fact]
        public void DisconnectLogsOffAndDropsTheLink()
        {
            WlanClient.WlanInterface adapter = World(Hotspot);
            frmPreferences form = Start();
            LogOn(form);

            Click(form, "tsbDisconnect_Click");

            Assert.Equal(Wlan.WlanInterfaceState.Disconnected, adapter.InterfaceState);
            // Disconnecting also logs off, so no log-off URL is kept afterwards.
            Assert.Null(WISPrUtil.getLogOffUrl());
            Assert.False(GatewayLetsThrough());
            Assert.False(form.tsbDisconnect.Enabled);
        }

        [Fact]
        public void DroppedLinkClearsTheSession()
        {
            WlanClient.WlanInterface adapter = World(Hotspot);
            frmPreferences form = Start();
            LogOn(form);

            // The link is dropped from the adapter side, and the form must notice through its
            // event handler.
            adapter.Disconnect();
            WaitFor(() => !form.tsmiLogOff.Enabled);

            Assert.Null(WISPrUtil.getLogOffUrl());
            Assert.Equal("Disconnected", form.toolStripStatusLabel1.Text);
        }

        [Fact]
        public void CrossKeepsTheProgramRestoreShowsItAndCloseExits()
        {
            World(Hotspot);
            frmPreferences form = Start();

            // Closing with the window cross only hides the form, so it is not disposed.
            form.Close();
            Assert.False(form.IsDisposed);

            form.Hide();
            // Restore is reached through the tray menu handler, called with the tsmiRestore item
            // as the clicked item.
            Call(form, "contextMenuStrip1_ItemClicked", form, new ToolStripItemClickedEventArgs(Get<ToolStripMenuItem>(form, "tsmiRestore")));
            Assert.True(form.Visible);

            // Only the toolbar close handler actually disposes the form.
            Click(form, "tsbClose_Click");
            Assert.True(form.IsDisposed);
        }
    }
}
