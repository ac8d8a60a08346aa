using System;
using System.Text;

using System.Windows.Forms;

namespace CymeTro.ControlCentre
{
	/// <summary>
	/// Provides methods to read Registry grids.
	/// </summary>
	public class Registration
	{
		#region Constructors

		public Registration()
		{
			try
			{
				#region Class Member Initialization
				
				this.m_BBfirst_name				= "";
				this.m_BBlast_name				= "";
				this.m_BBemail					= "";

				this.m_BBProduct				= CymeTroApp.BBProduct;

				#endregion

				// Check/create product's Install Status in 
				// Registry. If created, installed status will
				// have evaluation date
				this.SaveInstallRegistryInfo();

				// Get Savable Regstration Info from Registry
				string strProductRegistryInnerPath = "Software\\" + CymeTroApp.BBRegistryRoot + "\\" + CymeTroApp.BBProduct + "\\";
				Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strProductRegistryInnerPath);

				this.BBfirst_name		= rk.GetValue(RegConst.REG_REGISTRY_KEY_VAL_FIRST_NAME, "").ToString();
				this.BBlast_name		= rk.GetValue(RegConst.REG_REGISTRY_KEY_VAL_LAST_NAME, "").ToString();
				this.BBemail			= rk.GetValue(RegConst.REG_REGISTRY_KEY_VAL_REG_EMAIL, "").ToString();
				
			}
			catch(Exception exc)
			{
			}
			finally
			{
			}
		}

		~Registration()
		{
		}
		#endregion
		
		#region Public Methods

