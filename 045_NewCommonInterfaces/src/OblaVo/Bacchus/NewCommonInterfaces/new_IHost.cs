/*
 * Declares the contracts shared by a host application and its plugins. The host exposes its root
 * control, a shared wizard list cache, factory delegates for windows and wizards, a window
 * manager, and registration of tiles and windows. Plugins receive that host through Initialise and
 * PostInitialise. Window lookups return an ICommonDataForm, which pairs a business object with a
 * flag saying whether the window already exists. NewItemEventArg wraps DevExpress's
 * ProcessNewValueEventArgs for a value typed into a lookup, together with the id of the created
 * item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using System.Windows.Forms;
using System.Drawing;
using CSLA;

using System.Collections.Specialized;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using OblaVo.Filters.Conditions;

/// <summary>
/// Builds a wizard form from a dictionary of named parameters; IHost.GetWizardDelegate exposes one
/// of these.
/// </summary>
public delegate OblaVo.Bacchus.NewCommonInterfaces.IDynamicWizardForm GetWizardDelegate(ListDictionary wizardParams);

/// <summary>
/// Event data is a plain string array rather than an EventArgs subclass; IHost.ListUpdated uses
/// this signature.
/// </summary>
public delegate void ListUpdatedEventHandler(object sender, string[] e);

namespace OblaVo.Bacchus.NewCommonInterfaces
{
    public class NewItemEventArg
    {
        public NewItemEventArg(string displayValue)
        {
            this.processNewValueEventArgs = new ProcessNewValueEventArgs(displayValue);
        }

        public NewItemEventArg(object obj)
        {
            this.processNewValueEventArgs = new ProcessNewValueEventArgs(obj);
        }

        /// <summary>
        /// Leaves processNewValueEventArgs null, so consumers must check it before use.
        /// </summary>
        public NewItemEventArg()
        {
        }

        public ProcessNewValueEventArgs processNewValueEventArgs { get; set; }
        /// <summary>
        /// Stays 0 until a caller assigns it.
        /// </summary>
        public int newItemID { get; set; }


    }

    public interface IDynamicWizardForm
    {
        bool ViewFinishedObject { get; }

        BusinessBase SavedObject { get; }
    }

    public interface ILaunchPad
    {
        void RefreshTiles();

        void RefreshTile(int module);
    }


    public interface IHost
    {
        Control Control { get; }
        ISharedDataListCache SharedDataCache { get; }

        event ListUpdatedEventHandler ListUpdated;
        event EventHandler<CustomObjectMergeEventArgs> CustomMerge;

        void RegisterTiles(ITileMap tiles);

        /// <summary>
        /// Only the new-window delegate has a setter, so it can be swapped after construction while
        /// the legacy one stays fixed.
        /// </summary>
        GetWindowDelegate GetLegacyWindowDelegate { get; }
        GetWindowDelegate GetNewWindowDelegate { get; set; }

        GetWizardDelegate GetWizardDelegate { get; }

        void ShowAbout(IWin32Window parentWindow);

        IWindowManager NewWindowManager { get; set; }

        void RegisterWindows(IWindowMap windows);
    }

    /// <summary>
    /// Implements ICommonDataForm with auto-properties only, so it can return an object and exists
    /// flag without any real form.
    /// </summary>
    public class WindowExistsResult : ICommonDataForm
    {
        public BusinessBase Object { get; set; }

        public bool WindowExists { get; set; }
    }

    public interface IWindowManager
    {
        ICommonDataForm GetWindow(string windowName, object businessObject);

        ICommonDataForm GetWindow(string windowName, IList list, Condition condition);

        /// <summary>
        /// Like the list-and-Condition overload, with an untyped additionalContext, comparable to
        /// GetWindowDelegate's additionalData.
        /// </summary>
        ICommonDataForm GetWindow(string windowName, IList businessObject, Condition condition, object additionalContext);

        string WindowNameForDataType(string dataTypeName);

        bool CloseAllWindows(bool forceClose);
    }

    public interface IModuleListCache
    {
        IBindingList ActionsNodeList { get; }

        /// <summary>
        /// Returns the filter Condition for a metric click-through id and passes back a second
        /// value through metricRegister.
        /// </summary>
        Condition GetMetricCondition(int metricClickThruID, out int metricRegister);

        void SystemRefreshMetrics();
    }

    public interface IPlugin
    {
        short AccessSecurityID { get; }

        void BeginInit();

        void EndInit();

        /// <summary>
        /// Both Initialise and PostInitialise receive the IHost, so a plugin can keep it for later
        /// calls.
        /// </summary>
        void Initialise(IHost host);

        void PostInitialise(IHost host);

        string GetDisplayName();

        int GetModuleKey();

        void FinalizePlugin();
    }

    public interface ISharedDataListCache
    {
        IBindingList Wizards { get; }
    }

    public interface ICommonDataForm
    {
        BusinessBase Object { get; set; }

        bool WindowExists { get; set; }
    }

    /// <summary>
    /// Gives CustomMerge handlers the fetched object and an array of extra objects to merge into
    /// it; both properties start null.
    /// </summary>
    public class CustomObjectMergeEventArgs : EventArgs
    {
        public object FetchedObject { get; set; }

        public object[] CustomObjectsToMerge { get; set; }
    }

    public interface IExpandSectionSimple
    {
        DockStyle Dock { get; set; }

        bool UseWindowsColours { get; set; }

        bool Expanded { get; set; }

        Image NormalModuleImage { get; set; }

        Image Watermark { get; set; }

        string Text { get; set; }

        int HeaderHeight { get; set; }

        int Width { get; set; }

        /// <summary>
        /// Read-only property, so children are added through the collection rather than by
        /// replacing it.
        /// </summary>
        Control.ControlCollection Controls { get; }

        int Height { get; set; }

        int Counter { get; set; }

        string CounterNote { get; set; }

        bool CanExpand { get; set; }
    }
}
