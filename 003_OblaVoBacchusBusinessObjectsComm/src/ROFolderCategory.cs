/*
 * Provides a read-only folder category built on ReferenceItem, which supplies the stored values,
 * the fetch logic and the shared select-list helper. This class only gives its alias and its
 * factories. Instances come either from a reader row through GetROFolderCategory or from an
 * editable FolderCategory through NewROFolderCategory.
 */
using System;
using GotDotNet.ApplicationBlocks.Data;
using QueryBuilder = OblaVo.QueryBuilder;
using cslavalid = Csla.Validation;
using cslabase = Csla;
using CSLA.Data;
using System.Security;
using System.Security.Cryptography;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable]
	public class ROFolderCategory : ReferenceItem
	{
		// prevent public creation
        private ROFolderCategory() : base(false) { }
        private ROFolderCategory(ROFolderCategory fromItem) : base(fromItem) { }
        private ROFolderCategory(FolderCategory folderCat) : base(folderCat) { }

        protected override string DBAlias
        {
            get { return "FolderCategory"; }
        }

        public static QueryBuilder.FieldCollection GetSelectProperties()
        {
            // Passes the same alias that DBAlias returns, so the select list and the fetch use
            // matching names.
            return GetSelectProperties("FolderCategory", false);
        }

        /// <summary>
        /// The constructors are private, so reader rows and editable categories reach this type
        /// only through these factories.
        /// </summary>
        internal static ROFolderCategory GetROFolderCategory(SafeDataReader reader, bool textBased)
        {
            ROFolderCategory cat = new ROFolderCategory();

            cat.Fetch(reader, textBased);

            return cat;
        }

        internal static ROFolderCategory NewROFolderCategory(FolderCategory category)
        {
            return new ROFolderCategory(category);
        }
    }
}
