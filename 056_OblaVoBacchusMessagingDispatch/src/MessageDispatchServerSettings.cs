/*
 * Holds the dispatch server's folders, log file, retry interval, dispatcher type name and logging
 * switches, and persists them as XML. LoadSettings builds an instance with XmlSerializer, which
 * runs the parameterless constructor first, so any element missing from the file keeps the default
 * that constructor set. SaveSettings writes the same shape back, and the Dispatcher value is the
 * full type name a dispatcher loader uses as its lookup key.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using OblaVo.Bacchus.Messaging.Resources;

namespace OblaVo.Bacchus.Messaging.Dispatch
{
	[Serializable]
	public class MessageDispatchServerSettings
	{
		#region Fields

		private string mDefaultFromAddress;
		private string mBadMessageFolder;
		private string mDefaultDispatchFolder;
		private string mDispatcher;
		private string mLogFile;
		private string mQueuedMessageFolder;
		private int mQueueRetryInterval;
		private bool mLogSendSuccess, mLogSendUnavailable, mLogSendFailure;
		private bool mLogMessageDataForSendUnavailable;
		private string mBacchusWebLocation = string.Empty;
		private string mBacchusNewWebLocation = string.Empty; 

		#endregion

		public static MessageDispatchServerSettings LoadSettings(string settingsFile)
		{
			// The path is resolved against the current directory, and the reader is closed even
			// when deserialization throws.
			TextReader textReader = new StreamReader(Path.GetFullPath(settingsFile));
			try
			{
				XmlSerializer x = new XmlSerializer(typeof(MessageDispatchServerSettings));
				return x.Deserialize(textReader) as MessageDispatchServerSettings;
			}
			finally
			{
				textReader.Close();
			}
		}

		/// <summary>
		/// These defaults apply both to a fresh instance and to any value a loaded settings file
		/// omits; DefaultFromAddress is left null.
		/// </summary>
		public MessageDispatchServerSettings()
		{
			string defaultPath = MessagingPaths.AppDataPath;
			// Folder names are appended directly to AppDataPath, so they land inside it only when
			// that path ends with a directory separator.
			mDefaultDispatchFolder = defaultPath + "dispatch";
			mQueuedMessageFolder = defaultPath + "queued";
			mBadMessageFolder = defaultPath + "bad";
			mLogFile = defaultPath + "MessageDispatchLog.txt";
			mQueueRetryInterval = 60;
			// The value must equal a registered full dispatch name for a loader to create it.
			mDispatcher = "OblaVo.Bacchus.Messaging.Dispatch.Folder.FolderMessageDispatcher";

			mLogMessageDataForSendUnavailable = false;
			mLogSendFailure = true;
			mLogSendSuccess = false;
			mLogSendUnavailable = true;
		}

		public void SaveSettings(string settingsFile)
		{
			// StreamWriter overwrites an existing file, and the writer is closed even if
			// serialization fails.
			TextWriter textWriter = new StreamWriter(Path.GetFullPath(settingsFile));
			try
			{
				XmlSerializer x = new XmlSerializer(this.GetType());
				x.Serialize(textWriter, this);
			}
			finally
			{
				textWriter.Close();
			}
		}

		public string BadMessageFolder
		{
			get{return mBadMessageFolder;}
			set{mBadMessageFolder = value;}
		}

		public string BacchusWebLoaction
		{
			get{return mBacchusWebLocation;}
			set{mBacchusWebLocation = value;}
		}

		public string BacchusNewWebLocation
		{
			get{return mBacchusNewWebLocation;}
			set{mBacchusNewWebLocation = value;}
		}

		public string DefaultDispatchFolder
		{
			get{return mDefaultDispatchFolder;}
			set{mDefaultDispatchFolder = value;}
		}

		public string Dispatcher
		{
			get{return mDispatcher;}
			set{mDispatcher = value;}
		}

		public string DefaultFromAddress
		{
			get{return mDefaultFromAddress;}
			set{mDefaultFromAddress = value;}
		}

		public string LogFile
		{
			get{return mLogFile;}
			set{mLogFile = value;}
		}

		public bool LogMessageDataForSendUnavailable
		{
			get{return mLogMessageDataForSendUnavailable;}
			set{mLogMessageDataForSendUnavailable = value;}
		}

		public bool LogSendFailure
		{
			get{return mLogSendFailure;}
			set{mLogSendFailure = value;}
		}

		public bool LogSendSuccess
		{
			get{return mLogSendSuccess;}
			set{mLogSendSuccess = value;}
		}

		public bool LogSendUnavailable
		{
			get{return mLogSendUnavailable;}
			set{mLogSendUnavailable = value;}
		}

		public string QueuedMessageFolder
		{
			get{return mQueuedMessageFolder;}
			set{mQueuedMessageFolder = value;}
		}

		public int QueueRetryInterval
		{
			get{return mQueueRetryInterval;}
			set{mQueueRetryInterval = value;}
		}
	}
}