		// Return whether the checksum on this serial number is valid
		// (This doesn't actually validate serial number, just makes sure it is the
		// right length and that all groups of 5 have proper checksum digit)
		public bool ValidateSerialNumber(string input_serial_number)
		{
			bool	blnResult	= false;
			
			string formatted_serial_no	= "";

			try
			{
				// Get formatted serial number
				formatted_serial_no = GetFormatedSerialNumber(input_serial_number);

				// If formatted serial number is complete (all 5 chunks) and same as input serial number,
				// then input serial number is valid
				if ((formatted_serial_no == input_serial_number) && (formatted_serial_no.Replace("-", "").Length == REG_SERIAL_NUMBER_SIZE))
				{
					blnResult = true;
				}
			}
			catch(Exception exc)
			{
			}
			finally
			{
			}

			return blnResult;
		}
		/// <summary>
		/// Rebuilds the serial with each chunk's check character recomputed. The input is
		/// upper-cased and stripped of hyphens first, so case and hyphen placement do not affect
		/// the checksum.
		/// </summary>
		public string GetFormatedSerialNumber (string input)
		{
			// Serial number format has format
			//		xxxxx-xxxxx-xxxxx-xxxxx-xxxxx
			// where x is AlphaNumeric

			// There are 5 chunks of 5 chars each with one of the 5 chars being checksum
		
			string		chunk				= "";
			int			check_sum			= 0;
			int			check_sum_quotient	= 0;
			int			reminder			= 0;
			int			reminder_index		= 0;
			string		formatted_sno		= "";
			string		formatted_sno3		= "";
			
			input = input.ToUpper();							// Change input to Upper case
			
			input = input.Replace("-", "");						// Remove all hyphens

			try
			{
				// Five chunks are read, one per entry of check_sum_char_pos_in_chunk; the loop
				// bound reuses the chunk size because both are 5. Input shorter than 25 characters
				// after removing hyphens makes Substring throw, and the chunks built so far are
				// returned.
				for (int chunk_index = 0; chunk_index < REG_SERIAL_NUMBER_CHUNK_SIZE; chunk_index++)
				{
					// Chunk n covers characters 5n to 5n+4 of the hyphen-free input, so chunk 2 is
					// characters 10 to 14.
					chunk = input.Substring((chunk_index * REG_SERIAL_NUMBER_CHUNK_SIZE), REG_SERIAL_NUMBER_CHUNK_SIZE);

					check_sum = 0;

					for (int chunk_pos_index = 0; chunk_pos_index < chunk.Length; chunk_pos_index++)
					{
						// Skip check_sum character position in serial_number
						// check_sum_char_pos_in_chunk is decided serial number wise in array check_sum_char_pos_in_chunk
						if (chunk_pos_index != this.check_sum_char_pos_in_chunk[chunk_index])
						{
							// Every character at position has bias calculation which needs to be 
							// added to its value
							check_sum	= check_sum + (chunk_index + chunk_pos_index) +
							
								// Character's value is its index in productwise encryption letters string
								productwise_encryption_letters.IndexOf(chunk.Substring(chunk_pos_index, 1));
						}
					}
					
					// Average of summation of character's index and its position offset in serial number
					check_sum_quotient	= check_sum / (REG_SERIAL_NUMBER_CHUNK_SIZE - 1);

					// Wrap quotient into the range of valid letters
					if ((check_sum_quotient > lead_encrypt_dummy_chars.Length + REG_SERIAL_CYMETRO_ENCRYPT_LETTERS.Length - 1) ||
						(check_sum_quotient < lead_encrypt_dummy_chars.Length + REG_SERIAL_CYMETRO_ENCRYPT_LETTERS.Length - 1))
					{
						reminder		= System.Math.DivRem(check_sum_quotient, REG_SERIAL_CYMETRO_ENCRYPT_LETTERS.Length, out reminder_index);

						// Set first valid character of string which is in productwise_encryption_letters string
						check_sum_quotient = lead_encrypt_dummy_chars.Length + reminder_index;
					}
					
					// formatted serial no. chunk which will have new encrypted character
					formatted_sno	= "";

					for (int chunk_pos_idx = 0; chunk_pos_idx < chunk.Length; chunk_pos_idx++)
					{
						// If this position is not where check char should reside in serial number then copy original chunk char
						if (chunk_pos_idx != this.check_sum_char_pos_in_chunk[chunk_index])
						{
							// Get original char on an index in serial number chunk
							formatted_sno += chunk[chunk_pos_idx];
						}
						else
						{
							// Create encrypted character out of index in serial number chunk
							formatted_sno += productwise_encryption_letters[check_sum_quotient];
						}
					}

					// Chunks are joined with hyphens, so the result has the form
					// xxxxx-xxxxx-xxxxx-xxxxx-xxxxx.
					if (chunk_index == 0)
					{
						formatted_sno3	= formatted_sno;
					}
					else
					{
						formatted_sno3	= formatted_sno3 + "-" + formatted_sno;
					}
				}
			}
			catch(Exception exc)
			{
			}
			finally
			{
			}

			return formatted_sno3;
		}

