/*
 * Reacts to Wi-Fi scan events by joining a supported open network, but only when no interface is
 * busy and no other saved network is in range. Both wlanIface_WlanNotification and scanXP share
 * the static lastCalled timestamp, which drops events arriving within ten seconds of the last
 * handled one; scanXP runs the same steps without checking a notification code. Each accepted
 * event checks the "active" setting, then calls isAlreadyConnected and
 * isAnyPreferedNetworkAvailable, and then getSWNetwork picks an interface and network. The chosen
 * network's saved profile is reused, or XMLUtils builds one; the profile is written for all users
 * and connected. notifiedSsid keeps the saved-network notice from repeating for the same SSID.
 */
using NativeWifi;
using System;

using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using PrisaTor.logger;
using PrisaTor.util;
namespace PrisaTor.wlan
{
	internal class ScanListener
	{
		/// <summary>
		/// Time of the last handled event in milliseconds; -1 means none yet, so the first event
		/// always passes the throttle.
		/// </summary>
		private static long lastCalled = -1L;

		/// <summary>
		/// SSID of the last saved network announced by notification; null until the first
		/// announcement.
		/// </summary>
		private static string notifiedSsid = null;

		/// <summary>
		/// Throttle window in milliseconds, that is ten seconds.
		/// </summary>
		private static int MIN_PERIOD_BTW_CALLS = 10000;

		/// <summary>
		/// Compared with NotificationCode.ToString(), so it must match the enum member name
		/// exactly.
		/// </summary>
		private static string SCAN_RESULTS_AVAILABLE = "ScanComplete";

		public static void wlanIface_WlanNotification(Wlan.WlanNotificationData notifyData)
		{
			// DateTime ticks are 100 ns; the division gives milliseconds.
			long ticks = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
			if (SWUtil.logSW)
			{
				Console.WriteLine("wlanIface_WlanNotification: Action Received: " + notifyData.NotificationCode);
			}
			SWUtil.logToFile("Scan Action Received: " + notifyData.NotificationCode);
			// Example: an event handled at 1,000,000 ms and a new one at 1,008,000 ms gives a gap
			// of 8,000, which is at most 10,000, so the new event is ignored; at 1,010,001 ms the
			// gap is 10,001 and it is handled. An ignored event does not update lastCalled, so the
			// window runs from the last handled event.
			if (lastCalled != -1L && ticks - lastCalled <= MIN_PERIOD_BTW_CALLS)
			{
				if (SWUtil.logSW)
				{
					Console.WriteLine("ScanListener: Events to close, ignoring.");
				}
				if (SWUtil.logSWL)
				{
					// Integer division floors the gap to whole seconds, so 8,999 ms prints as 8s.
					Console.WriteLine("Another scan called in " + (ticks - lastCalled) / 1000 + "s");
				}
			}
			else
			{
				// Any notification code that passes the throttle sets lastCalled here, even one
				// that is not ScanComplete, so such an event can cause a scan result that follows
				// within ten seconds to be dropped.
				lastCalled = ticks;
				if ((bool)Properties.Settings.Default["active"])
				{
					if (notifyData.NotificationCode.ToString() == SCAN_RESULTS_AVAILABLE)
					{
						// isAlreadyConnected runs first and short-circuits, so the saved-network
						// scan and its status label happen only when no interface is busy.
						if (!isAlreadyConnected() && !isAnyPreferedNetworkAvailable())
						{
							// getSWNetwork returns {interface, network} or null; on null nothing
							// happens here and nothing is logged, unlike in scanXP.
							object[] swNetwork = getSWNetwork();
							if (swNetwork != null)
							{
								WlanClient.WlanInterface aWlanInterface = (WlanClient.WlanInterface)swNetwork[0];
								Wlan.WlanAvailableNetwork aWlanAvailableNetwork = (Wlan.WlanAvailableNetwork)swNetwork[1];
								string ssid = SWUtil.GetStringForSSID(aWlanAvailableNetwork.dot11Ssid);
								double levelForSignal = SWUtil.GetLevelForSignal(aWlanAvailableNetwork.wlanSignalQuality);
								if (SWUtil.logSW)
								{
									Console.WriteLine("ScanListener: Scan result found:" + aWlanAvailableNetwork);
								}
								if (SWUtil.logSWL)
								{
									Console.WriteLine("MITEVEX Network found. SSID:" + ssid + " Signal:" + levelForSignal);
								}
								SWUtil.logToFile("MITEVEX Network found. SSID:" + ssid + " Signal:" + levelForSignal);
								String profileXML = "";
								try
								{
									// A saved profile named after the SSID is reused; if the
									// lookup throws, a fresh open-network profile is built with
									// the SSID as its name.
									profileXML = aWlanInterface.GetProfileXml(ssid);
								}
								catch (Exception ex)
								{
									profileXML = XMLUtils.createProfileXML(aWlanAvailableNetwork, ssid);
									if (SWUtil.logSW)
									{
										Console.WriteLine("ScanListener: Profile error:" + ex.Message);
									}
								}
								// overwrite true replaces a profile of the same name, and AllUser
								// stores it for all users. Connect then finds the profile by the
								// SSID string, so the profile name and the SSID must agree.
								aWlanInterface.SetProfile(Wlan.WlanProfileFlags.AllUser, profileXML, overwrite: true);
								aWlanInterface.Connect(Wlan.WlanConnectionMode.Profile, Wlan.Dot11BssType.Any, ssid);
								if (SWUtil.logSW)
								{
									Console.WriteLine("ScanListener: Trying to connect");
								}
								SWUtil.logToFile("ScanListener: Trying to connect");
							}
						}
						else
						{
							if (SWUtil.logSW)
							{
								Console.WriteLine("ScanListener: Not connecting because a prefered network is available OR it's already connected");
							}
							if (SWUtil.logSWL)
							{
								Console.WriteLine("Not connecting because a prefered network is available or it's already connected");
							}
							SWUtil.logToFile("Not connecting because a prefered network is available or it's already connected");
						}
						// Stamped again after the checks and the connect call, so the ten seconds
						// count from when this handling finished.
						lastCalled = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
					}
				}
				else
				{
					// Shown when the setting is off; the event still used up the throttle window
					// because lastCalled was already set.
					WISPrUtil.showStatusLabel("Please check 'Active' and 'Auto Connect'");
				}
			}
		}

