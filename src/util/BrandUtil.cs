/*
 * Maps the static brandId to the form title, logo, icon, two error texts and a user-agent name for
 * one of four brandings. Every getter reads brandId at call time and nothing is cached, so a
 * change to brandId takes effect on the next call.
 */
using System.Drawing;
namespace PrisaTor.util
{
	/// <summary>
	/// Branding is chosen from the static brandId. Ids 1 to 3 select a partner, and any other
	/// value, including the default 0, falls back to the MITEVEX/sun branding.
	/// </summary>
	internal class BrandUtil
	{
		public static int brandId;

		public static bool freeCard;

		public static string getFormTitle()
		{
			return BrandUtil.brandId switch
			{
				1 => "ONE Preferences", 
				2 => "VIP Preferences", 
				3 => "TalvoZo Preferences", 
				_ => "MITEVEX Hotspot Preferences", 
			};
		}

		public static Bitmap getLogo()
		{
			return BrandUtil.brandId switch
			{
				1 => global::PrisaTor.Properties.Resources.one_logo, 
				2 => global::PrisaTor.Properties.Resources.vip_logo, 
				3 => global::PrisaTor.Properties.Resources.talvozo_logo, 
				_ => global::PrisaTor.Properties.Resources.sun_logo, 
			};
		}

		public static Icon getIcon()
		{
			return BrandUtil.brandId switch
			{
				1 => global::PrisaTor.Properties.Resources.one_icon, 
				2 => global::PrisaTor.Properties.Resources.vip_icon, 
				3 => global::PrisaTor.Properties.Resources.talvozo_icon, 
				_ => global::PrisaTor.Properties.Resources.sun_icon, 
			};
		}

		/// <summary>
		/// Ids 1 to 3 share one generic text; only the fallback branding names WISPr itself.
		/// </summary>
		public static string getWISPrNotPresentMessage()
		{
			return BrandUtil.brandId switch
			{
				1 => "Not valid authentication method", 
				2 => "Not valid authentication method", 
				3 => "Not valid authentication method", 
				_ => "WISPr not present", 
			};
		}

		/// <summary>
		/// Same pattern: partner ids get a generic text, while the fallback names the RADIUS
		/// server.
		/// </summary>
		public static string getRadiusErrorMessage()
		{
			return BrandUtil.brandId switch
			{
				1 => "No connection to server", 
				2 => "No connection to server", 
				3 => "No connection to server", 
				_ => "RADIUS server is not responding", 
			};
		}

		/// <summary>
		/// The name differs per brand, for example id 2 yields "Vip Access" and id 0 yields
		/// "SWAccess".
		/// </summary>
		public static string getUserAgentName()
		{
			return BrandUtil.brandId switch
			{
				1 => "One Access", 
				2 => "Vip Access", 
				3 => "TalvoZo Access", 
				_ => "SWAccess", 
			};
		}
	}
}
