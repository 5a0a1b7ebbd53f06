using System;
using System.Drawing.Imaging;

namespace PrisaTor.util
{
	/// <summary>
	/// Maps the running Windows version to a name or a level code and logs what was detected.
	/// </summary>
	internal class OSUtil
	{
		public static string getWinOsName() {
			string os = "Windows";
			
			// Only major.minor 5.1, 6.0 and 6.1 are named; any other version, newer or older,
			// keeps "Windows".
			if(Environment.OSVersion.Version.Major == 5 &&
			   Environment.OSVersion.Version.Minor == 1) {
				os = "WinXP";
			}
			if(Environment.OSVersion.Version.Major == 6 &&
			   Environment.OSVersion.Version.Minor == 0) {
				os = "WinVista";
			}
			if(Environment.OSVersion.Version.Major == 6 &&
			   Environment.OSVersion.Version.Minor == 1) {
				os = "Win7";
			}
			
			return os;
		}
		
		
		/// <summary>
		/// Check detected Windows OS.
		/// </summary>
		/// <returns>Returns "0" for unknown WinOS.
		/// Returns "1" for WinXP
		/// Returns "2" for WinXP SP3, WinVista or Win7
		/// </returns>
		/// 
		public static int checkOsVersion() {
			// Stays 0 for any version other than 5.1, 6.0 or 6.1.
			int os = 0;
			
			if(Environment.OSVersion.Version.Major == 5 &&
			   Environment.OSVersion.Version.Minor == 1) {
				os = 1;
				// check for SP3
				if(Environment.OSVersion.ServicePack != null &&
				   Environment.OSVersion.ServicePack.Contains("3")) {
					os = 2;
					SWUtil.logToFile("Detected OS is WinXP SP3");
				} else {
					SWUtil.logToFile("Detected OS is WinXP");
				}
			}
			
			if(Environment.OSVersion.Version.Major == 6 &&
			   Environment.OSVersion.Version.Minor == 0) {
				os = 2;
				SWUtil.logToFile("Detected OS is WinVista");
			}
			
			if(Environment.OSVersion.Version.Major == 6 &&
			   Environment.OSVersion.Version.Minor == 1) {
				os = 2;
				SWUtil.logToFile("Detected OS is Win7");
			}
			
			return os;
		}
		
		/// <summary>
		/// Detect Windows OS build version.
		/// </summary>
		/// <returns>Return true if detected OS is WinXP</returns>
		/// 
		public static bool isWinXP() {
			string os = OSUtil.getWinOsName();
			
			if(os == "WinXP") {
				// This logs on every call, so repeated checks write repeated lines.
				SWUtil.logToFile("Detected OS is WinXP");
				return true;
			} else {
				return false;
			}
		}
	}
}
