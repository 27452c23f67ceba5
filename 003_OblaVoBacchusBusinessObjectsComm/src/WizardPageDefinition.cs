/*
 * Defines one wizard page as a CSLA child object: a title, a description, a page number and its
 * own collection of field definitions. The setters call MarkDirtyNotify only on a real change, and
 * a simple rule requires a non-blank title. A page can be copied, with its fields copied one by
 * one, and serialized as a version key, title, description and fields. MoveBy hands reordering to
 * the parent WizardPageDefinitionCollection, which exchanges page numbers and re-sorts the list.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary; 

using Csla;
using Csla.Validation;
using Csla.Core;
using CSLA;

using OblaVo.Bacchus.BusinessObjects.Attributes;

using Observer;


namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable()]
    public class WizardPageDefinition : BacchusBusinessBase, ISerializable
    {
        [AutoObserve]
        [AutoDispose]
        private WizardFieldDefinitionCollection mFieldDefinitions;

        /// <summary>
        /// 1-based position, which the owning collection sets when pages are added, removed or
        /// moved.
        /// </summary>
        private int mPageNumber;

        [Visibility(VisibilityTargets.InputView)]
        public WizardFieldDefinitionCollection Fields
        {
            get { return mFieldDefinitions; }
        }

        private String mTitle = String.Empty;
        [Visibility(VisibilityTargets.InputView)]
        public String Title
        {
            get { return mTitle; }

            set
            {
                // Only a changed value marks the page dirty.
                if(mTitle != value)
                {
                    mTitle = value;
                    MarkDirtyNotify("Title", mTitle);
                }
            }
        }

        private String mTitleDescription = String.Empty;

        [Visibility(VisibilityTargets.InputView)]
        public String TitleDescription
        {
            get { return mTitleDescription; }
            set
            {
                if (mTitleDescription != value)
                {
                    mTitleDescription = value;
                    MarkDirtyNotify("TitleDescription", mTitleDescription);
                }
            }
        }

        public int PageNumber
        {
            get { return mPageNumber; }
            set 
            {
                // As with Title, only a changed page number raises MarkDirtyNotify.
                if (mPageNumber != value)
                {
                    mPageNumber = value;
                    MarkDirtyNotify("PageNumber", mPageNumber);
                }
            }
        }


        /// <summary>
        /// Requires Parent to be a WizardPageDefinitionCollection. The offset is passed on
        /// unchanged, so -1 moves the page one place earlier in page order and 1 moves it one place
        /// later.
        /// </summary>
        public void MoveBy(int offset)
        {
            WizardPageDefinitionCollection collection = this.Parent as WizardPageDefinitionCollection;

            collection.MovePage(this, offset);
        }

        public WizardPageDefinition()
        {
            mFieldDefinitions = new WizardFieldDefinitionCollection();

            mSuspendIEditable = false;

            // Marks the page as a CSLA child, so it is handled through its parent collection
            // rather than on its own.
            MarkAsChild();
        }

        public WizardPageDefinition(string title, string titleDescription) : this() 
        {
            // Assigns the fields directly instead of through the setters, so building a page this
            // way makes no MarkDirtyNotify call.
            mTitle = title;
            mTitleDescription = titleDescription;
        }

        public WizardPageDefinition(WizardPageDefinition existingPageDefinition)
            : this()
        {
            // Copies title, description and page number, and gives the new page its own copies of
            // every field.
            CopyFromExisting(existingPageDefinition);
        }

        public WizardPageDefinition(SerializationInfo info, StreamingContext context)
            : this()
        {
            // Restore primitive variables.
            int versionNumber = info.GetInt32("Version");

            mTitle = info.GetString("Title");
            mTitleDescription = info.GetString("TitleDescription");

            // Replaces the empty collection made by this() with the stored one. PageNumber is not
            // stored; the owning collection's deserialization assigns it again by position.
            mFieldDefinitions = (WizardFieldDefinitionCollection)info.GetValue("Fields", typeof(WizardFieldDefinitionCollection));

            // Runs only after every stored member is back in place.
            RegisterToObjects();
        }

        protected override void ReFetch()
        {
        }

        internal void SetTempID(int value)
        {
            SetID(value);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Store primitive variables.
            info.AddValue("Version", 1);

            // Uses the same keys the serialization constructor reads, after writing version 1;
            // PageNumber is left out.
            info.AddValue("Title", mTitle);
            info.AddValue("TitleDescription", mTitleDescription);

            info.AddValue("Fields", mFieldDefinitions);
        }
        

        private void CopyFromExisting(WizardPageDefinition pageDefinition)
        {
           mTitle = pageDefinition.Title; 
           mTitleDescription = pageDefinition.TitleDescription;
           mPageNumber = pageDefinition.PageNumber;
           // Copies the source fields through the internal collection Add. mFieldDefinitions is
           // still the empty collection from this(), so the copies get IDs 1, 2, 3 and so on.
           mFieldDefinitions.Add(pageDefinition.Fields);
        }

        public override string FriendlyName
        {
            get
            {
                return "Wizard Page";
            }
        }

        protected override CSLA.CriteriaBase NewCriteria()
        {
            return null;
        }

        protected override void CheckSimpleRules()
        {
            // Breaks when the title is empty or whitespace only. The rule key does not depend on
            // the title text.
            BrokenRules.Assert("NoTitleSpecified", "A Page Title must be specified", "Title", mTitle.Trim().Length == 0);
            base.CheckSimpleRules();
        }

        public static WizardPageDefinition NewWizardPageDefinition()
        {
            return new WizardPageDefinition();
        }

        /// <summary>
        /// Delegates to the field collection; true when any field on this page belongs to
        /// groupName.
        /// </summary>
        public bool ContainsFieldInGroup(string groupName)
        {
            return mFieldDefinitions.ContainsFieldInGroup(groupName);
        }
    }
}
