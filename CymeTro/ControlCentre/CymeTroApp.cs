using System;

using System.Reflection;				// For Assembly Name
using System.IO;						// For Path

namespace CymeTro.ControlCentre
{
	public static class CymeTroApp
	{
		#region Product's Specific static variables
		
		// replaced product's copyright title/ name
		private static string m_BBCopyRightName;

		// replaced product overwirtten name as it would appear in window titlebars, evaluation message etc.
		private static string m_BBApplicationName;
		
		// replaced product's overwirtten name as it would appear in registry etc.
		private static string m_BBProduct;

		// replaced product's about box description
		private static string m_BBAboutBoxDescription;

		// replaced product's product version
		private static string m_BBProductVersion;

		// replaced product's product URL
		private static string m_BBProductURL;
		
		// replaced product's on-line help URL
		private static string m_BBOnLineHelpURL;

		// replaced product's locally distributed help URL
		private static string m_BBHelpFilePath;
		
		// replaced product's Register application URL
		private static string m_BBRegisterURL;
		
		// replaced product's corresponding company's URL
		private static string m_BBCompanyURL;
		
		// replaced product's registration status
		private static bool m_BBApplicationRegistered;

		// replaced parent's corresponding company's URL
		private static string m_BBCymeTroURL;
		
		// replaced product's activation Email
		private static string m_BBActivationEmail;
		
		// replaced product's support Email
		private static string m_BBSupportEmail;

		// registry reference (With registry name) of certain (replaced) product
		private static string m_BBRegistryRoot;

		// number of days product would be evaluated before seeking registration
		private static int m_BBProductEvaluationPeriod;

		// number of days since evaluation has started
		// -1 => This date is not yet fetched
		// 0 => beginning of evaluation period
		// >0 => Number of days evaluation period has passed
		private static int m_BBEvaluationPeriodElapsed;
		
		// indicates whether product is just activated
		private static bool m_BBJustActivated;
		#endregion

		#region Properties of product specific static variables

		// Product's copyright title
		public static string BBCopyRightName
		{
			get { return m_BBCopyRightName; }
			set { m_BBCopyRightName = value; }
		}

		// Product's Main Title e.g. Remote Servers App.
		public static string BBApplicationName
		{
			get { return m_BBApplicationName; }
			set { m_BBApplicationName = value; }
		}
		// Product's Main Name e.g. Controlling Application
		public static string BBProduct
		{
			get { return m_BBProduct; }
			set { m_BBProduct = value; }
		}
		public static string BBAboutBoxDescription
		{
			get { return m_BBAboutBoxDescription; }
			set { m_BBAboutBoxDescription = value; }
		}
		public static string BBProductVersion
		{
			get { return m_BBProductVersion; }
			set { m_BBProductVersion = value; }
		}
		public static string BBProductURL
		{
			get { return m_BBProductURL; }
			set { m_BBProductURL = value; }
		}
		public static string BBOnLineHelpURL
		{
			get { return m_BBOnLineHelpURL; }
			set { m_BBOnLineHelpURL = value; }
		}
		public static string BBHelpFilePath
		{
			get { return m_BBHelpFilePath; }
			set { m_BBHelpFilePath = value; }
		}
		public static string BBRegisterURL
		{
			get { return m_BBRegisterURL; }
			set { m_BBRegisterURL = value; }
		}
		public static string BBCompanyURL
		{
			get { return m_BBCompanyURL; }
			set { m_BBCompanyURL = value; }
		}
		public static bool BBApplicationRegistered
		{
			get { return m_BBApplicationRegistered; }
			set { m_BBApplicationRegistered = value; }
		}
		public static string BBCymeTroURL
		{
			get { return m_BBCymeTroURL; }
			set { m_BBCymeTroURL = value; }
		}
		public static string BBActivationEmail
		{
			get { return m_BBActivationEmail; }
			set { m_BBActivationEmail = value; }
		}
		public static string BBSupportEmail
		{
			get { return m_BBSupportEmail; }
			set { m_BBSupportEmail = value; }
		}
		public static string BBRegistryRoot
		{
			get { return m_BBRegistryRoot; }
			set { m_BBRegistryRoot = value; }
		}
		public static int BBProductEvaluationPeriod
		{
			get { return m_BBProductEvaluationPeriod; }
			set { m_BBProductEvaluationPeriod = value; }
		}
		public static int BBEvaluationPeriodElapsed
		{
			get { return m_BBEvaluationPeriodElapsed; }
			set { m_BBEvaluationPeriodElapsed = value; }
		}
		public static bool BBJustActivated
		{
			get { return m_BBJustActivated; }
			set { m_BBJustActivated = value; }
		}
		#endregion