		/// <summary>
		/// Encryption key is built from first name, last name, e-mail and product (all upper case),
		/// a fixed salt and the product's major version.
		/// If the resulting key is empty, null is returned.
		/// </summary>
		/// <returns></returns>
		private string encrypt_key
		{
			// The key depends on the name and e-mail read in the constructor, so changing any of
			// them, or the major version, changes every value encrypted or compared with it.
			get
			{
				string e_key = "";
				
				try
				{
					// major version is appended together with product to the encryption key
					// which means change in major version 
					// will lead to different registered key for registering the product
					
					e_key = m_BBfirst_name.Trim().ToUpper() + m_BBlast_name.Trim().ToUpper() + m_BBemail.Trim().ToUpper() + m_BBProduct.Trim().ToUpper() + "ENCRYPT_KEY_SALT_PLACEHOLDER" + getMajorVersion();
				}
				catch(Exception exc)
				{
				}
				finally
				{
				}
				
				// If e_key string is empty then set it to null
				if (e_key.Trim() == "")
				{
					e_key = null;
				}

				// Return encryption key
				return e_key;		// encryption key
			}
		}
		private string getMajorVersion()
		{
			string major_version	= "1";
			
			try
			{
				// Major version is first element in version info after splitting by '.'
				major_version		= CymeTroApp.BBAssemblyVersion.Split(".".ToCharArray())[0];// get major version
			}
			catch(Exception exc)
			{
				// The default is 1, which means unexpected result may lead to first version
				major_version		= "1";
			}
			finally
			{
			}
			
			return major_version;
		}
		/// <summary>
		/// Leading padding is the key length times 8 plus 1; a 10-character key gives 81 '='
		/// characters. If encrypt_key is null, Length throws and 150 is used.
		/// </summary>
		private string lead_encrypt_dummy_chars
		{
			get
			{
				int dummy_character_count	= 150;			// some large number 150
				string dummy_characters		= "";
				
				try
				{
					// Real letter indexes start right after this padding, so its length shifts
					// every serial checksum computed above.
					dummy_character_count	= (encrypt_key.Length * REG_SERIAL_CYMETRO_ENCRYPT_LEAD_MULTIPLY_INDEX) + 1;
				}
				catch(Exception exc)
				{
				}
				finally
				{
				}

				// Generate 'n' dummy characters in sequence
				dummy_characters		= new string(REG_SERIAL_CYMETRO_ENCRYPT_DUMMY_CHAR, dummy_character_count);
				
				return dummy_characters;
			}
		}
		/// <summary>
		/// Trailing padding is the key length times 7 plus 2; a 10-character key gives 72
		/// characters, or 138 if the key is null.
		/// </summary>
		private string trail_encrypt_dummy_chars
		{
			get
			{
				int dummy_character_count	= 138;			// some large number 138
				string dummy_characters		= "";
				
				try
				{
					dummy_character_count	= (encrypt_key.Length * REG_SERIAL_CYMETRO_ENCRYPT_TRAIL_MULTIPLY_INDEX) + 2;
				}
				catch(Exception exc)
				{
				}
				finally
				{
				}

				// Generate 'n' dummy characters in sequence
				dummy_characters		= new string(REG_SERIAL_CYMETRO_ENCRYPT_DUMMY_CHAR, dummy_character_count);

				return dummy_characters;
			}
		}
		/// <summary>
		/// The layout is padding, then the 36 real letters, then padding. Serial character values
		/// are indexes into this whole string, so they vary with the key length.
		/// </summary>
		private string productwise_encryption_letters
		{
			get
			{
				string letters	= "";
				
				try
				{
					letters	= 
						this.lead_encrypt_dummy_chars +
						REG_SERIAL_CYMETRO_ENCRYPT_LETTERS +
						this.trail_encrypt_dummy_chars;
				}
				catch(Exception exc)
				{
					// Default 
					letters	= REG_SERIAL_CYMETRO_ENCRYPT_LETTERS;
				}
				finally
				{
				}

				return letters;
			}
		}

		#endregion Public Methods

		#region Public Properties
		
		public string AppTitle
		{
			get { return m_AppTitle; }
			set { m_AppTitle = value; }
		}
		public string BBProduct
		{
			get { return m_BBProduct; }
			set { m_BBProduct = value; }
		}
		#endregion Public Properties

		#region Private Methods

		/// <summary>
		/// Input bytes are decoded with the system default ANSI code page. If decryption throws,
		/// that decoded text is returned unchanged.
		/// </summary>
		private string Decrypt(byte[] input)
		{
			// create decrypted string with the contents of input (default encoding - whatever comes with .NET framework)
			string decrypted_string	= System.Text.Encoding.GetEncoding(0).GetString(input);

			try
			{
				// Decrypt data with encrypt key
				decrypted_string = Encryptor.Decrypt(decrypted_string, this.encrypt_key).ToString();
			}
			catch(Exception exc)
			{
			}
			finally
			{
			}
			return decrypted_string;
		}
		/// <summary>
		/// Uses the same code-page decoding as Decrypt. If encryption throws, the unencrypted text
		/// is returned.
		/// </summary>
		public string Encrypt(byte[] input)
		{
			// create string with the contents of input (default encoding - whatever comes with .NET framework)
			string encrypted_string	= System.Text.Encoding.GetEncoding(0).GetString(input);

			try
			{
				// Encrypt data with encrypt key
				encrypted_string = Encryptor.Encrypt(encrypted_string, this.encrypt_key).ToString();
			}
			catch(Exception exc)
			{
			}
			finally
			{
			}
			return encrypted_string;
		}
		public void ShowRegisterReminder()
		{
			// The flag is cleared before the modal dialog opens, so it is already false while the
			// reminder is shown.
			CymeTroApp.BBJustActivated = false;
			this.RegisterReminderForm.ShowDialog();
		}
		public void CreateRegisterReminderForm()
		{
			m_RegisterReminderForm		= new RegisterReminderForm();
		}
		public void DeleteRegisterReminderForm()
		{
			try
			{
				// Close register reminder if already opened
				this.m_RegisterReminderForm.Close();
			}
			catch(Exception exc)
			{
			}

			// Dispose runs even when Close threw; it throws if the form was never created.
			this.m_RegisterReminderForm.Dispose();
		}
		#endregion