		/// <summary>
		/// Same decision flow as wlanIface_WlanNotification, but every accepted call proceeds
		/// without a notification-code check, and each branch is also written to the log file,
		/// including the case where no supported network is found.
		/// </summary>
		public static void scanXP(object stateInfo)
		{
			long ticks = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
			if (SWUtil.logSW)
			{
				Console.WriteLine("scanXP: Action Received.");
			}
			SWUtil.logToFile("WinXP Scan Complete Received");
			if (lastCalled != -1L && ticks - lastCalled <= MIN_PERIOD_BTW_CALLS)
			{
				if (SWUtil.logSW)
				{
					Console.WriteLine("ScanListener: Events to close, ignoring.");
				}
				if (SWUtil.logSWL)
				{
					Console.WriteLine("Another scan called in " + (ticks - lastCalled) / 1000 + "s");
				}
				SWUtil.logToFile("scanXP:Another scan called in " + (ticks - lastCalled) / 1000 + "s");
			}
			else
			{
				lastCalled = ticks;
				if ((bool)Properties.Settings.Default["active"])
				{
					if (!isAlreadyConnected() && !isAnyPreferedNetworkAvailable())
					{
						object[] swNetwork = getSWNetwork();
						if (swNetwork != null)
						{
							WlanClient.WlanInterface aWlanInterface = (WlanClient.WlanInterface)swNetwork[0];
							Wlan.WlanAvailableNetwork aWlanAvailableNetwork = (Wlan.WlanAvailableNetwork)swNetwork[1];
							string ssid = SWUtil.GetStringForSSID(aWlanAvailableNetwork.dot11Ssid);
							double levelForSignal = SWUtil.GetLevelForSignal(aWlanAvailableNetwork.wlanSignalQuality);
							if (SWUtil.logSW)
							{
								Console.WriteLine("ScanListener: Scan result found:" + aWlanAvailableNetwork);
							}
							if (SWUtil.logSWL)
							{
								Console.WriteLine("MITEVEX Network found. SSID:" + ssid + " Signal:" + levelForSignal);
							}
							SWUtil.logToFile("scanXP:MITEVEX Network found. SSID:" + ssid + " Signal:" + levelForSignal);
							String profileXML = "";
							try
							{
								profileXML = aWlanInterface.GetProfileXml(ssid);
							}
							catch (Exception ex)
							{
								profileXML = XMLUtils.createProfileXML(aWlanAvailableNetwork, ssid);
								if (SWUtil.logSW)
								{
									Console.WriteLine("ScanListener: Profile error:" + ex.Message);
								}
							}
							aWlanInterface.SetProfile(Wlan.WlanProfileFlags.AllUser, profileXML, overwrite: true);
							aWlanInterface.Connect(Wlan.WlanConnectionMode.Profile, Wlan.Dot11BssType.Any, ssid);
							if (SWUtil.logSW)
							{
								Console.WriteLine("ScanListener: Trying to connect");
							}
							SWUtil.logToFile("scanXP:ScanListener: Trying to connect");
						}
						else
						{
							SWUtil.logToFile("scanXP:No MITEVEX Signal Available");
						}
					}
					else
					{
						if (SWUtil.logSW)
						{
							Console.WriteLine("ScanListener: Not connecting because a prefered network is available OR it's already connected");
						}
						if (SWUtil.logSWL)
						{
							Console.WriteLine("Not connecting because a prefered network is available or it's already connected");
						}
						SWUtil.logToFile("scanXP:Not connecting because a prefered network is available or it's already connected");
					}
					// Unlike the notification handler, this runs again for every accepted call
					// while "active" is set.
					lastCalled = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
				}
				else
				{
					WISPrUtil.showStatusLabel("Please check 'Active' and 'Auto Connect'");
					SWUtil.logToFile("scanXP:Please check 'Active' and 'Auto Connect'");
				}
			}
		}

