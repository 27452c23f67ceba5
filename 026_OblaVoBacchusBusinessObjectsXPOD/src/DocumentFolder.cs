/*
 * Defines an XPO persistent document folder holding a name, a comment, a creation date, a
 * visibility flag, a creator id, an optional view type and folder type, and a stored search
 * criteria string. Each setter goes through SetPropertyValue, so XPO records the change and
 * notifies listeners before the next commit.
 */
using System;
using DevExpress.Xpo;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    public class DocumentFolder : DocumentBaseObject
    {
        DateTime fCreatedDateTime;
        string fName;
        string fCalculatedPath;
        int? fRegisterViewType;
        bool fIsVisible;
        /// <summary>
        /// The creator is kept as a plain integer id rather than a Person reference, so XPO sets up
        /// no association or join for it.
        /// </summary>
        int fCreatedByPersonID;
        string fSearchCriteria;
        int? fFolderType;

        public DocumentFolder(Session session) : base(session) 
        {
        }

        /// <summary>
        /// Size(200) limits the column to 200 characters.
        /// </summary>
        [Size(200)]
        public string Name
        {
            get
            {
                return fName;
            }
            set
            {
                SetPropertyValue<string>("Name", ref fName, value);
            }
        }

        [Size(200)]
        public string Comment
        {
            get
            {
                return fCalculatedPath;
            }
            set
            {
                SetPropertyValue<string>("CalculatedPath", ref fCalculatedPath, value);
            }
        }

        /// <summary>
        /// Non-nullable, so an unset value stays DateTime.MinValue; it is stored in the DateCreated
        /// column.
        /// </summary>
        [Persistent("DateCreated")]
        public DateTime CreatedDateTime
        {
            get
            {
                return fCreatedDateTime;
            }
            set
            {
                SetPropertyValue<DateTime>("CreatedDateTime", ref fCreatedDateTime, value);
            }
        }

        public bool IsVisible
        {
            get
            {
                return fIsVisible;
            }
            set
            {
                SetPropertyValue<bool>("IsVisible", ref fIsVisible, value);
            }
        }
       
        /// <summary>
        /// Creates a database index named Person on this column, which speeds lookups of folders by
        /// their creator.
        /// </summary>
        [Indexed(Name = "Person")]
        public int CreatedByPersonID
        {
            get
            {
                return fCreatedByPersonID;
            }
            set
            {
                SetPropertyValue<int>("CreatedByPersonID", ref fCreatedByPersonID, value);
            }
        }

        /// <summary>
        /// Nullable, so null means no view type has been chosen; the meaning of each number is not
        /// defined in this class.
        /// </summary>
        public int? RegisterViewType
        {
            get
            {
                return fRegisterViewType;
            }
            set
            {
                SetPropertyValue<int?>("RegisterViewType", ref fRegisterViewType, value);
            }
        }

        /// <summary>
        /// Held as free text with the default string size; this class stores it without parsing it.
        /// </summary>
        public string SearchCriteria
        {
            get
            {
                return fSearchCriteria;
            }
            set
            {
                SetPropertyValue<string>("SearchCriteria", ref fSearchCriteria, value);
            }
        }

        public int? FolderType
        {
            get
            {
                return fFolderType;
            }
            set
            {
                SetPropertyValue<int?>("FolderType", ref fFolderType, value);
            }
        }
    }
}