		#region Public Properties
		public RegisterReminderForm RegisterReminderForm
		{
			get { return this.m_RegisterReminderForm; }
		}
		public string RegistrationStatus
		{
			get { return m_RegistrationStatus; }
			set { m_RegistrationStatus = value; }
		}
		public string BBfirst_name
		{
			get { return m_BBfirst_name; }
			set { m_BBfirst_name = value; }
		}
		public int BBGetElapsedDays
		{
			get
			{
				int elapsed_days	= -1;
				
				try
				{
					elapsed_days	= this.GetElapseDays();
				}
				catch(Exception exc)
				{
				}
				finally
				{
				}
				
				return elapsed_days;
			}
		}
		public string BBlast_name
		{
			get { return m_BBlast_name; }
			set { m_BBlast_name = value; }
		}
		public string BBRegistryRoot
		{
			get { return m_BBRegistryRoot; }
			set { m_BBRegistryRoot = value; }
		}
		public string BBemail
		{
			get { return m_BBemail; }
			set { m_BBemail = value; }
		}
		public string BBcompany
		{
			get { return m_BBcompany; }
			set { m_BBcompany = value; }
		}
		public string BBserial_number
		{
			get { return m_BBserial_number; }
			set { m_BBserial_number = value; }
		}
		public string BBactivation_code
		{
			get { return m_BBactivation_code; }
			set { m_BBactivation_code = value; }
		}
		#endregion

		private bool ValueSetIfPresent(string s)
		{
			bool	bl_is_valid_obj = false;

			if ((s != null) && (s.Trim() != ""))
			{
				bl_is_valid_obj = true;
			}

			return bl_is_valid_obj;
		}

		#region Methods: Activation & Evaluation
		/// <summary>
		/// Returns true only when the code decrypts to the twice-encrypted machine name of this
		/// computer and that name is non-empty, which binds the code to the machine.
		/// </summary>
		public bool ValidatedActivationCode(string activationCode)
		{
			bool bl_code_validated		= false;
			
			///////////////////////////////////////////////////////////////////////////////////
			// Validation process
			//
			// Encrypt (with registration product's encryption key) current machine
			// compare it with the one passed in function parameter
			///////////////////////////////////////////////////////////////////////////////////

			try
			{
				string	encrypted_computer_name	= Encryptor.Encrypt(this.GetComputerName(), this.encrypt_key);
				string	decrypted_activation_code	= Encryptor.Decrypt(activationCode, this.encrypt_key);
				
				// If activationCode is valid then code corresponding to current machine and one passed as parameter should be same
				if ((decrypted_activation_code == encrypted_computer_name) && (encrypted_computer_name != null) && (encrypted_computer_name != ""))
				{
					bl_code_validated = true;
				}
			}
			catch(Exception exc)
			{
			}
			finally
			{
			}

			return bl_code_validated;
		}
		/// <summary>
		/// Encrypts the machine name with a fresh Registration, whose constructor reads the
		/// registry again and may write an install date. The result depends on the registry names,
		/// not on this instance's fields.
		/// </summary>
		private string GetComputerName()
		{
			string computer_name	= "";
			Registration obj_registration = new Registration();
			try
			{
				// Use .NET framework's class to get computer name
				computer_name	= System.Environment.MachineName;
				
				// Encrypt it to be stored/compared in string format
				computer_name	= obj_registration.Encrypt( System.Text.Encoding.GetEncoding(0).GetBytes(computer_name) );
			}
			catch(Exception exc)
			{
			}
			finally
			{
			}
			
			return computer_name;
		}
		/// <summary>
		/// Returns only REG_STATUS_EVALUATE or REG_STATUS_REGISTERED. The evaluation period is not
		/// checked here.
		/// </summary>
		public string ValidityCheck()
		{
			// Status returned unless the product is activated
			string validation_result	= RegConst.REG_STATUS_EVALUATE;

			if (IsProductActivated())
			{
				validation_result		= RegConst.REG_STATUS_REGISTERED;
			}

			// Return validation result
			return validation_result;
		}
		
