/*
 * Loads, edits, validates and saves a report form definition made of UI elements, their
 * per-element properties and their validators. A fetch reads the form, then an extra result set of
 * validators, and AfterFetch deserializes the stored property XML into FormPropertyList.
 * PopulateUIElementListFromDelimitedString copies the named elements from a supplied list and
 * attaches those validators, and MatchPropertiesToElements gives each element its properties.
 * SavePropertiesFromElements folds element properties back into the form list, Save rebuilds the
 * comma-separated element list, and DoBeforeUpdate reserializes the properties to XML. Updates
 * queue ReportType channel events for archive, activation and deletion changes, and PublishEvents
 * sends them.
 */
using OblaVo.Bacchus.BusinessObjects.Core;
using System;
using System.Collections.ObjectModel;
using System.Text;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Common;
using RecordsCount = OblaVo.Bacchus.BusinessObjects.Core.RecordsCount;
using UpdateEventArgs = OblaVo.Bacchus.BusinessObjects.Core.UpdateEventArgs;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Core.Components;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using Session=OblaVo.Bacchus.Core.Components.Session;

using System.Runtime.CompilerServices;
[assembly: InternalsVisibleTo("Occurrences.UnitTest")]

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    public class ReportForm : ReportFormBase<ReportForm>
    {
        #region Declarations
        
        const string CFieldNameORMPath = "ReportForm.FormName";
        const string CIDORMPath = "ReportForm.ID";
        /// <summary>
        /// Because the field is NonSerialized, it is false again in any deserialized copy.
        /// </summary>
        [NonSerialized]
        private bool mElementListInitialised;
        private ValidatorList mValidatorList;
        #endregion

        #region Protected Methods

        /// <summary>
        /// Moves past the form's own result set and reads validators before the base reads its
        /// child collections, so the validator result set must come directly after the form's.
        /// PopulateUIElementListFromDelimitedString later attaches these validators to elements.
        /// </summary>
        protected override void FetchChildCollectionsFromReader(Csla.Data.SafeDataReader reader)
        {
            reader.NextResult();
            LoadValidatorList(reader);
            base.FetchChildCollectionsFromReader(reader);
        }

        private void LoadValidatorList(Csla.Data.SafeDataReader reader)
        {
            if (mValidatorList == null)
				mValidatorList = ValidatorList.NewValidatorList();
			while (reader.Read()) 
				mValidatorList.Add(Validator.GetValidator(reader));
        }

        /// <summary>
        /// Excluded from serialization; the ElementCollection getter recreates an empty collection
        /// when this field is null.
        /// </summary>
        [NonSerialized, IgnoreCopyFrom()]
        private UIElementCollection mUIElementCollection = UIElementCollection.NewUIElementList();
        private FormFieldPropertyList mFormPropertyList = new FormFieldPropertyList();

        #endregion

        #region Constructor

        private ReportForm() 
        {
            SetID(NewID); // get a unique nagative ID that can later be used to replace the real id
            mWidth = 800;
            mHeight = 600;

            RegisterAndSubscribe();
        }
        #endregion

        #region Public Properties

        public FormFieldPropertyList FormPropertyList
        {
            get { return mFormPropertyList; }
        }

        public UIElementCollection ElementCollection
        {
            get
            {
                CanReadProperty("ElementCollection");
                if (mUIElementCollection == null)
                    mUIElementCollection = UIElementCollection.NewUIElementList();
                
                return mUIElementCollection;
            }
        }

        /// <summary>
        /// The form counts as dirty when its own fields, any element in the collection, or any form
        /// property changed. A null element collection adds nothing.
        /// </summary>
        public override bool IsDirty
        {
            get { return base.IsDirty || (mUIElementCollection != null && mUIElementCollection.IsDirty) || mFormPropertyList.IsDirty; }
        }

        #endregion

        #region Protected Methods
        
        protected override void AfterFetch()
        {
            PopulatePropertiesList();
            base.AfterFetch();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Replaces each element's property list with the form's properties for that element name,
        /// then calls SetOld on the element.
        /// </summary>
        public void MatchPropertiesToElements()
        { 
            foreach (UIElement element in ElementCollection)
            { 
                element.FormFieldPropertyList = FormPropertyList.GetPropertiesForElement(element.ElementName);
                element.SetOld();
            }
        }

        /// <summary>
        /// Does nothing unless the form is dirty. For each element property, a form property with
        /// the same element and property name takes the element's value. A pair not yet in the form
        /// list is added as the element's own property object.
        /// </summary>
        public void SavePropertiesFromElements()
        {
            if (IsDirty)
            {
                foreach (UIElement element in ElementCollection)
                {
                    foreach (FormFieldProperty elementProp in element.FormFieldPropertyList)
                    {
                        FormFieldProperty formFieldProp = mFormPropertyList.PropertyByFieldAndPropertyName(element.ElementName, elementProp.PropertyName);

                        if (formFieldProp != null)
                        {
                            if (formFieldProp.Value != elementProp.Value)
                                formFieldProp.Value = elementProp.Value;
                        }
                        else
                            mFormPropertyList.Add(elementProp);
                    }
                }
            }
        }
        public void PopulatePropertiesList()
        {
            // An empty XML string leaves the current property list as it is.
            if (mFormPropertiesXml == string.Empty)
                return;

            using (MemoryStream ms = new MemoryStream(StringToUTF8ByteArray(mFormPropertiesXml)))
            {
                var serializer = new XmlSerializer(typeof(FormFieldPropertyList));
                mFormPropertyList = serializer.Deserialize(ms) as FormFieldPropertyList;
            }

            // Clears IsDirty on every deserialized property so that a freshly loaded form is not
            // reported dirty.
            foreach (FormFieldProperty prop in mFormPropertyList)
            {
                prop.IsDirty = false;
            }
        }

        static byte[] StringToUTF8ByteArray(string xmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetBytes(xmlString);
        }

        /// <summary>
        /// Reserializes the property list into FormPropertiesXml on every update, as the
        /// counterpart of PopulatePropertiesList. For a deleted form, each assigned type gets
        /// ParentID -1 and a DisassociateFromForm event on the ReportType channel.
        /// </summary>
        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            FormPropertiesXml = GetFormPropertiesXml();

            if (IsDeleted)
            {
                foreach (ReportFormAssignedType assignedType in mAssignedTypes)
                {
                    assignedType.ParentID = -1;
                    args.AddEvent("ReportType", "DisassociateFromForm", assignedType);
                }
            }

            base.DoBeforeUpdate(args);
        }

        protected override object GetIdValue()
        {
            return ID;
        }

        /// <summary>
        /// For elements "Date" and "Location" the loop builds "Date,Location," and the trim gives
        /// "Date,Location". No elements gives an empty string.
        /// </summary>
        public string GetFormElementListString()
        {
            string elements = string.Empty;

            foreach (UIElement element in ElementCollection)
            { 
                elements = elements + element.ElementName + ",";
            }

            return elements.TrimEnd(',');
        }

        private string GetFormPropertiesXml()
        {
            StringBuilder sb = new StringBuilder();
            var serializer = new XmlSerializer(typeof(FormFieldPropertyList));
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                serializer.Serialize(writer, mFormPropertyList);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Clearing through ElementCollection ensures mUIElementCollection exists before the direct
        /// Adds below.
        /// </summary>
        public void PopulateUIElementListFromDelimitedString(UIElementList elementList)
        {
            ElementCollection.Clear();
            // "Date,Location," becomes ["Date","Location"]. An empty list string splits into one
            // empty name, which the check below skips; names not found in elementList are skipped
            // too.
            string[] formElements = mFormElementList.TrimEnd(',').Split(','); 
            foreach (string eName in formElements)
            {
                Console.WriteLine("finding element : " + eName);
                if (eName != string.Empty)
                {
                    UIElement uiElem = elementList.GetUIElementByName(eName);
                    if (uiElem != null)
                    {
                        // A new element is filled from the match with CopyFrom and added in place
                        // of the match itself. It then receives the validators this form loaded in
                        // FetchChildCollectionsFromReader.
                        UIElement copyElem = UIElement.NewUIElement();
                        copyElem.CopyFrom(uiElem, false);
                        copyElem.MarkChild();
                        mUIElementCollection.Add(copyElem);
                        //add validators;
                        copyElem.LoadValidators(mValidatorList);
                        copyElem.SetOld();
                    }
                }
            } 
            // Lets Save rewrite mFormElementList from the collection just built.
            mElementListInitialised = true;
        }
        
        /// <summary>
        /// The constructor's 800 by 600 defaults meet the 400 width and 300 height minimums.
        /// </summary>
        protected override void AddClientSideRules()
        {
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "FormName");
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMinLength, new Csla.Validation.CommonRules.MinLengthRuleArgs("FormName", 1));
            ValidationRules.AddRule(Csla.Validation.CommonRules.IntegerMinValue, new Csla.Validation.CommonRules.MinValueRuleArgs<int>("Width", 400));
            ValidationRules.AddRule(Csla.Validation.CommonRules.IntegerMinValue, new Csla.Validation.CommonRules.MinValueRuleArgs<int>("Height", 300));
            base.AddClientSideRules();
        }

        protected override void AddServerSideRules()
        {
            ValidationRules.AddServerRule(FormNameNotUniqueRule, new Csla.Validation.RuleArgs("FormName", "Form Name"));
            base.AddServerSideRules();
        }

        /// <summary>
        /// Counts stored report forms with the same name but a different ID. Excluding the form's
        /// own ID lets an unchanged form be saved again, while any other match fails the rule with
        /// the not-unique message.
        /// </summary>
        public static bool FormNameNotUniqueRule(object target, Csla.Validation.RuleArgs e)
        {
            var form = (ReportForm) target;
            Conjunction cond = new Conjunction(
                new SimpleCondition(CFieldNameORMPath, Operator.Equals, form.FormName),
                new SimpleCondition(CIDORMPath, Operator.DoesNotEqual, form.ID));

            RecordsCount rec = RecordsCount.GetRecordsCount(cond, "ReportForm");
            if (rec.Count > 0)
            {
                e.Description = Strings.SFormNameNotUnique;
                return false;
            }
            return true;
        }

        /// <summary>
        /// The element list string is rebuilt only when this instance populated its collection or
        /// the form is new. Otherwise the stored string is saved unchanged rather than replaced
        /// from an unpopulated collection.
        /// </summary>
        public override ReportForm Save()
        {
            if (mElementListInitialised || IsNew)
                mFormElementList = GetFormElementListString();
            return base.Save();
        }

        #endregion

        #region Static Methods

        public static ReportForm NewReportForm()
        {
            return new ReportForm();
        }

        public static ReportForm GetReportForm(int id)
        {
            return (ReportForm)Session.Instance().GetObject(new DefaultCriteria(id, typeof(ReportForm)));
        }

        public static ReportForm GetReportFormFromReportType(int id)
        {
            return (ReportForm)Session.Instance().GetObject(new ReportTypeCriteria(id));
        }

        internal static ReportForm GetReportForm(Csla.Data.SafeDataReader reader)
        {
            ReportForm obj = new ReportForm();
            obj.Fetch(reader, false);
            return obj;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// ReportTypeCriteria selects the form by report type, and any other criteria go to the
        /// base fetch. AfterFetch runs in both cases to load the property list.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            if (criteria is ReportTypeCriteria)
            {
                Fetch((ReportTypeCriteria)criteria);
            }
            else
                base.DataPortal_Fetch(criteria);
            
            AfterFetch();
        }

        /// <summary>
        /// criteria.ID here is a report type ID. If no form is linked to it, the object is marked
        /// new instead of loaded.
        /// </summary>
        private void Fetch(ReportTypeCriteria criteria)
        {
            using (Csla.Data.SafeDataReader reader = 
                new Csla.Data.SafeDataReader(
                DatabaseHelper.ExecuteReader("SelectReportFormByReportTypeID",
                ConnectionFactory.GetParameter("ReportTypeID", criteria.ID, -1, "Sql"), ConnectionID)))
            {
                if (reader.Read())
                {
                    Fetch(reader, true);
                }
                else
                    MarkNew();
            }
        }

        protected override void ApplySecurity()
        {
            mCanView = true;
        }

        /// <summary>
        /// Compares this form with the server copy in args. A changed Archived flag queues one
        /// ArchiveFormChanged event. A changed IsActive queues one event per assigned type:
        /// AssociatedToForm when now active, DisassociateFromForm otherwise.
        /// </summary>
        protected override void DoModifyUpdate(UpdateEventArgs args)
        {
            base.DoModifyUpdate(args);

            var reportForm = (ReportForm) args.ServerObject;

            if (reportForm.Archived != Archived)
            {
                args.AddEvent("ReportType", "ArchiveFormChanged");
            }

            if (reportForm.IsActive != IsActive)
            {
                foreach (ReportFormAssignedType assignedType in mAssignedTypes)
                {
                    args.AddEvent("ReportType", IsActive ? "AssociatedToForm" : "DisassociateFromForm", assignedType);
                }
            }
        }
        
        /// <summary>
        /// An event with no value publishes this form. An assigned type that is not new publishes
        /// the instance with the same ID from this form's mAssignedTypes rather than the queued
        /// object. Any other value is published as is.
        /// </summary>
        protected override void PublishEvents(Collection<ChannelEventInfo> events)
        {
            foreach (ChannelEventInfo info in events)
            {
                if (info.EventValue == null)
                    SafePublish(info.ChannelName, info.EventName, this);
                else if (info.EventValue is ReportFormAssignedType && !((ReportFormAssignedType) info.EventValue).IsNew)
                    SafePublish(info.ChannelName, info.EventName, mAssignedTypes.ItemByID(((ReportFormAssignedType)info.EventValue).ID));
                else
                    SafePublish(info.ChannelName, info.EventName, info.EventValue);
            }
        }

        #endregion

        #region ReportTypeCriteria

        /// <summary>
        /// Routes DataPortal_Fetch to the fetch by report type ID.
        /// </summary>
        [Serializable]
        private class ReportTypeCriteria : DefaultCriteria
        {
            public ReportTypeCriteria (int id)
                : base(id, typeof(ReportForm))
            {
            }
        }

        #endregion

        #region HasOccurrencesCommand

        /// <summary>
        /// Runs the SelectCountOccurrencesByFormID count for the given ID on the current user's
        /// connection and reports true when the count is above zero.
        /// </summary>
        [Serializable]
        private class HasOccurrencesCommand : Csla.CommandBase
    {

            #region Declarations
            
            private int mID;
        private bool mHasOccurrences;

        #endregion

        #region Public Properties

        public bool HasOccurrences
        {
            get { return mHasOccurrences; }
        }

        #endregion
        
        #region Constructor

        public HasOccurrencesCommand(int id)
        {
            mID = id;
        }

        #endregion

        #region Protected Methods

        protected override void DataPortal_Execute()
        {
            int recordsCount = (int)DatabaseHelper.ExecuteScalar("SelectCountOccurrencesByFormID",
                    ConnectionFactory.GetParameter("ID", mID, -1, "Sql"),
                    IdentityUtils.GetCurrentUserConnectionID()); 

            mHasOccurrences = recordsCount > 0;
        }

        #endregion

    }

        #endregion

        protected override void ReFetch()
        {
            Fetch(ID);
        }

        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.ReportForm; }
        }

        protected override ModuleKey Module
        {
            get { return ModuleKey.DataCapture; }
        }

        public static bool HasOccurrences(int id)
        {
            var command = Session.Instance().ExecuteCommand(new HasOccurrencesCommand(id)) as HasOccurrencesCommand;

            return command.HasOccurrences;
        }
    }
}
