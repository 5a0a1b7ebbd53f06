/*
 * End-to-end tests of login, log-off and card status against the portal script. Each test builds a
 * simulated adapter with World, opens the main window where needed, and drives private handlers
 * through Harness's reflection helpers before checking gateway, settings and controls.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using System.Windows.Forms;
using NativeWifi;
using PrisaTor.controller;
using PrisaTor.logger;
using PrisaTor.util;
using PrisaTor.wlan;
using Xunit;

namespace PrisaTor.Tests
{
    public class PortalTests : Harness
    {
        [Fact]
        public void LogOffEndsTheSessionAndAutoLogin()
        {
            World(Hotspot);
            frmPreferences form = Start();
            LogOn(form);

            Click(form, "tsbLogoff_Click");

            Assert.Null(WISPrUtil.getLogOffUrl());
            Assert.False(GatewayLetsThrough());
            Assert.False(form.tsbLogoff.Enabled);
            Assert.True(form.tsbScan.Enabled);
            Assert.True(form.tsmiScan.Enabled && !form.tsmiLogOff.Enabled && !form.tsmiDisconnect.Enabled);
            Assert.False((bool)Properties.Settings.Default["active"]);
        }

        [Fact]
        public void LoginFailuresAreToldAndKeepNoLogOffUrl()
        {
            World(Hotspot);
            frmPreferences form = Start();

            // An unknown card is refused. The failure branch of login ends in
            // WISPrUtil.logoffSettings, and the open window's label is expected to read
            // Disconnected.
            Assert.Equal(WISPrConstants.WISPR_RESPONSE_CODE_LOGIN_FAILED, new WISPrLogger().login("9999999999999999", "", "HotspotTest").getResponseCode());
            Assert.Null(WISPrUtil.getLogOffUrl());
            Assert.Equal("Disconnected", form.toolStripStatusLabel1.Text);

            // The label is cleared first, so a reading of Disconnected below shows that the
            // connection handler itself set it.
            form.toolStripStatusLabel1.Text = "";
            Settings(true, "");
            Wlan.WlanConnectionNotificationData hotspot = new Wlan.WlanConnectionNotificationData { profileName = "HotspotTest", dot11Ssid = new Wlan.Dot11Ssid { SSID = new byte[0] } };
            // The static handler is called straight on the test thread with an active setting but
            // an empty access code, and the gateway must stay closed.
            ConnectionListener.wlanIface_WlanConnectionNotification(new Wlan.WlanNotificationData { NotificationCode = Wlan.WlanNotificationCode.Connected }, hotspot);
            Assert.Equal("Disconnected", form.toolStripStatusLabel1.Text);
            Assert.False(GatewayLetsThrough());

            // PlainPage makes the probe return HTML without WISPr XML, so login reports
            // WISPR_NOT_PRESENT; leaving the using block restores the portal as proxy.
            using (PlainPage page = new PlainPage())
            {
                Assert.Equal(WISPrConstants.WISPR_NOT_PRESENT, new WISPrLogger().login(Card, "", "HotspotTest").getResponseCode());
            }
            Assert.Null(WISPrUtil.getLogOffUrl());
        }

        [Fact]
        public void StatusReadsTheCardFromThePortal()
        {
            World(Hotspot);
            frmPreferences form = new frmPreferences();

            StatusBean known = (StatusBean)Call(form, "getCardStatus", Card);
            Assert.Equal("Premium 30 days", known.getService());
            Assert.Equal("2026-12-31", known.getExpiration());
            Assert.Equal("24%", known.getUsed());

            StatusBean unknown = (StatusBean)Call(form, "getCardStatus", "0000000000000000");
            Assert.Equal("", unknown.getService());
            form.Dispose();

            NameValueCollection card = new NameValueCollection { { "username", Card } };
            Assert.StartsWith("Premium 30 days", HttpUtils.getUrlByPost(HttpUtils.CARD_STATUS_URL, card, new WebHeaderCollection { { "X-Client", "PrisaTor" } }));
            // Unlike login, getUrlByPost lets a missing page's WebException reach the caller.
            Assert.Throws<WebException>(() => HttpUtils.getUrlByPost("http://portal.example/missing.php", card));
        }

        [Fact]
        public void StatusBeanFillsWhatAReplyHolds()
        {
            StatusBean shortReply = new StatusBean();
            // Two fields separated by a semicolon fill the first two values. The space after the
            // separator does not reach the activation value, and later fields stay empty.
            shortReply.parseString("Basic; 2026-12-10");
            Assert.Equal("Basic", shortReply.getService());
            Assert.Equal("2026-12-10", shortReply.getActivation());
            Assert.Equal("", shortReply.getUsed());

            StatusBean empty = new StatusBean();
            empty.parseString("");
            Assert.Equal("", empty.getService());
            Assert.Equal("", empty.getLimit());
        }

        [Fact]
        public void FreeCardIsSavedOncePerAdapterUntilNoneIsLeft()
        {
            BrandUtil.freeCard = true;
            // The appended mac line comes after the one in Hotspot, and the world file is read
            // line by line, so the later MAC replaces the earlier one.
            string first = FreeCard("00:00:00:00:00:01");
            Assert.Equal(16, first.Length);
            Assert.True((bool)Properties.Settings.Default["active"]);
            Assert.Equal(first, FreeCard("00:00:00:00:00:01"));

            FreeCard("00:00:00:00:00:02");
            // After a second adapter has taken a card, a third gets none and its access code stays
            // empty.
            Assert.Equal("", FreeCard("00:00:00:00:00:03"));
        }

        private string FreeCard(string mac)
        {
            World(Hotspot + "mac " + mac + "\n");
            // The setting is inactive with no access code, so the window opened by Start is
            // expected to fetch and save a free card.
            Settings(false, "");
            Start();
            return Properties.Settings.Default["accesscode"].ToString();
        }
    }
}