		/// <summary>
		/// Returns whether the activation code stored in the product's registry path
		/// matches the token built from the product and the current machine name.
		/// </summary>
		/// <returns></returns>
		private bool IsProductActivated()
		{
			bool productActivated	= false;

			string	strActivationCode		= "";
			string	strVarificationCode			= "";
			string	strVerificationCode		= "";
			string	strRknToken				= "";
			string	strComputerName			= "";
			
			string strProductRegistryInnerPath = "Software\\" + CymeTroApp.BBRegistryRoot + "\\" + CymeTroApp.BBProduct + "\\";
			Microsoft.Win32.RegistryKey rk;
			
			try
			{
				#region Create rknToken
				
				// Read stored activation & verification codes
				rk					= Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strProductRegistryInnerPath);
				// A missing value reads as an empty string, and an empty token never matches, so
				// an absent code leaves the product unactivated.
				strActivationCode	= rk.GetValue(RegConst.REG_REGISTRY_KEY_VAL_ACTIVATION_CODE, "").ToString();
				strVarificationCode	= rk.GetValue(RegConst.REG_REGISTRY_KEY_VAL_VERYFICATION_CODE, "").ToString();

				// Create valid rkn token with given product, machine name (computer network id)
				strComputerName		= this.GetComputerName();
				strVerificationCode	= Encryptor.Encrypt(strComputerName, this.encrypt_key);
				// Built as: product name upper-cased, followed by the encrypted machine name, with
				// the whole string then encrypted again. The stored ACTCDE value must equal this
				// exactly.
				strRknToken			= this.BBProduct.ToUpper() + strVerificationCode;
				strRknToken			= Encryptor.Encrypt(strRknToken, this.encrypt_key);
				#endregion
				
				if ((strRknToken == strActivationCode) && strRknToken != "")
				{
					productActivated = true;
				}
			}
			catch(Exception exc)
			{
			}
			finally
			{
			}
			