		#region Properties you fill in once (in AssemblyInfo.cs)
		/// <summary>
		/// Falls back to the file name of the executing assembly, which may differ from the entry
		/// assembly whose attributes are read. GetEntryAssembly is null when called from unmanaged
		/// code, and the property then throws.
		/// </summary>
		public static string BBAssemblyTitle
		{
			get
			{
				// Get all Title attributes on this assembly
				object[] attributes =
					Assembly.GetEntryAssembly().GetCustomAttributes(	typeof(AssemblyTitleAttribute), false	);
				// If at least one Title attribute is found, return the Title of the first attribute
				if (attributes.Length > 0)
				{
					AssemblyTitleAttribute titleAttribute =
						(AssemblyTitleAttribute)attributes[0];
					if (titleAttribute.Title != "") return titleAttribute.Title;
				}
				// If there was no Title attribute, or if the Title attribute was the empty string, return the .exe or .dll name
				return Path.GetFileNameWithoutExtension(
						Assembly.GetExecutingAssembly().CodeBase);
			}
		}
		// Version without revision number
		public static string BBAssemblyVersion
		{
			get
			{
				string	version	= "";
				
				try
				{
					// Version number up to 2 dots without build number
					version	= Assembly.GetEntryAssembly().GetName().Version.ToString();
					string[]	version_array	= version.Split(".".ToCharArray());
					version	= version_array[0] + "." + version_array[1] + "." + version_array[2];
				}
				catch(Exception exc)
				{
				}
				finally
				{
				}

				return version;
			}
		}
		// Build number
		public static string BBAssemblyBuild
		{
			get
			{
				// Default build number if version number is not yet set
				string version = "";
				// "1" is kept when the version does not split into exactly four parts or reading
				// it throws.
				string build_num = "1";

				try
				{
					// If version number is set then 4th element after 'dot' sepration will be build number
					version = Assembly.GetEntryAssembly().GetName().Version.ToString();
					string[] version_array = version.Split(".".ToCharArray());
					if (version_array.Length == 4)
					{
						// if build number is set then fetch it
						build_num = version_array[3];
					}
				}
				catch(Exception exc)
				{
				}
				finally
				{
				}

				// if no build number created then return default build number
				return build_num;
			}
		}
		public static string BBAssemblyProduct
		{
			get
			{
				object[] attributes = Assembly.GetEntryAssembly().GetCustomAttributes(	typeof(AssemblyProductAttribute), false);
				if (attributes.Length == 0) return "";
				return ((AssemblyProductAttribute)attributes[0]).Product;
			}
		}
		public static string BBAssemblyCopyright
		{
			get
			{
				object[] attributes =
					Assembly.GetEntryAssembly().GetCustomAttributes(	typeof(AssemblyCopyrightAttribute), false	);
				if (attributes.Length == 0) return "";
				return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
			}
		}
		public static string BBAssemblyCompany
		{
			get
			{
				object[] attributes =
					Assembly.GetEntryAssembly().GetCustomAttributes(	typeof(AssemblyCompanyAttribute), false	);
				if (attributes.Length == 0) return "";
				return ((AssemblyCompanyAttribute)attributes[0]).Company;
			}
		}
		#endregion
		#region Methods
		/// <summary>
		/// Returns an empty string when the key or the SNN value is missing. The value is returned
		/// as stored, with no decryption or validation.
		/// </summary>
		public static string BBGetSerialNumber()
		{
			string	serial_number	= "";
			
			try
			{
				Microsoft.Win32.RegistryKey	rk;
				// The same path is built in Registration, so the registry root and product name
				// must match there for both to use one key.
				string	strProductRegistryInnerPath = "Software\\" + CymeTroApp.BBRegistryRoot + "\\" + CymeTroApp.BBProduct + "\\";
				try
				{
					rk				= Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strProductRegistryInnerPath);
					serial_number	= rk.GetValue(RegConst.REG_REGISTRY_KEY_VAL_SERIAL_NUMBER, "").ToString();
				}
				catch(Exception exc)
				{
				}
				finally
				{
				}
			}
			catch(Exception exc)
			{
			}
			finally
			{
			}
			
			return serial_number;
		}
		/// <summary>
		/// Opens a URL or mailto link with the system's handler; a failure is reported in a
		/// message box.
		/// </summary>
		public static void BBOpenLink(string target)
		{
			try
			{
				System.Diagnostics.Process.Start(target);
			}
			catch(Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Could not open " + target + ": " + exc.Message, CymeTroApp.BBApplicationName);
			}
		}
		#endregion
	}
}
