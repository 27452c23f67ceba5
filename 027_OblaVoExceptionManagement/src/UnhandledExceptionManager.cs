using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;

namespace OblaVo.ExceptionManagement
{
	/*
	 * Provides manager functions for handling all unhandled exceptions 
	 */
	public class UnhandledExceptionManager
	{
		#region Private Ctor
		/// <summary>
		/// Only static members, so no instance is ever created.
		/// </summary>
		private UnhandledExceptionManager() 
		{
			//Private cTor: no need to instantiate this class (all Show method calls are static)
		
		}
		#endregion
        ///<summary>
        /// Application Name
        ///</summary>
        static string mApplicationName = string.Empty;

		private static Assembly mParentAssembly = null;
		private static bool mIgnoreDebugErrors = false;

        static string mWebsiteLink = string.Empty;
        static string mWebsiteText = string.Empty;
        static string mEmailLink = string.Empty;
        static string mEmailText = string.Empty;
        ///<summary>
        /// Custom Icon to display on all Unhanded Exception dialogs
        ///</summary>
        static Icon mIcon = null;


		#region Application Event Handler Methods
		/// <summary>
		/// UI-thread exceptions reported by Windows Forms; they are passed as non-terminating, so
		/// the dialog offers Continue.
		/// </summary>
		private static void ThreadExceptionHandler(object sender, ThreadExceptionEventArgs e) 
		{
			//Raise the main Dialog passing this method the Exception object
			HandleException(e.Exception, false);
		}
		
		/// <summary>
		/// ExceptionObject need not be an Exception. In that case null is passed and the report
		/// says no exception object was provided.
		/// </summary>
		private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e) 
		{
			//Raise the main dialog passing this method the Exception object
			HandleException((e.ExceptionObject as Exception), e.IsTerminating);
		}
		#endregion
		#region Shared Methods
		/// <summary>
		/// Delegates made from the same static method compare equal, so the matching
		/// RemoveHandlers() can unsubscribe these.
		/// </summary>
		public static void AddHandlers()
		{
			AddHandlers(
				new ThreadExceptionEventHandler(ThreadExceptionHandler), 
				new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException));
		}

		public static void AddHandlers
		(ThreadExceptionEventHandler threadExceptionHandler, 
			UnhandledExceptionEventHandler domainExceptionHandler)
		{
			//It will Not Add this exception handler if the IgnoreDebugErrors variable is set to true AND the Debugger is Attached
			if(mIgnoreDebugErrors && System.Diagnostics.Debugger.IsAttached) return;
			//Find parent assembly
			ParentAssembly();
			//Null out previous Exception Handlers so thier not called twice
			RemoveHandlers	(threadExceptionHandler,	domainExceptionHandler);
			if(threadExceptionHandler != null)
				Application.ThreadException += threadExceptionHandler;
			if(domainExceptionHandler != null)
				AppDomain.CurrentDomain.UnhandledException += domainExceptionHandler;
		}

		public static void RemoveHandlers()
		{
			RemoveHandlers(
				new ThreadExceptionEventHandler(ThreadExceptionHandler), 
				new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException));
		}

		public static void RemoveHandlers(ThreadExceptionEventHandler threadExceptionHandler,	UnhandledExceptionEventHandler domainExceptionHandler)
		{
			//Remove our exception handlers from the main application
			if(threadExceptionHandler != null) Application.ThreadException -= threadExceptionHandler;
			if(domainExceptionHandler != null) AppDomain.CurrentDomain.UnhandledException -= domainExceptionHandler;
		}
        /// <summary>
        /// Shows the Exception Dialog.  
        /// </summary>
        public static void HandleException(System.Exception ex, bool isTerminating)
        {
            //display the dialog
            using (ExceptionDialog td = new ExceptionDialog())
            {
                //show the dialog, passing the exception object to add the required controls
                td.Populate(ex, ApplicationName, WebSiteLink, WebSiteText, EmailLink, EmailText, isTerminating);

                // set custom icon?
                if (mIcon != null)
                    td.Icon = mIcon;

                // Blocks until the dialog closes; the using block then disposes the form.
                td.ShowDialog();
            }
        }
        /// <summary>
        /// Same as above but modal to the given owner window.
        /// </summary>
        public static void HandleException(Exception exception, IWin32Window owner, bool isTerminating)
        {
            // Show the dialog
            using (ExceptionDialog td = new ExceptionDialog())
            {
                td.Populate(exception, ApplicationName, WebSiteLink, WebSiteText, EmailLink, EmailText, isTerminating);

                // set custom icon?
                if (mIcon != null) 
                    td.Icon = mIcon;

                //Show modal
                td.ShowDialog(owner);
            }
        }
        public static void HandleException(Exception ex)
        {
            HandleException(ex, false);
        }
        public static void HandleException(Exception exception, IWin32Window owner)
        {
            HandleException(exception, owner, false);
        }

		#endregion
        /// <summary>
        /// Returns the entry assembly, or the calling assembly if there is none
        /// </summary>
        public static Assembly ParentAssembly()
        {
            //Find the assembly once and remember it
            if (mParentAssembly == null)
            {
                // GetEntryAssembly is null when the process was not started from a managed
                // executable. The result is cached after the first call.
                if (Assembly.GetEntryAssembly() == null)
                    mParentAssembly = Assembly.GetCallingAssembly();
                else
                    mParentAssembly = Assembly.GetEntryAssembly();
            }
            return mParentAssembly;
        }
        /// <summary>
        /// Property: Gets or Sets the application's Name
        /// </summary>
        public static string ApplicationName
        {
            // Read each time a dialog is built, so changes apply to the next error shown.
            get { return mApplicationName; }
            set { mApplicationName = value; }
        }
        /// <summary>
        /// Property: gets or sets variable: "Ignore Errors when Debugging"
        /// Does not add the handlers when the debugger is attached
        /// </summary>
        public static bool IgnoreDebugErrors
        {
            get { return mIgnoreDebugErrors; }
            set { mIgnoreDebugErrors = value; }
        }
        /// <summary>
        /// Gets and Sets the email link that appears in the UnhandledException dialog box
        /// </summary>
        public static string EmailLink
        {
            get { return mEmailLink; }
            set { mEmailLink = value; }
        }
        /// <summary>
        /// Gets or Sets the email text which appears as the link in the UnhandledException dialog box
        /// </summary>
        public static string EmailText
        {
            get { return mEmailText; }
            set { mEmailText = value; }
        }
        /// <summary>
        /// Gets or Sets the website link that appears as a link in the Unhandled Exception dialog box
        /// </summary>
        public static string WebSiteLink
        {
            get { return mWebsiteLink; }
            set { mWebsiteLink = value; }
        }
        /// <summary>
        ///  Gets or Sets the website text which appears as the link in the Unhandled Exception dialog box
        /// </summary>
        public static string WebSiteText
        {
            get { return mWebsiteText; }
            set { mWebsiteText = value; }
        }
        /// <summary>
        /// Gets or sets the icon that appears at the top-left of the Unhandled Exception dialog box
        /// </summary>
        public static Icon ApplicationIcon
        {
            get { return mIcon; }
            set { mIcon = value; }
        }
	}
}