			return productActivated;
		}

		// Gets number of days elapsed since the installation date stored in the registry
		private int GetElapseDays()
		{
			string	ins_date			= "";
			
			DateTime ins_date_time		= DateTime.Today;
			
			int days					= -1;

			System.TimeSpan date_diff;
			
			Microsoft.Win32.RegistryKey rk;

			string strProductRegistryInnerPath = "Software\\" + CymeTroApp.BBRegistryRoot + "\\" + CymeTroApp.BBProduct + "\\";
			
			try
			{
				// Open CymeTro/<product name>/CTL1 & decrypt retreived value
				rk			= Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strProductRegistryInnerPath, true);
				ins_date	= rk.GetValue(RegConst.REG_REGISTRY_KEY_VAL_INSTALATION_DATE, "").ToString();
				// The install date uses the fixed letters string as its key rather than
				// encrypt_key, so it stays readable after the user details change.
				ins_date = Encryptor.Decrypt(ins_date, REG_SERIAL_CYMETRO_ENCRYPT_LETTERS);

				// Try to reat date from decrypted string
				// If date is not present or not valid put today's date in registry
				try
				{
					// Convert string date to Date datatype for getting subtersction of dates				
					ins_date_time	= DateTime.Parse(ins_date);
				}
				catch(Exception exc)
				{
					// An unreadable date restarts the evaluation today, and this call then returns
					// 0.
					ins_date_time	= DateTime.Today;
					
					ins_date	= Encryptor.Encrypt(ins_date_time.ToString(), REG_SERIAL_CYMETRO_ENCRYPT_LETTERS);

					// Store per registration evaluation today's date in CTL1
					try
					{
						rk.SetValue(RegConst.REG_REGISTRY_KEY_VAL_INSTALATION_DATE, ins_date);
					}
					catch(Exception except)
					{
					}
				}
				
				// Calculate duration in days
				date_diff		= DateTime.Today - ins_date_time;
				
				// set days to return
				days			= date_diff.Days;
			}
			catch(Exception exc)
			{
			}
			finally
			{
			}
			
			return days;
		}
		
		// Creates the product's Registration Registry path if missing
		// and stores today's date as installation date if not yet present.
		private void SaveInstallRegistryInfo()
		{
			Microsoft.Win32.RegistryKey rk;

			// RegPath generation
			string regInnerPath	= "Software\\" + CymeTroApp.BBRegistryRoot + "\\" + CymeTroApp.BBProduct + "\\";
		
			// Read Evaluation Start Date from Registry
			string rk_eval_start_date = "";

			try
			{
				rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regInnerPath, true);

				// If Registry doesn't have CymeTro's keys then create it ...
				if (rk == null)
				{
					try
					{
						rk = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(regInnerPath);
					}
					catch(Exception exc)
					{
						return;
					}
				}
				
				// Read Encrypted installation date from Registry
				try
				{
					// GetValue with no default returns null when CTL1 is missing, and ToString
					// then throws. The variable stays empty, which triggers the write below.
					rk_eval_start_date = rk.GetValue(RegConst.REG_REGISTRY_KEY_VAL_INSTALATION_DATE).ToString();
				}
				catch(Exception exc)
				{
				}

				// Write current date as installation date if not present in Registry
				if (rk_eval_start_date == "")
				{
					// Store per registration evaluation today's date in CTL1
					rk.SetValue(RegConst.REG_REGISTRY_KEY_VAL_INSTALATION_DATE, Encryptor.Encrypt(DateTime.Today.ToString(), REG_SERIAL_CYMETRO_ENCRYPT_LETTERS));

					// Flush commits the new date to disk immediately.
					Microsoft.Win32.Registry.LocalMachine.Flush();
				}
			}
			catch(Exception exc)
			{
			}
			finally
			{
				rk = null;
			}
		}
		#endregion

		#region Private members

		private RegisterReminderForm			m_RegisterReminderForm;						// Nag Screen (Registration Reminder)

		private string							m_AppTitle;									// Application Main Name e.g. Controlling Application
		private string							m_BBProduct;								// Product Name

		private string							m_RegistrationStatus;						// Validation status of all products

		private string	m_BBfirst_name;
		private string	m_BBlast_name;
		private string	m_BBRegistryRoot;
		private string	m_BBemail;
		private string	m_BBcompany;
		private string	m_BBserial_number;
		private string	m_BBactivation_code;

		// constants definition

		private const string REG_SERIAL_CYMETRO_ENCRYPT_LETTERS
			=	"5VIZDQBSR3M9EY2NH6JUO4WA81GTLCFKPX07";

		// all serial numbers are this long
		private const int REG_SERIAL_NUMBER_CHUNK_SIZE			= 5;
		private const int REG_SERIAL_NUMBER_SIZE				= 25;

		// Position of the checksum character in each of the 5 groups of 5 chars
		private int[] check_sum_char_pos_in_chunk				= { 2, 0, 4, 1, 3 };
		
		// Encryption dummy character
		private const char REG_SERIAL_CYMETRO_ENCRYPT_DUMMY_CHAR					= '=';
		
		// multipliers of encryption key length giving the count of leading and trailing dummy characters
		private const int REG_SERIAL_CYMETRO_ENCRYPT_LEAD_MULTIPLY_INDEX			= 8;
		private const int REG_SERIAL_CYMETRO_ENCRYPT_TRAIL_MULTIPLY_INDEX			= 7;

		#endregion
	}
}
