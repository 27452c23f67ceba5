/*
 * Keeps a list of module trigger-set entries, each holding an assembly name and a full trigger-set
 * name, and saves or loads that list as XML with XmlSerializer. Entries are stored in an untyped
 * ArrayList. The Items array property is what the serializer reads and writes: its getter copies
 * the entries out and its setter replaces them. Both file methods close their stream in a finally
 * block, so the file is released even when serialization throws.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace OblaVo.Bacchus.Messaging.Common
{
	/// <summary>
	/// An item of the registration for a module
	/// </summary>
	[Serializable()]
	public class ModuleTriggerSetRegistrationItem
	{
		private string mAssemblyName;
		private string mFullTriggerSetName;

		/// <summary>
		/// XmlSerializer needs this parameterless constructor; it starts both names as empty
		/// strings rather than null.
		/// </summary>
		public ModuleTriggerSetRegistrationItem()
		{
			mAssemblyName = string.Empty;
			mFullTriggerSetName = string.Empty;
		}

		public ModuleTriggerSetRegistrationItem(string assemblyName, string fullTriggerSetName)
		{
			mAssemblyName = assemblyName;
			mFullTriggerSetName = fullTriggerSetName;
		}

		[XmlAttribute("assemblyname")]
		public string AssemblyName
		{
			set{mAssemblyName = value;}
			get{return mAssemblyName;}
		}

		[XmlAttribute("fulltriggersetname")]
		public string FullTriggerSetName
		{
			set{mFullTriggerSetName = value;}
			get{return mFullTriggerSetName;}
		}
	}

	/// <summary>
	/// The registration of the trigger sets of the modules
	/// </summary>
	[Serializable()]
	public class ModuleTriggerSetRegistration
	{
		ArrayList mModules;

		public ModuleTriggerSetRegistration()
		{
			mModules = new ArrayList();
		}

		public void Add(string assemblyName, string fullTriggerSetName)
		{
			Add(new ModuleTriggerSetRegistrationItem(assemblyName, fullTriggerSetName));
		}

		public void Add(ModuleTriggerSetRegistrationItem item)
		{
			mModules.Add(item);
		}

		[XmlElement("Item")]
		public ModuleTriggerSetRegistrationItem[] Items
		{
			get
			{
				// The getter returns a fresh array copy, so changing that array leaves the
				// registration unchanged; use Add to add entries.
				ModuleTriggerSetRegistrationItem[] retValue = new ModuleTriggerSetRegistrationItem[mModules.Count];
				mModules.CopyTo(retValue);
				return retValue;
			}
			set
			{
				// Setting null keeps the existing entries, while a non-null array replaces them
				// all.
				if(value == null) 
					return  ;
				mModules.Clear() ;
				foreach( ModuleTriggerSetRegistrationItem inst in value)
					Add(inst);
			}
		}

		public static ModuleTriggerSetRegistration LoadSettings(string filename) 
		{
			TextReader tr = new StreamReader(filename);
			try 
			{
				XmlSerializer serializer = new XmlSerializer(typeof(ModuleTriggerSetRegistration));
				// Deserialize throws InvalidOperationException on malformed XML, and the finally
				// block still closes the reader.
				return serializer.Deserialize(tr) as ModuleTriggerSetRegistration;
			} 
			finally 
			{
				tr.Close();
			}
		}

		public static void SaveSettings(ModuleTriggerSetRegistration settings, string filename) 
		{
			// This StreamWriter constructor creates the file or overwrites an existing one.
			TextWriter tw = new StreamWriter(filename);
			try 
			{
				XmlSerializer xs = new XmlSerializer(typeof(ModuleTriggerSetRegistration));
				xs.Serialize(tw, settings);
			}  
			finally 
			{
				tw.Close();
			}
		}
	}
}
