/*
 * Reads a registration XML file from a source directory, loads each listed assembly and keeps
 * those whose named type passes ValidateLoadType, keyed by full type name. Subclasses choose the
 * file name and the type check; LoadDispatchers must run before DoCreateDispatcher,
 * DispatcherExists or DispatcherName can find anything.
 */
using System;
using System.Collections;
using System.Reflection;
using System.IO;

using OblaVo.Bacchus.Messaging.Resources;

namespace OblaVo.Bacchus.Messaging.Dispatch
{
	public abstract class MessageDispatcherLoaderBase
	{
		private Hashtable mDispatchers;
		private string mSourceDir;

		public MessageDispatcherLoaderBase(string sourceDirectory)
		{
			mDispatchers = new Hashtable();
			mSourceDir  = sourceDirectory;
		}

		protected virtual object DoCreateDispatcher(string dispatcherName)
		{
			// A missing key gives null from the Hashtable, which becomes an ArgumentException
			// naming the dispatcher.
			Assembly a = mDispatchers[dispatcherName] as Assembly;	
			if (a == null)
				throw(new ArgumentException(String.Format(MessagingStrings.GetResourceString("SDispatcherNotFound"), dispatcherName)));

			return a.CreateInstance(dispatcherName);
		}
		
		protected virtual bool ValidateLoadType(Type T)
		{
			return true;
		}

		protected virtual string DispatcherFile {get {return "dispatchers.xml";}}

		public bool DispatcherExists(string name)
		{
			return (mDispatchers[name] != null);
		}

		public string DispatcherName(int index)
		{
			// Hashtable order is unspecified, so an index maps to a name only by enumeration
			// order; an index past the end returns an empty string.
			foreach (DictionaryEntry entry in mDispatchers)
			{
				if (index == 0)
					return entry.Key.ToString();
				index--;
			}
			return string.Empty;
		}

		public void LoadDispatchers()
		{
			string xmlFile = mSourceDir + System.IO.Path.DirectorySeparatorChar + DispatcherFile;

			MessageDispatcherRegistration registrations = MessageDispatcherRegistration.LoadSettings(xmlFile);

			foreach (MessageDispatcherRegistrationItem item in registrations.Items)
			{
				try
				{
					// Treat the assemblyName as a relative path, and modify accordingly
					string path = item.AssemblyName;
					// A bare file name has an empty directory part and is taken from the source
					// directory; any name with a directory is used as written.
					if (Path.GetDirectoryName(path) == string.Empty)
						path = mSourceDir + System.IO.Path.DirectorySeparatorChar + item.AssemblyName;

					Assembly a = Assembly.LoadFrom(path);
					Type t = a.GetType(item.FullDispatchName);
					// A later item with the same full name replaces the earlier assembly.
					if (ValidateLoadType(t))
						mDispatchers[item.FullDispatchName] = a;
				}
				catch(Exception exp)
				{
					// A failing item is only reported to the console, so loading continues with
					// the remaining items.
					Console.WriteLine(exp.Message);
				}
			}
		}

		public int DispatcherCount { get{return mDispatchers.Count;}}
	}
}