		/// <summary>
		/// Returns true at the first interface that counts as busy, after updating the status label
		/// for it; the name of its network is read only once it is connected.
		/// </summary>
		private static bool isAlreadyConnected()
		{
			// Recomputed for each interface, so when no interface is busy the value reflects only
			// the last interface examined.
			bool result = false;
			// Each of the three checks creates its own WlanClient, so each one reads the
			// interfaces as they are at that moment.
			WlanClient wlanClient = new WlanClient();
			foreach (WlanClient.WlanInterface aWlanInterface in wlanClient.Interfaces)
			{
				Console.WriteLine("WlanInterfaceState: " + aWlanInterface.InterfaceState);
				SWUtil.logToFile("WlanInterfaceState: " + aWlanInterface.InterfaceState);
				// Associating, Authenticating, Connected and Discovering count as busy; any other
				// state lets the search go on.
				result = aWlanInterface.InterfaceState.Equals(Wlan.WlanInterfaceState.Associating) || aWlanInterface.InterfaceState.Equals(Wlan.WlanInterfaceState.Authenticating) || aWlanInterface.InterfaceState.Equals(Wlan.WlanInterfaceState.Connected) || aWlanInterface.InterfaceState.Equals(Wlan.WlanInterfaceState.Discovering);
				// A connection to a supported network with no logoff URL is probed: the page at
				// webLogger.BLOCKED_URL is fetched and compared with webLogger.CONNECTED. A
				// different reply makes the interface count as not busy, so the listener may go on
				// to connect; a matching reply keeps it busy.
				if (result && aWlanInterface.InterfaceState.Equals(Wlan.WlanInterfaceState.Connected) && SWUtil.isSupportedNetwork(aWlanInterface.CurrentConnection.profileName, "") && WISPrUtil.getLogOffUrl() == null)
				{
					WebLogger webLogger = new WebLogger();
					string url = HttpUtils.getUrl(webLogger.BLOCKED_URL);
					if (!webLogger.CONNECTED.Equals(url))
					{
						result = false;
						SWUtil.logToFile("Connected to MITEVEX Network: " + aWlanInterface.CurrentConnection.profileName + " with no LogOff URL");
					}
				}
				if (result && SWUtil.logSWL && aWlanInterface.InterfaceState.Equals(Wlan.WlanInterfaceState.Connected))
				{
					Console.WriteLine("Already connected to: " + aWlanInterface.CurrentConnection.profileName);
					SWUtil.logToFile("Already connected to: " + aWlanInterface.CurrentConnection.profileName);
				}
				// The label says "Connected to" for a supported network and "Already connected to"
				// for any other network.
				if (result && aWlanInterface.InterfaceState.Equals(Wlan.WlanInterfaceState.Connected))
				{
					if (SWUtil.isSupportedNetwork(aWlanInterface.CurrentConnection.profileName, ""))
					{
						WISPrUtil.showStatusLabel("Connected to: " + aWlanInterface.CurrentConnection.profileName);
					}
					else
					{
						WISPrUtil.showStatusLabel("Already connected to: " + aWlanInterface.CurrentConnection.profileName);
					}
				}
				if (result)
				{
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the first open network that is strong enough and accepted by
		/// SWUtil.isSupportedNetwork, searching interfaces in enumeration order and networks in
		/// list order, packed as {interface, network}; returns null when none qualifies.
		/// </summary>
		private static object[] getSWNetwork()
		{
			// result becomes true only just before the return below, so weak or secured entries
			// always see it false.
			bool result = false;
			WlanClient wlanClient = new WlanClient();
			foreach (WlanClient.WlanInterface aWlanInterface in wlanClient.Interfaces)
			{
				try
				{
					Wlan.WlanAvailableNetwork[] availableNetworkList = aWlanInterface.GetAvailableNetworkList(default(Wlan.WlanGetAvailableNetworkFlags));
					foreach (Wlan.WlanAvailableNetwork aWlanAvailableNetwork in availableNetworkList)
					{
						string ssid = SWUtil.GetStringForSSID(aWlanAvailableNetwork.dot11Ssid);
						double levelForSignal = SWUtil.GetLevelForSignal(aWlanAvailableNetwork.wlanSignalQuality);
						// Threshold is in the units GetLevelForSignal returns; for example, a
						// level of -80 is skipped as weak, while -75 and above go on to the next
						// checks.
						if (levelForSignal < -75.0)
						{
							if (SWUtil.logSW)
							{
								Console.WriteLine("ScanListener.getSWNetwork: Weak Signal. SSID:" + ssid + " level:" + levelForSignal);
							}
							if (SWUtil.logSWL)
							{
								Console.WriteLine("Weak Signal. SSID:" + ssid + " level:" + levelForSignal);
							}
							SWUtil.logToFile("Weak Signal. SSID:" + ssid + " level:" + levelForSignal);
						}
						else if (aWlanAvailableNetwork.securityEnabled)
						{
							if (SWUtil.logSW)
							{
								Console.WriteLine("ScanListener.getSWNetwork: Locked network. SSID:" + ssid + " level:" + levelForSignal);
							}
						}
						else
						{
							result = SWUtil.isSupportedNetwork(ssid, "");
						}
						if (result)
						{
							return new object[] { aWlanInterface, aWlanAvailableNetwork };
						}
					}
				}
				catch (Win32Exception ex)
				{
					SWUtil.logToFile("ScanNetworks caught Win32Exception: " + ex.Message);
					if (SWUtil.logSW)
					{
						Console.WriteLine("ScanNetworks caught : " + ex.Message);
					}
					MessageBox.Show("ScanNetworks not supported!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				catch (Exception ex)
				{
					SWUtil.logToFile("ScanNetworks caught Exception: " + ex.Message);
					if (SWUtil.logSW)
					{
						Console.WriteLine("ScanNetworks caught : " + ex.Message);
					}
					MessageBox.Show("ScanNetworks not supported!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
			return null;
		}

		/// <summary>
		/// True when some saved profile that is not a supported network matches, after
		/// SWUtil.cleanSSID, an SSID visible on any interface; only the first such match is
		/// announced.
		/// </summary>
		private static bool isAnyPreferedNetworkAvailable()
		{
			// Stays false when no profiles exist, and in that case the visible-network scan is
			// skipped entirely.
			bool result = false;
			List<string> visibleSsids = new List<string>();
			List<string> profileNames = new List<string>();
			WlanClient wlanClient = new WlanClient();
			foreach (WlanClient.WlanInterface aWlanInterface in wlanClient.Interfaces)
			{
				try
				{
					// Profiles from every interface are pooled into one list, so the same name can
					// appear more than once without changing the lookup.
					Wlan.WlanProfileInfo[] profiles = aWlanInterface.GetProfiles();
					foreach (Wlan.WlanProfileInfo wlanProfileInfo in profiles)
					{
						if (wlanProfileInfo.profileName != null)
						{
							profileNames.Add(wlanProfileInfo.profileName);
						}
					}
				}
				catch (Win32Exception ex)
				{
					SWUtil.logToFile("GetProfiles caught Win32Exception: " + ex.Message);
					if (SWUtil.logSW)
					{
						Console.WriteLine("GetProfiles caught : " + ex.Message);
					}
					MessageBox.Show("GetProfiles not supported!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				catch (Exception ex)
				{
					SWUtil.logToFile("GetProfiles caught Exception: " + ex.Message);
					if (SWUtil.logSW)
					{
						Console.WriteLine("GetProfiles caught : " + ex.Message);
					}
					MessageBox.Show("GetProfiles not supported!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
			if (profileNames.Count != 0)
			{
				foreach (WlanClient.WlanInterface aWlanInterface in wlanClient.Interfaces)
				{
					try
					{
						Wlan.WlanAvailableNetwork[] availableNetworkList = aWlanInterface.GetAvailableNetworkList(default(Wlan.WlanGetAvailableNetworkFlags));
						foreach (Wlan.WlanAvailableNetwork aWlanAvailableNetwork in availableNetworkList)
						{
							// Visible SSIDs are pooled across interfaces as well, so a profile can
							// match a network seen by a different interface.
							visibleSsids.Add(SWUtil.GetStringForSSID(aWlanAvailableNetwork.dot11Ssid));
							if (SWUtil.logSW)
							{
								Console.WriteLine("ScanListener.isAnyPreferedNetworkAvailable: Adding scanResultKey:" + SWUtil.GetStringForSSID(aWlanAvailableNetwork.dot11Ssid));
							}
						}
					}
					catch (Win32Exception ex)
					{
						SWUtil.logToFile("ScanNetworks caught Win32Exception: " + ex.Message);
						if (SWUtil.logSW)
						{
							Console.WriteLine("ScanNetworks caught : " + ex.Message);
						}
						MessageBox.Show("ScanNetworks not supported!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
					catch (Exception ex)
					{
						SWUtil.logToFile("ScanNetworks caught Exception: " + ex.Message);
						if (SWUtil.logSW)
						{
							Console.WriteLine("ScanNetworks caught : " + ex.Message);
						}
						MessageBox.Show("ScanNetworks not supported!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
				}
				foreach (string item in profileNames)
				{
					// Supported networks are excluded here, so only the user's other saved
					// networks can block the auto-connect.
					if (!SWUtil.isSupportedNetwork(item, ""))
					{
						// Overwritten for each candidate: a miss continues and a hit breaks, so
						// the final value is true only when some candidate matched.
						result = visibleSsids.Contains(SWUtil.cleanSSID(item));
						if (SWUtil.logSW)
						{
							Console.WriteLine("ScanListener.isAnyPreferedNetworkAvailable: looking for: " + SWUtil.cleanSSID(item) + (result ? " match" : " NO match"));
						}
						if (SWUtil.logSWL)
						{
							// Printed for every candidate checked, whether or not it matched.
							Console.WriteLine("Found prefered network: " + SWUtil.cleanSSID(item));
						}
						if (!result)
						{
							continue;
						}
						WISPrUtil.showStatusLabel("Use available network: " + SWUtil.cleanSSID(item));
						// Announces only when the SSID differs from the last one announced: the
						// sequence A, A, B gives two notices, and repeated sightings of the same
						// network stay silent.
						if (notifiedSsid == null || notifiedSsid != SWUtil.cleanSSID(item))
						{
							WISPrUtil.showNotification(1000, "Info", "Saved network available: " + SWUtil.cleanSSID(item), ToolTipIcon.Info);
							notifiedSsid = SWUtil.cleanSSID(item);
						}
						break;
					}
				}
			}
			return result;
		}
	}
}
