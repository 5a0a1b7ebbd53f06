/*
 * Runs the preferences window of a hotspot login client that lives in the notification area. On
 * load it installs a log-only handler for unhandled exceptions, applies branding, checks the
 * installed framework and the WiFi radio state, may fetch a free access code, then loads saved
 * settings into the controls and attaches WLAN listeners. Settings are kept in Properties.Settings
 * under the keys active, accesscode, notificationEnable and connectionRing. Save writes them and
 * re-runs addListeners, which attaches or detaches the connection and scan handlers according to
 * the active flag. Closing is gated by _close, so the title-bar close only minimises to the tray.
 * Toolbar buttons and tray menu items share the same handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PrisaTor.util;
using PrisaTor.wlan;
using PrisaTor.controller;
using NativeWifi;
using System.Threading;
using PrisaTor.hotspot;
using PrisaTor.view;
using System.Collections.Specialized;
using Microsoft.Win32;

namespace PrisaTor
{
    public partial class frmPreferences : Form
    {
        /// <summary>
        /// Gate read by frmPreferences_FormClosing. While false, every close request is cancelled
        /// and turned into a minimise to the tray. tsbClose_Click and the tray Close item set it to
        /// true just before calling Close().
        /// </summary>
        private bool _close = false;

        /// <summary>
        /// Periodic scan timer used only on Windows XP. addListeners creates it once and disposes
        /// it and sets it back to null when no interface passes the active/ready test.
        /// </summary>
        private System.Threading.Timer scanTimer = null;

        /// <summary>
        /// The WlanClient whose interface objects carry the notification handlers. It is created on
        /// the first addListeners call and kept for the form's lifetime, so later calls can detach
        /// exactly what they attached.
        /// </summary>
        private WlanClient listenerClient = null;

        public frmPreferences()
        {
            InitializeComponent();
        }

        private void frmPreferences_Load(object sender, EventArgs e)
        {
            AppDomain currentDomain = AppDomain.CurrentDomain;
            // Registered first so that failures in the later startup steps still reach the log
            // file. The handler only logs the message and does not change what happens to the
            // process.
            currentDomain.UnhandledException += new UnhandledExceptionEventHandler(MyHandler);

            // Runs before the startup checks, so the title, icons and logo are already branded
            // when any error box or tray balloon appears.
            changeBrand();

            if (!checkForFramework())
            {
                // Setting _close through tsbClose_Click is what lets FormClosing go ahead; a plain
                // Close() here would only minimise the form. Load stops here.
                tsbClose_Click(sender, e);
                return;
            }

            // Only result 2 (no adapter or a failed check) closes the app. Result 1 (radio
            // switched off) lets startup continue, but isWiFiEnabled has already disabled the Scan
            // button.
            if (isWiFiEnabled() == 2)
            {
                tsbClose_Click(sender, e);
                return;
            }

            showOSMessage();
            // Must run before readSettings: a newly fetched free code is written to the settings
            // here, and readSettings then copies it into mbAccessCode and cbActive.
            checkFreeCard();
            readSettings();
            addTooltips();
            addListeners();
            // Attached at the end of a successful load, so the right-click tray menu exists only
            // when every startup check has passed.
            notifyIcon1.ContextMenuStrip = contextMenuStrip1;
        }

        private void changeBrand()
        {
            // A brandId of 0 keeps the title, icons and logo set by the designer. Any other id
            // swaps in the branded versions from BrandUtil.
            if (BrandUtil.brandId != 0)
            {
                this.Text = BrandUtil.getFormTitle();
                Icon = BrandUtil.getIcon();
                pbLogo.Image = BrandUtil.getLogo();
                notifyIcon1.Icon = BrandUtil.getIcon();
            }
        }

        private bool checkForFramework()
        {
            try
            {
                // Reads the framework install list from the registry. If the key is missing,
                // installed_versions is null and the call on the next line throws into the empty
                // catch, which returns true.
                RegistryKey installed_versions = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP");
                string[] version_names = installed_versions.GetSubKeyNames();

                // Takes the last subkey name and drops its first character before parsing it with
                // the invariant culture. For example, "v4" parses to 4 and passes, while "v3.5"
                // parses to 3.5 and fails. A name with several dots, such as "v2.0.50727", does
                // not parse, so it ends in the catch and the method returns true.
                double framework = Convert.ToDouble(version_names[version_names.Length - 1].Remove(0, 1), System.Globalization.CultureInfo.InvariantCulture);
                SWUtil.logToFile("Found .NET framework version: " + framework);
                if (framework < 4)
                {
                    MessageBox.Show("You need .NET Framework 4.0 to run the application.\nYou can download .NET Framework 4.0 from http://www.microsoft.com/download/en/details.aspx?displaylang=en&id=17851 \nThe application will now close!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            catch { }
            return true;
        }

        private int isWiFiEnabled()
        {
            // Result codes: 0 means every interface looks usable, 1 means a radio is switched off,
            // and 2 means there is no adapter or the check failed. A later matching interface
            // overwrites the value left by an earlier one.
            int ret = 0;
            try
            {
                WlanClient wlan = new WlanClient();
                if (wlan.Interfaces.Length > 0)
                {
                    SWUtil.logToFile("Found interfaces count: " + wlan.Interfaces.Length);
                    foreach (WlanClient.WlanInterface wlanIface in wlan.Interfaces)
                    {
                        // Versions after XP report radio states, so those are checked. XP only
                        // reports the interface state, and only NotReady is treated as a failure
                        // there.
                        if (!OSUtil.isWinXP())
                        {
                            SWUtil.logToFile("Found interface. HardwareState: " + wlanIface.RadioState.PhyRadioState[0].dot11HardwareRadioState);
                            SWUtil.logToFile("Found interface. SoftwareState: " + wlanIface.RadioState.PhyRadioState[0].dot11SoftwareRadioState);
                            // Only the first PHY radio state is inspected. An Unknown hardware or
                            // software state is treated as no usable adapter.
                            if (wlanIface.RadioState.PhyRadioState[0].dot11HardwareRadioState == Wlan.Dot11RadioState.Unknown || wlanIface.RadioState.PhyRadioState[0].dot11SoftwareRadioState == Wlan.Dot11RadioState.Unknown)
                            {
                                SWUtil.logToFile("Found interface. State Unknown");
                                ret = 2;
                                MessageBox.Show("No WiFi Adapter detected. The application will close!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            // This test runs after the Unknown test on the same interface. An
                            // interface with one state Unknown and the other Off therefore ends
                            // with ret = 1, and both message boxes are shown.
                            if (wlanIface.RadioState.PhyRadioState[0].dot11HardwareRadioState == Wlan.Dot11RadioState.Off || wlanIface.RadioState.PhyRadioState[0].dot11SoftwareRadioState == Wlan.Dot11RadioState.Off)
                            {
                                SWUtil.logToFile("Found interface. State Off");
                                ret = 1;
                                MessageBox.Show("Please enable your WiFi Adapter and restart the application!", "Disabled", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                tsbScan.Enabled = false;
                            }
                        }
                        else
                        {
                            SWUtil.logToFile("WinXP Interface State: " + wlanIface.InterfaceState);
                            if (wlanIface.InterfaceState == Wlan.WlanInterfaceState.NotReady)
                            {
                                ret = 2;
                                MessageBox.Show("Error starting the application. Please check these and try again.\n  You have .NET Framework 4.0 installed.\n  You have WinXP SP3 installed.\n  You have active and enabled WiFi adapter.\n", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                }
                else
                {
                    SWUtil.logToFile("No interface found");
                    ret = 2;
                    MessageBox.Show("No WiFi Adapter detected. The application will close!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Win32Exception ex)
            {
                SWUtil.logToFile("isWiFiEnabled caught Win32Exception: " + ex.Message);
                if (SWUtil.logSW)
                    Console.WriteLine("isWiFiEnabled caught : " + ex.Message);
                ret = 2;
                MessageBox.Show("No WiFi Adapter detected. The application will close!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception e)
            {
                SWUtil.logToFile("isWiFiEnabled caught Exception: " + e.Message);
                if (SWUtil.logSW)
                    Console.WriteLine("isWiFiEnabled caught : " + e.Message);
                ret = 2;
                MessageBox.Show("Error starting the application. Please check these and try again.\n  You have .NET Framework 4.0 installed.\n  Your OS is WinXP SP3 and up.\n  You have active and enabled WiFi adapter.\n", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return ret;
        }

        /// <summary>
        /// Attached to AppDomain.UnhandledException in Load. It casts ExceptionObject to Exception
        /// and writes the message to the console (when logSW is set) and to the log file.
        /// </summary>
        static void MyHandler(object sender, UnhandledExceptionEventArgs args)
        {
            Exception e = (Exception)args.ExceptionObject;
            if (SWUtil.logSW)
                Console.WriteLine("MyHandler caught : " + e.Message);
            SWUtil.logToFile("MyHandler caught : " + e.Message);
        }

        private void showOSMessage()
        {
            // Only codes 0 and 1 produce a message, and neither one stops startup. Any other code
            // is treated as a supported OS.
            int code = OSUtil.checkOsVersion();
            if (code == 0)
            {
                MessageBox.Show("Your OS version is not supported!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (code == 1)
            {
                MessageBox.Show("Only WindowsXP Service Pack 3 is supported! \nYou can download WinXP SP3 from http://www.microsoft.com/download/en/details.aspx?id=24", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void checkFreeCard()
        {
            // Runs only for brands that hand out free cards, and only while no access code is
            // stored. An empty or whitespace-only code triggers a request to the server.
            if (BrandUtil.freeCard)
            {
                string username = Properties.Settings.Default["accesscode"].ToString();
                if (username == null || username.Trim().Length == 0)
                {
                    username = getFreeCardNumber();
                    // "-1" is the default that getFreeCardNumber returns when it has no MAC
                    // address or the request throws. "0" is taken as the server's answer that no
                    // cards are left. Any other reply is stored as the access code and switches
                    // auto-login on.
                    if ("-1".Equals(username))
                        MessageBox.Show("Error getting the free card number!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if ("0".Equals(username))
                        MessageBox.Show("No more available free cards!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                    {
                        Properties.Settings.Default["accesscode"] = username;
                        Properties.Settings.Default["active"] = true;
                        Properties.Settings.Default.Save();
                        MessageBox.Show("Your free card number is saved!", "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }

        private string getFreeCardNumber()
        {
            string usernamePassword = "-1";
            string macAddress = "";
            // Opens a separate WlanClient just to read hardware addresses. When there are several
            // interfaces, the loop keeps overwriting macAddress, so the MAC of the last interface
            // is the one sent.
            WlanClient wlan = new WlanClient();
            foreach (WlanClient.WlanInterface wlanIface in wlan.Interfaces)
            {
                macAddress = SWUtil.GetMacFromString(wlanIface.NetworkInterface.GetPhysicalAddress().ToString());
            }
            if (macAddress != null && macAddress.Trim().Length > 0)
            {
                try
                {
                    // The raw response body is returned unchanged as the card number. A failed
                    // request is only written to the console and leaves the "-1" default in place.
                    usernamePassword = HttpUtils.getUrl(HttpUtils.FREE_CARD_URL + "?mac=" + macAddress);
                }
                catch (Exception ex)
                {
                    if (SWUtil.logSW)
                        Console.WriteLine("WindowsWISPr.getFreeCardNumber: error:" + ex.Message);
                }
            }
            return usernamePassword;
        }

        private void readSettings()
        {
            // The direct casts require every key to exist in the settings with a bool value. A
            // missing key or a value of the wrong type throws during Load.
            cbActive.Checked = (bool)Properties.Settings.Default["active"];
            mbAccessCode.Text = Properties.Settings.Default["accesscode"].ToString();
            cbNotifications.Checked = (bool)Properties.Settings.Default["notificationEnable"];
            cbSound.Checked = (bool)Properties.Settings.Default["connectionRing"];
        }

        private void addTooltips()
        {
            toolTip1.SetToolTip(cbActive, "Check to activate automatic MITEVEX Login");
            toolTip1.SetToolTip(label1, "Your 16 digit MITEVEX access code");
            toolTip1.SetToolTip(mbAccessCode, "Your 16 digit MITEVEX access code");
            toolTip1.SetToolTip(cbNotifications, "Receive notifications when you connect to MITEVEX Hot Spot");
            toolTip1.SetToolTip(cbSound, "Play sound when you connect to MITEVEX Hot Spot");
            toolTip1.SetToolTip(btnSave, "Save these preferences");
        }

        /// <summary>
        /// Safe to call more than once; Save and LogOff both call it again. Removing a handler that
        /// was never added does nothing, so the else branch can run whatever was attached before.
        /// Each WlanClient has its own interface objects, so the handlers are attached to and removed
        /// from those of the one client that this form keeps.
        /// The status label ends up showing the state of the last interface in the list.
        /// </summary>
        private void addListeners()
        {
            bool isXp = OSUtil.isWinXP();
            if (listenerClient == null)
                listenerClient = new WlanClient();
            foreach (WlanClient.WlanInterface wlanIface in listenerClient.Interfaces)
            {
                // An interface gets the handlers only when auto-login is active and the interface
                // is not NotReady. Every other interface takes the removal branch, so turning
                // active off in Save detaches them all.
                if ((bool)Properties.Settings.Default["active"] && wlanIface.InterfaceState != Wlan.WlanInterfaceState.NotReady)
                {
                    // On every branch that adds or removes a handler, a new delegate is built each
                    // time. Removal matches by target method, so removing first keeps a handler
                    // from being subscribed twice.
                    wlanIface.WlanConnectionNotification -= new WlanClient.WlanInterface.WlanConnectionNotificationEventHandler(ConnectionListener.wlanIface_WlanConnectionNotification);
                    wlanIface.WlanConnectionNotification += new WlanClient.WlanInterface.WlanConnectionNotificationEventHandler(ConnectionListener.wlanIface_WlanConnectionNotification);
                    if (isXp)
                    {
                        if (OSUtil.isWinXP() && scanTimer == null)
                        {
                            SWUtil.logToFile("Scan timer setup");
                            TimerCallback timerDelegate =new TimerCallback(ScanListener.scanXP);
                            // A due time of 0 makes ScanListener.scanXP run at once, and after
                            // that every 15000 ms on a thread-pool thread. The null check keeps
                            // one shared timer no matter how many interfaces qualify.
                            scanTimer = new System.Threading.Timer(timerDelegate, null, 0, 15000);
                        }
                    }
                    else
                    {
                        wlanIface.WlanNotification -= new WlanClient.WlanInterface.WlanNotificationEventHandler(ScanListener.wlanIface_WlanNotification);
                        wlanIface.WlanNotification += new WlanClient.WlanInterface.WlanNotificationEventHandler(ScanListener.wlanIface_WlanNotification);
                    }
                    SWUtil.logToFile("Added Listeners");
                }
                else
                {
                    wlanIface.WlanConnectionNotification -= new WlanClient.WlanInterface.WlanConnectionNotificationEventHandler(ConnectionListener.wlanIface_WlanConnectionNotification);
                    if (isXp)
                    {
                        if (scanTimer != null && !((bool)Properties.Settings.Default["active"] && listenerClient.Interfaces.Any(i => i.InterfaceState != Wlan.WlanInterfaceState.NotReady)))
                        {
                            // The shared XP timer is disposed only when no interface passes the
                            // active/ready test.
                            scanTimer.Dispose();
                            scanTimer = null;
                        }
                    }
                    else
                    {
                        wlanIface.WlanNotification -= new WlanClient.WlanInterface.WlanNotificationEventHandler(ScanListener.wlanIface_WlanNotification);
                    }
                        SWUtil.logToFile("Removed Listeners");
                }
                // After the listeners are set up, the status label is recomputed from the same
                // readiness tests that isWiFiEnabled uses: NotReady on XP, or either radio Off on
                // later versions.
                bool showMessage = false;
                if (isXp)
                {
                    SWUtil.logToFile("WinXP Interface State: " + wlanIface.InterfaceState);
                    if (wlanIface.InterfaceState == Wlan.WlanInterfaceState.NotReady)
                    {
                        showMessage = true;
                    }
                }
                else
                {
                    SWUtil.logToFile("HardwareState: " + wlanIface.RadioState.PhyRadioState[0].dot11HardwareRadioState);
                    SWUtil.logToFile("SoftwareState: " + wlanIface.RadioState.PhyRadioState[0].dot11SoftwareRadioState);

                    if (wlanIface.RadioState.PhyRadioState[0].dot11SoftwareRadioState == Wlan.Dot11RadioState.Off ||
                            wlanIface.RadioState.PhyRadioState[0].dot11HardwareRadioState == Wlan.Dot11RadioState.Off)
                    {
                        showMessage = true;
                    }
                }
                if (showMessage)
                {
                    toolStripStatusLabel1.Text = "Please enable WiFi!";
                    toolStripStatusLabel1.ForeColor = Color.DarkRed;
                }
                else
                {
                    toolStripStatusLabel1.Text = "Active";
                    toolStripStatusLabel1.ForeColor = Color.Black;
                }
            }

        }

        private void frmPreferences_Resize(object sender, EventArgs e)
        {
            // Minimising hides the window from the screen and the taskbar and leaves the tray icon
            // with a short balloon. Going back to Normal (from the tray click or the Restore item)
            // hides the icon and shows the window again.
            if (FormWindowState.Minimized == WindowState)
            {
                notifyIcon1.Visible = true;
                notifyIcon1.ShowBalloonTip(200);
                Hide();
            }
            else if (FormWindowState.Normal == WindowState)
            {
                notifyIcon1.Visible = false;
                Show();
                Focus();
            }
        }

        private void frmPreferences_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling here and then setting Minimized raises Resize, and Resize hides the form.
            // A user close therefore sends the app to the tray instead of exiting.
            e.Cancel = !_close;
            if (_close)
            {
                try
                {
                    // When the app really exits it logs off and disconnects first. Exceptions are
                    // logged and swallowed so that a network failure cannot keep the form from
                    // closing.
                    tsbDisconnect_Click(sender, e);
                }
                catch (Win32Exception ex)
                {
                    SWUtil.logToFile("FormClose caught Win32Exception: " + ex.Message);
                    if (SWUtil.logSW)
                        Console.WriteLine("FormClose caught : " + ex.Message);
                }
                catch (Exception e2)
                {
                    SWUtil.logToFile("FormClose caught Exception: " + e2.Message);
                    if (SWUtil.logSW)
                        Console.WriteLine("FormClose caught : " + e2.Message);
                }
            }
            else
            {
                WindowState = FormWindowState.Minimized;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // The values are written straight from the controls. mbAccessCode.Text is saved as it
            // is, so with the 16-digit mask a partly typed code is stored in the same form the
            // control reports it.
            Properties.Settings.Default["active"] = cbActive.Checked;
            Properties.Settings.Default["accesscode"] = mbAccessCode.Text;
            Properties.Settings.Default["notificationEnable"] = cbNotifications.Checked;
            Properties.Settings.Default["connectionRing"] = cbSound.Checked;
            Properties.Settings.Default.Save();
            // Runs after Save so that addListeners reads the new active value and attaches or
            // detaches the WLAN handlers to match.
            addListeners();

            // A non-null logoff URL is used as the sign of a live hotspot session. Turning
            // auto-login off during such a session disconnects every interface, and each interface
            // that fails shows its own error box.
            if (!cbActive.Checked && WISPrUtil.getLogOffUrl() != null)
            {
                WlanClient wlan = new WlanClient();
                foreach (WlanClient.WlanInterface wlanIface in wlan.Interfaces)
                {
                    try
                    {
                        wlanIface.Disconnect();
                    }
                    catch (Win32Exception ex)
                    {
                        SWUtil.logToFile("Save caught Win32Exception: " + ex.Message);
                        if (SWUtil.logSW)
                            Console.WriteLine("Save caught : " + ex.Message);
                        MessageBox.Show("Disconnect not supported!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch (Exception e1)
                    {
                        SWUtil.logToFile("Save caught Exception: " + e1.Message);
                        if (SWUtil.logSW)
                            Console.WriteLine("Save caught : " + e1.Message);
                        MessageBox.Show("Disconnect not supported!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        private void tsbClose_Click(object sender, EventArgs e)
        {
            _close = true;
            Close();
        }

        private void tsbScan_Click(object sender, EventArgs e)
        {
            if (SWUtil.logSW)
                Console.WriteLine("Scan Button Clicked");
            // Uses a new WlanClient instead of listenerClient. Every interface is asked to scan,
            // and each one that throws shows its own "Scan not supported" box while the loop
            // carries on with the rest.
            WlanClient wlan = new WlanClient();
            foreach (WlanClient.WlanInterface wlanIface in wlan.Interfaces)
            {
                try
                {
                    wlanIface.Scan();
                }
                catch (Win32Exception ex)
                {
                    SWUtil.logToFile("Scan caught Win32Exception: " + ex.Message);
                    if (SWUtil.logSW)
                        Console.WriteLine("Scan caught : " + ex.Message);
                    MessageBox.Show("Scan not supported!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception e1)
                {
                    SWUtil.logToFile("Scan caught Exception: " + e1.Message);
                    if (SWUtil.logSW)
                        Console.WriteLine("Scan caught : " + e1.Message);
                    MessageBox.Show("Scan not supported!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            if (SWUtil.logSWL)
                Console.WriteLine("Scan Button Clicked");
        }

        private void tsbStatus_Click(object sender, EventArgs e)
        {
            string username = Properties.Settings.Default["accesscode"].ToString();
            // getCardStatus never throws. On any failure it returns a StatusBean that was never
            // filled from a response, so the dialog still opens.
            StatusBean sb = getCardStatus(username);
            string connectedNetwork = WISPrUtil.getConnectedNetworkName();
            string res = "";
            if (connectedNetwork != null)
                res = res + "Connected to: " + connectedNetwork + "\n\n";
            else
                res = res + "Not connected.\n\n";
            res = res + "Card:       " + username + "\n";
            res = res + "Service:    " + sb.getService() + "\n";
            res = res + "Activated:  " + sb.getActivation() + "\n";
            res = res + "Expiration: " + sb.getExpiration() + "\n";
            res = res + "Limit:      " + sb.getLimit() + "\n";
            res = res + "Traffic:    " + sb.getTraffic() + "\n";
            res = res + "Used:       " + sb.getUsed() + "\n";

            MessageBox.Show(res, "Status", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private StatusBean getCardStatus(string username)
        {
            NameValueCollection nvc = new NameValueCollection();
            nvc.Add("username", username);
            StatusBean res = new StatusBean();
            try
            {
                // The access code is sent as the form field username in a POST request. The
                // response text is handed to StatusBean.parseString to fill the fields.
                string response = HttpUtils.getUrlByPost(HttpUtils.CARD_STATUS_URL, nvc);
                res.parseString(response);
            }
            catch (Exception ex)
            {
                if (SWUtil.logSW)
                    Console.WriteLine("getCardStatus: error:" + ex.Message);
            }
            return res;
        }

        private void tsbLogoff_Click(object sender, EventArgs e)
        {
            string logoffUrl = WISPrUtil.getLogOffUrl();
            if (SWUtil.logSW)
                Console.WriteLine("Logoff Button Clicked:" + logoffUrl);

            if (logoffUrl != null)
            {
                // An exception from this request is not caught here, so the settings and buttons
                // below stay unchanged. FormClosing wraps this path in a try, but the toolbar and
                // tray callers do not.
                HttpUtils.getUrl(logoffUrl);
                if (SWUtil.logSWL)
                    Console.WriteLine("Logoff Button Clicked");

                WISPrUtil.logoffSettings();
                // Clears active in memory and in the checkbox but does not call Save. The
                // addListeners call at the end of this method reads the cleared value and detaches
                // the handlers.
                deactivateApp();
                notifyIcon1.ShowBalloonTip(1000, "LogOff", "You have logged off.",ToolTipIcon.Info);
            }
            // The buttons return to the logged-out state even when there was no logoff URL. The
            // toolbar items are set directly because this handler runs on the UI thread, while the
            // menu goes through the marshalling helper.
            tsbLogoff.Enabled = false;
            tsbDisconnect.Enabled = false;
            tsbScan.Enabled = true;
            ChangeLogoffButtonsMenu(false);
            addListeners();
        }

        private void frmPreferences_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Hides the tray icon when the form closes, so it does not stay in the notification
            // area after the form is gone.
            notifyIcon1.Visible = false;
        }

        /// <summary>
        /// Delegate type that ChangeLogoffButtonsToolStrip uses to re-invoke itself on the UI
        /// thread.
        /// </summary>
        private delegate void ChangeLogoffButtonsToolStripCallback(bool enabled);

        /// <summary>
        /// Delegate type that ChangeLogoffButtonsMenu uses to re-invoke itself on the UI thread.
        /// </summary>
        private delegate void ChangeLogoffButtonsMenuCallback(bool enabled);

        #region Tray Options

        /// <summary>
        /// Each tray menu item maps to the matching toolbar handler, so both entry points behave
        /// the same. Close sets _close first so that FormClosing lets the exit go ahead.
        /// </summary>
        private void contextMenuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem == tsmiClose)
            {
                _close = true;
                Close();
            }
            if (e.ClickedItem == tsmiRestore)
            {
                Show();
                // Setting Normal raises Resize, which hides the tray icon. Show() comes first so
                // the window is visible when the state changes.
                WindowState = FormWindowState.Normal;
                Focus();
            }
            if (e.ClickedItem == tsmiScan)
            {
                tsbScan_Click(sender, e);
            }
            if (e.ClickedItem == tsmiLogOff)
            {
                tsbLogoff_Click(sender, e);
            }
            if (e.ClickedItem == tsmiInfo)
            {
                tsbStatus_Click(sender, e);
            }
            if (e.ClickedItem == tsmiDisconnect)
            {
                tsbDisconnect_Click(sender, e);
            }
        }

        /// <summary>
        /// Attached to both MouseClick and MouseDoubleClick. Only the left button restores the
        /// window, because the right button opens contextMenuStrip1.
        /// </summary>
        private void notifyIcon1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Show();
                WindowState = FormWindowState.Normal;
                Focus();
            }
        }

        private void tsbDisconnect_Click(object sender, EventArgs e)
        {
            // Logs off first, which resets the buttons, clears active and detaches the listeners.
            // Only after that is WISPrUtil asked to drop the WLAN connection.
            tsbLogoff_Click(sender, e);
            WISPrUtil.disconnect();
        }

        /// <summary>
        /// Can be called from wlan notification threads; each half marshals onto the UI thread on
        /// its own while the window has a handle, and sets the items directly once it has closed.
        /// When enabled is true, Scan is disabled while LogOff/Disconnect are enabled, and the
        /// reverse when it is false.
        /// </summary>
        public void changeLogoffButtons(bool enabled)
        {
            ChangeLogoffButtonsToolStrip(enabled);
            ChangeLogoffButtonsMenu(enabled);
        }

        public void ChangeLogoffButtonsToolStrip(bool enabled)
        {
            // Both helpers test InvokeRequired on toolStrip1, which belongs to the form's UI
            // thread. Invoke blocks the calling thread until the UI thread has applied the change.
            if (this.toolStrip1.InvokeRequired && this.IsHandleCreated)
            {
                ChangeLogoffButtonsToolStripCallback d = new ChangeLogoffButtonsToolStripCallback(ChangeLogoffButtonsToolStrip);
                this.Invoke(d, new object[] { enabled });
            }
            else
            {
                tsbLogoff.Enabled = enabled;
                tsbDisconnect.Enabled = enabled;
                tsbScan.Enabled = !enabled;
            }
        }

        public void ChangeLogoffButtonsMenu(bool enabled)
        {
            // Uses the same test as the toolbar helper. The context menu items are owned by the
            // form's thread, so toolStrip1 works as the thread check here too.
            if (this.toolStrip1.InvokeRequired && this.IsHandleCreated)
            {
                ChangeLogoffButtonsMenuCallback d = new ChangeLogoffButtonsMenuCallback(ChangeLogoffButtonsMenu);
                this.Invoke(d, new object[] { enabled });
            }
            else
            {
                tsmiLogOff.Enabled = enabled;
                tsmiDisconnect.Enabled = enabled;
                tsmiScan.Enabled = !enabled;
            }
        }

        #endregion

        #region Actions

        private void btnSupport_Click(object sender, EventArgs e)
        {
            // Each action button opens its window as a modal dialog, which blocks this form until
            // that window closes.
            frmSupport frm = new frmSupport();
            frm.ShowDialog();
        }

        private void btnHotspot_Click(object sender, EventArgs e)
        {
            frmHotspotMap frm = new frmHotspotMap();
            frm.ShowDialog();
        }

        private void btnSales_Click(object sender, EventArgs e)
        {
            frmSalesMap frm = new frmSalesMap();
            frm.ShowDialog();
        }

        #endregion

        #region Deactivate App if the session expired

        /// <summary>
        /// Called by tsbLogoff_Click when the session ends. The cleared value is kept in memory
        /// only, and it is written to disk the next time the settings are saved.
        /// </summary>
        private void deactivateApp()
        {
            cbActive.Checked = false;
            Properties.Settings.Default["active"] = false;
        }

        #endregion

    }
}
