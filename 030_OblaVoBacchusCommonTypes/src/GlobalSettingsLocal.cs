/*
 * Per-user local settings (window placement, last database and user names, login dialog state, two
 * counts) kept as XML in isolated storage, plus an autostart flag kept in the registry. The
 * constructor loads GlobalSettings.xml by matching element names to private fields through
 * reflection, and Save writes every private instance field back, so the field names are the file
 * format. Only StartLorbeLia touches the registry, and it writes immediately, not on Save.
 */
using System;
using System.Xml;
using System.IO;
using System.IO.IsolatedStorage;
using Microsoft.Win32;
using System.Reflection;

namespace OblaVo.Bacchus.CommonTypes
{
	public class GlobalSettingsLocal : IGlobalSettingsLocal
	{
		/// <summary>
		/// Const fields are static, so the instance-only reflection in Save and in the constructor
		/// never reads or writes them.
		/// </summary>
		const int CNumDetails = 0;
		const int CNumList = 0;
		const int CWindowHeight = -1;
		const int CWindowWidth = -1;
		const int CWindowTop = -1;
		const int CWindowLeft = -1;
		const bool CWindowMaximized = false;
		const string CLastDatabase = "";
		const string CLastUserName = "";
		const bool CLoginDialogExpanded = false;

		/// <summary>
		/// Renaming or retyping a private field changes the element it maps to, so existing files
		/// stop supplying that value and the field keeps its initializer.
		/// </summary>
		private int mWindowHeight = -1;
		private int mWindowWidth = -1;
		private int mWindowTop = -1;
		private int mWindowLeft = -1;
		private bool mWindowMaximized;
		private string mLastDatabase = System.String.Empty;
		private string mLastUserName = System.String.Empty;
		private bool mLoginDialogExpanded;
		private string mLastSignatureUserName = System.String.Empty;
		private int mNumDetails = CNumDetails;
		private int mNumList = CNumList;
		
		#region Constructor
		public GlobalSettingsLocal()
		{
			// read from settingsfile
			IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForDomain(); 
			// OpenOrCreate creates a missing file instead of failing, so a first run keeps every
			// field initializer.
			IsolatedStorageFileStream isoFileStream = new IsolatedStorageFileStream( "GlobalSettings.xml", FileMode.OpenOrCreate, isoFile);
			
			try
			{
				XmlTextReader settingsFile = new XmlTextReader(isoFileStream);

				if(settingsFile != null)
				{
					// With no resolver, external resources referenced by the file are not fetched.
					settingsFile.XmlResolver = null;
					// If the file is malformed, reading stops at the error: fields set before it
					// keep their file values, and the rest keep their initializers.
					try
					{
						// Consumes the first node, normally the XML declaration written by Save,
						// before the loop walks the rest.
						settingsFile.Read();

						while(settingsFile.Read())
						{
							// The lookup ignores case and sees private instance fields only, so
							// the Settings root and whitespace nodes match no field and are
							// skipped.
							FieldInfo field = GetType().GetField(settingsFile.Name, BindingFlags.IgnoreCase|BindingFlags.Instance|BindingFlags.NonPublic|BindingFlags.FlattenHierarchy);

							if(field != null)
							{
								// Takes the element's first attribute whatever its name, so the
								// Val attribute written by Save must stay its first attribute.
								if(settingsFile.MoveToNextAttribute())
								{
									settingsFile.ReadAttributeValue();

									if(field != null)
									{
										// Only int, bool and string fields are assigned. A
										// conversion failure, such as a non-numeric int value, is
										// not caught here; only XmlException is.
										if(field.FieldType == typeof(Int32))
										{
											int intVal = Convert.ToInt32( settingsFile.Value );
											field.SetValue(this, intVal);
										}
										else if(field.FieldType == typeof(bool))
										{
											bool boolVal = Convert.ToBoolean( settingsFile.Value );
											field.SetValue(this, boolVal);
										}
										else if(field.FieldType == typeof(string))
										{
											string strVal = settingsFile.Value;
											field.SetValue(this, strVal);
										}
									}
								}
							}
						}
					}
					catch(XmlException)
					{
					}
				}
			}
			finally
			{
				isoFileStream.Close();
			}
		}
		#endregion

		#region Methods for logic

