namespace OblaVo.Bacchus.BusinessObjects.Core
{
    #region Using directives
    
    using System;
    using System.IO;
    using ICSharpCode.SharpZipLib.Core;
    using ICSharpCode.SharpZipLib.Zip;
    using ProcessFileEvents = ICSharpCode.SharpZipLib.Zip.FastZipEvents;
    
    #endregion
     
	/// <summary>
	/// Feeds files and folders into an attachment's item list, using a ZipNameTransform to turn
	/// full source paths into stored names relative to the chosen root, and reporting barred
	/// extensions and duplicates through events rather than exceptions.
	/// </summary>
	public class AttachmentItemsProcessor
	{
		// Fields
		ZipNameTransform    mNameTransform;
		ProcessFileEvents   mEvents;
		string              mSourceDirectory;
		bool                mCreateEmptyDirectories;
		bool                mRestoreDateTime;
		Attachment          mAttachment;
		private readonly string _invalidExtensions;

        public delegate void DuplicateFileEventHandler(object sender, DuplicateFileEventArgs e);
        public event DuplicateFileEventHandler DuplicateFileDetected;
        public delegate void InvalidFileExtensionEventHandler(object sender, InvalidFileExtensionEventArgs e);
        public event InvalidFileExtensionEventHandler InvalidFileExtensionDetected;

        /// <summary>
        /// Create an instance with no progress handler.
        /// </summary>
        public AttachmentItemsProcessor()
        {
            mEvents = null;
        }
        
        /// <summary>
        /// Create an instance with the specified events.
        /// </summary>
        /// <param name="mEvents">The <see cref="ProcessFileEvents">file events</see> to fire during operations.</param>
        public AttachmentItemsProcessor(ProcessFileEvents mEvents)
        {
        	this.mEvents = mEvents;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so no progress events are fired for instances
        /// built this way.
        /// </summary>
        public AttachmentItemsProcessor(string invalidExtensions)
            : this()
        {
            _invalidExtensions = invalidExtensions;
        }
        
        /// <summary>
        /// Sets the name transform, source root and target attachment before scanning, because
        /// ProcessFile and ProcessDirectory read those fields for every entry the scanner reports.
        /// </summary>
        public void AddFolder(Attachment attachment, string sourceDirectory, bool recurse, string fileFilter, string directoryFilter)
        {
            if (attachment == null)
            {
                throw new ArgumentNullException("attachment");
            }

            // Set up the NameTransform object we will use to translate files to names
            // appropriate for the AttachmentItems object.
            NameTransform   = new ZipNameTransform(sourceDirectory);
            mSourceDirectory    = sourceDirectory;
            mAttachment = attachment;
            
            FileSystemScanner fileSystemScanner = new FileSystemScanner(fileFilter, directoryFilter);
            fileSystemScanner.ProcessFile += new ProcessFileHandler(this.ProcessFile);
            // Directories are only reported when this flag is set before the call;
            // ProcessDirectory checks it again too.
            if (CreateEmptyDirectories)
                fileSystemScanner.ProcessDirectory += new EventHandler<DirectoryEventArgs>(this.ProcessDirectory);

            // Scan
            fileSystemScanner.Scan(sourceDirectory, recurse);
        }

        /// <summary>
        /// An empty array returns before any state changes. Stored names are made relative to the
        /// folder of the first file, so files from other folders keep whatever path the transform
        /// produces for them.
        /// </summary>
        public void AddFiles(Attachment attachment, string[] files)
        {
            if (files.Length == 0)
                return;

            mAttachment = attachment;
            NameTransform = new ZipNameTransform(Path.GetDirectoryName(files[0]));

            foreach (string fileName in files)
            {                
                ProcessFile(this, new ScanEventArgs(fileName));
            }
        }

        public void AddFolder(Attachment attachment, string sourceDirectory, bool recurse, string fileFilter)
        {
            AddFolder(attachment, sourceDirectory, recurse, fileFilter, null);
        }

        void ProcessDirectory(object sender, DirectoryEventArgs e)
        {
            if (!e.HasMatchingFiles && mCreateEmptyDirectories)
            {
                if (mEvents != null) mEvents.OnProcessDirectory(e.Name, e.HasMatchingFiles);
                
                // The root folder itself is never stored as an item, only empty subfolders below
                // it.
                if (e.Name != mSourceDirectory) 
                {
                    string storedDirectoryName = mNameTransform.TransformDirectory(e.Name);
                    AddAttachmentItem(e.Name, storedDirectoryName);                    
                } 
            }
        }

        /// <summary>
        /// Extension is checked before duplicates, so a barred file raises only the
        /// invalid-extension event. Neither case adds an item.
        /// </summary>
        void AddAttachmentItem(string sourceName, string transformedName)
        {
            FileInfo file = new FileInfo(sourceName);
            string fileName = Path.GetFileName(transformedName);
            string filePath = Path.GetDirectoryName(transformedName);

            // This is a substring test on the whole list, so an extension that appears inside a
            // longer listed one is also rejected; a file with no extension yields an empty string,
            // which Contains always matches.
            if (!string.IsNullOrEmpty(_invalidExtensions) && _invalidExtensions.Contains(Path.GetExtension(sourceName)))
            {
                // extension not supported
                OnInvalidFileExtensionDetected(fileName, sourceName);
                return;
            }

            if (!mAttachment.CheckForDuplicateFile(sourceName, fileName, filePath))
            {
                mAttachment.AttachmentItems.AddNewAttachmentItem(sourceName,
                            Path.GetFileName(transformedName), Path.GetDirectoryName(transformedName), 
                                file.Length, file.LastWriteTime);
            }
            else
            {
                // raise an event to display a message to the user
                OnDuplicateFileDetected(fileName, sourceName);
            }
        }
        
        void ProcessFile(object sender, ScanEventArgs e)
        {
            if (mEvents != null) mEvents.OnProcessFile(e.Name);
            
            string storedFileName = mNameTransform.TransformFile(e.Name);
	            
			AddAttachmentItem(e.Name, storedFileName);
		}
        
        bool NameIsValid(string name)
        {
            bool result = (name != null) && 
                (name.Length > 0) &&
                (name.IndexOfAny(Path.GetInvalidPathChars()) < 0);
			return result;
        }

        private void OnDuplicateFileDetected(string fileName, string filePath)
        {
            if (DuplicateFileDetected != null)
            {
                DuplicateFileEventArgs args = new DuplicateFileEventArgs(fileName, filePath);
                DuplicateFileDetected(this, args);
            }
        }

        private void OnInvalidFileExtensionDetected(string fileName, string filePath)
        {
            InvalidFileExtensionDetected?.Invoke(this, new InvalidFileExtensionEventArgs(fileName, filePath));
        }

        // Properties
        public ZipNameTransform NameTransform
        {
            get { return mNameTransform; }
            // Null is replaced by a transform with no root, so the getter never returns null once
            // set.
            set 
			{
					if (value == null) 
					{
						mNameTransform = new ZipNameTransform();
					} 
					else 
					{
						mNameTransform = value;
					}
			}
        }

        /// <summary>
        /// Get/set a value indicating whether DateTime values should be "restored" when
        /// extracting files.  Default value is false.
        /// </summary>
        public bool RestoreDateTimeOnExtract
        {
            get { return mRestoreDateTime; }
            set { mRestoreDateTime = value; }
        }

		/// <summary>
		/// Get/set a value indicating wether empty directories should be created.
		/// </summary>
        public bool CreateEmptyDirectories
        {
            get { return mCreateEmptyDirectories; }
            set { mCreateEmptyDirectories = value; }
        }
	}
}
