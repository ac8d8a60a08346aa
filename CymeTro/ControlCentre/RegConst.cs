using System;

namespace CymeTro.ControlCentre
{
	public static class RegConst
	{
		#region Registry Constants
		// Registry Value companyName
		public const string REG_COMPANY_NAME							= "CymeTro";			// Managed tool's company

		// Application Status
		public const string REG_STATUS_EVALUATE					= "EVALUATE";
		public const string REG_STATUS_CANCEL					= "CANCEL";
		public const string REG_STATUS_REGISTERED				= "REGISTERED";

		// (Unencrypted) Status with evaluation expired
		public const string REG_EVAL_EXPIRED_WEEK_1				= "WEEK-1";
		public const string REG_EVAL_EXPIRED_WEEK_2				= "WEEK-2";
		public const string REG_EVAL_EXPIRED_WEEK_3				= "WEEK-3";
		public const string REG_EVAL_EXPIRED_WEEK_4				= "WEEK-4";
		public const string REG_EVAL_EXPIRED_MONTH_2				= "MONTH-2";

		#region Registry Keys & Values
		// CymeTro Product Registry Key Values
		
		// Application Version
		public const string REG_REGISTRY_KEY_VAL_APP_VERSION			= "Version";
		
		// First Name
		public const string REG_REGISTRY_KEY_VAL_FIRST_NAME				= "First Name";
		
		// Last Name
		public const string REG_REGISTRY_KEY_VAL_LAST_NAME				= "Last Name";

		// Registration Email
		public const string REG_REGISTRY_KEY_VAL_REG_EMAIL				= "Registration Email";

		// Company
		public const string REG_REGISTRY_KEY_VAL_COMPANY				= "Company";
		
		// Serial Number
		public const string REG_REGISTRY_KEY_VAL_SERIAL_NUMBER			= "SNN";
		
		// Activation code
		public const string REG_REGISTRY_KEY_VAL_ACTIVATION_CODE		= "ACTCDE";

		// Installation date
		public const string REG_REGISTRY_KEY_VAL_INSTALATION_DATE		= "CTL1";

		// Number of times the application is been used up to a maximum of five times
		public const string REG_REGISTRY_KEY_VAL_APP_USED_TIMES			= "CTL2";
		
		// Checksum verification Code
		public const string REG_REGISTRY_KEY_VAL_VERYFICATION_CODE		= "VERYCODE";

		#endregion Registry Keys & Values

		#endregion Registry Constants
	}
	public enum SerialPart{One, Two, Three, Four, Five};
}