		/// <summary>
		/// This method saves all settings fields to GlobalSettings.xml
		/// </summary>		
		public void Save()
		{		
			// load stream for settingsfile
			IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForDomain();
			IsolatedStorageFileStream isoFileStream = new IsolatedStorageFileStream( "GlobalSettings.xml", FileMode.OpenOrCreate, isoFile);
			try
			{
				XmlTextWriter settingsFile = new XmlTextWriter(isoFileStream, null);
				try
				{
					settingsFile.WriteStartDocument(false);
					settingsFile.WriteStartElement("Settings");
					// Each private instance field becomes an element named after the field, with a
					// Val attribute holding Convert.ToString of its value; for example, mWindowTop
					// with Val set to -1.
					FieldInfo[] fields = GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
					foreach(FieldInfo field in fields)
					{
						settingsFile.WriteStartElement(field.Name);
						settingsFile.WriteAttributeString(
							"Val",
							Convert.ToString(field.GetValue(this))
							);
						settingsFile.WriteEndElement();
					}
					settingsFile.WriteEndElement();
				}
				finally
				{
					settingsFile.Close();
				}
			}
			finally
			{
				isoFileStream.Close();
			}
		}
		#endregion

		public bool StartLorbeLia
		{
			get
			{
				// Returns true exactly when the Run key holds a value of that name. Any failure is
				// swallowed and reads as false, for example when the key is missing and OpenSubKey
				// returns null.
				string data = null;
				RegistryKey root = Registry.CurrentUser;
				try
				{
					using(root = root.OpenSubKey(RegistryTypes.KEY_WindowsRun))
					{
						data = (string)root.GetValue(RegistryTypes.VALUE_StartLorbeLia);
					}
				}
				catch{}

				if(data != null)
				{
					return true;
				}

				return false;
			}
			set
			{
				RegistryKey root = Registry.CurrentUser;
				try
				{
					// Opens the key writable. True stores the quoted full path of the running
					// executable; false removes the value without throwing if it is absent. Errors
					// are swallowed, so a failed write goes unnoticed.
					using(root = root.OpenSubKey(RegistryTypes.KEY_WindowsRun, true))
					{
						if(value)
						{
							root.SetValue(RegistryTypes.VALUE_StartLorbeLia, String.Format("\"{0}\"", 
								Path.GetFullPath(System.Windows.Forms.Application.ExecutablePath)));
						}
						else
						{
							root.DeleteValue(RegistryTypes.VALUE_StartLorbeLia, false);
						}
					}
				}
				catch{}
			}
		}

		public string LastDatabase
		{
			get
			{
				return mLastDatabase;
			}
			set
			{
				mLastDatabase = value;
			}
		}

		public string LastUserName
		{
			get
			{
				return mLastUserName;
			}
			set
			{
				mLastUserName = value;
			}
		}

		public bool LoginDialogExpanded
		{
			get
			{
				return mLoginDialogExpanded;
			}
			set
			{
				mLoginDialogExpanded = value;
			}
		}

		public int NumDetails
		{
			get
			{
				return mNumDetails;
			}
			set
			{
				mNumDetails = value;
			}
		}

		public int NumList
		{
			get
			{
				return mNumList;
			}
			set
			{
				mNumList = value;
			}
		}

		public int WindowHeight
		{
			get
			{
				return mWindowHeight;
			}
			set
			{
				mWindowHeight = value;
			}
		}

		public int WindowWidth
		{
			get
			{
				return mWindowWidth;
			}
			set
			{
				mWindowWidth = value;
			}
		}

		public int WindowTop
		{
			get
			{
				return mWindowTop;
			}
			set
			{
				mWindowTop = value;
			}
		}

		public int WindowLeft
		{
			get
			{
				return mWindowLeft;
			}
			set
			{
				mWindowLeft = value;
			}
		}

		public bool WindowMaximized
		{
			get
			{
				return mWindowMaximized;
			}
			set
			{
				mWindowMaximized = value;
			}
		}

		public void LoadToolbarSettings()
		{
		}

		public void SaveToolbarSettings()
		{
		}
		#region IGlobalSettingsLocal Members


		/// <summary>
		/// A shallow copy is enough because every field is an int, bool or string. StartLorbeLia is
		/// not copied: both instances read the same registry value.
		/// </summary>
		public IGlobalSettingsLocal Clone()
		{
			return MemberwiseClone() as IGlobalSettingsLocal;
		}

		/// <summary>
		/// Resets only the two counts and the autostart flag; window, login and name fields keep
		/// their values. The registry change happens at once, without Save.
		/// </summary>
		public void ResetToDefaults()
		{
			NumDetails = CNumDetails;
			NumList = CNumList;
			StartLorbeLia = false;
		}

		public string LastSignatureUserName
		{
			get
			{
				return mLastSignatureUserName;
			}
			set
			{
				mLastSignatureUserName = value;
			}
		}
		#endregion
	}
}
