/*
 * Describes the registration file that lists dispatcher assemblies and the full type names to load
 * from them. Each item serializes as an Item element with assemblyname and fulldispatchername
 * attributes; the registration keeps them in an ArrayList and exposes them to XmlSerializer as an
 * array. LoadSettings and SaveSettings read and write that file.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;

namespace OblaVo.Bacchus.Messaging.Dispatch
{
	[Serializable]
	public class MessageDispatcherRegistrationItem
	{
		private string mAssemblyName;
		private string mFullDispatcherName;

		public MessageDispatcherRegistrationItem()
		{
			mFullDispatcherName = string.Empty;
			mAssemblyName = string.Empty;
		}

		public MessageDispatcherRegistrationItem(string assemblyName, string fullDispatcherName)
		{
			mAssemblyName = assemblyName;
			mFullDispatcherName = fullDispatcherName;
		}

		/// <summary>
		/// These attribute names must match the registration files read by the loaders.
		/// </summary>
		[XmlAttribute("assemblyname")]
		public string AssemblyName
		{
			get{return mAssemblyName;} set{mAssemblyName = value;}
		}

		[XmlAttribute("fulldispatchername")]
		public string FullDispatchName
		{
			get{return mFullDispatcherName;} set{mFullDispatcherName = value;}
		}
	}

	[Serializable]
	public class MessageDispatcherRegistration
	{
		private ArrayList mDispatchers;

		public MessageDispatcherRegistration()
		{
			mDispatchers = new ArrayList();
		}

		public void Add(string assemblyName, string fullDispatcherName)
		{
			Add(new MessageDispatcherRegistrationItem(assemblyName, fullDispatcherName));
		}

		public void Add(MessageDispatcherRegistrationItem item)
		{
			mDispatchers.Add(item);
		}

		[XmlElement("Item")]
		public MessageDispatcherRegistrationItem[] Items 
		{
			// Returns a new array copy, so changing the array does not change the registration;
			// use Add instead.
			get 
			{
				MessageDispatcherRegistrationItem[] result = new MessageDispatcherRegistrationItem[mDispatchers.Count];
				mDispatchers.CopyTo(result);
				return result;
			}
			set 
			{
				// A null array leaves the current items untouched; otherwise the list is cleared
				// and replaced by the given items.
				if (value == null) 
					return;
				MessageDispatcherRegistrationItem[] items = value;
				mDispatchers.Clear();
				foreach(MessageDispatcherRegistrationItem item in items)
					Add(item);
			}
		}

		public static MessageDispatcherRegistration LoadSettings(string filename)
		{
			System.IO.TextReader reader = new StreamReader(filename);
			try
			{	
				XmlSerializer x = new XmlSerializer(typeof(MessageDispatcherRegistration));
				return x.Deserialize(reader) as MessageDispatcherRegistration;
			}
			finally
			{
				reader.Close();
			}
        }

		public static void SaveSettings(MessageDispatcherRegistration settings, string filename)
		{
			// StreamWriter replaces any existing file, and the writer is closed even on failure.
			System.IO.TextWriter writer = new StreamWriter(filename);
			try
			{
				XmlSerializer x = new XmlSerializer(typeof(MessageDispatcherRegistration));
				x.Serialize(writer, settings);
			}
			finally
			{
				writer.Close();
			}
		}
	}
}
