/*
 * Read-only reference item for incident source types that carries two extra IDs, the incident
 * template and the mandatory field set, on top of the base reference data. GetSelectProperties
 * appends both columns after the base fields, and Fetch reads them back either by name or by
 * position, so the two must keep the same column order. The ApplyValues overrides take both IDs
 * from another ROIncidentSourceType, and UpdateTemplate changes the template ID and raises an
 * EndUpdate event.
 */
using System;
using CSLA;
using CSLA.Data;
using System.Data;

using OblaVo.Filters.Conditions;
using OblaVo.Filters;
using OblaVo.QueryBuilder;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;

using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class ROIncidentSourceType : ReferenceItem
    {
        #region Attributes

        /// <summary>
        /// Both stay at -1 until a fetch, a copying constructor or ApplyValues sets them.
        /// </summary>
        int mIncidentTemplateID = -1;
        int mIncidentMandatoryFieldSetID = -1;
        
        #endregion
        #region Constructor - Factory Methods

        protected ROIncidentSourceType()
            : base(true)
        { }
        
        /// <summary>
        /// Takes the template ID from the source on top of whatever the base constructor sets.
        /// </summary>
        private ROIncidentSourceType(ROIncidentSourceType fromItem)
            : base(fromItem)
        {
            mIncidentTemplateID = fromItem.IncidentTemplateID;
        }

        private ROIncidentSourceType(IncidentSourceType fromItem)
            : base(fromItem)
        {
            mIncidentTemplateID = fromItem.IncidentTemplateID;
        }
        #endregion

        #region Properties

        public string CalculatedPath
        {
            get { return mFullName; }
        }

        public int IncidentTemplateID
        {
            get { return mIncidentTemplateID; }
        }

        public int IncidentMandatoryFieldSetID
        {
            get { return mIncidentMandatoryFieldSetID; }
        }

        #endregion
        #region EditLogicMethods

        internal void UpdateTemplate(int templateID)
        {
            // The new value is stored before the EndUpdate event, so listeners already see it.
            mIncidentTemplateID = templateID;

            NotifyEvent("EndUpdate", this);
        }
        #endregion

        #region IReferenceItem Members

        public override void ApplyValues(BacchusReadOnlyBase roObject)
        {
            // Base values are applied first here, then the two IDs; a source that is not an
            // ROIncidentSourceType leaves the IDs as they are.
            base.ApplyValues(roObject);

            ROIncidentSourceType roSourceType = roObject as ROIncidentSourceType;
            if (roSourceType != null)
            {
                mIncidentTemplateID = roSourceType.IncidentTemplateID;
                mIncidentMandatoryFieldSetID = roSourceType.IncidentMandatoryFieldSetID;                
            }
        }

        public override void ApplyValues(IReferenceItem fromItem)
        {
            // Here the two IDs are taken before the base call; other item types again leave them
            // unchanged.
            ROIncidentSourceType roSourceType = fromItem as ROIncidentSourceType;
            if (roSourceType != null)
            {
                mIncidentTemplateID = roSourceType.IncidentTemplateID;
                mIncidentMandatoryFieldSetID = roSourceType.IncidentMandatoryFieldSetID;
            }

            base.ApplyValues(fromItem);
        }
        #endregion

        #region Query Optimisation Select Code

        public static FieldCollection GetSelectProperties()
        {
            FieldCollection retVal = GetSelectProperties("IncidentSourceType", true);
            // Fetch's non-text path reads positions 4 and 5 for these two columns, so they must
            // stay in this order after the base fields.
            retVal.Add("IncidentSourceType.IncidentTemplateID");
            retVal.Add("IncidentSourceType.IncidentMandatoryFieldSetID");

            return retVal;
        }

        #endregion
        #region Factory / Creator Methods

        internal static ROIncidentSourceType GetROIncidentSourceType(SafeDataReader reader, bool textBased)
        {
            ROIncidentSourceType temp = new ROIncidentSourceType();
            temp.Fetch(reader, textBased);
            return temp;
        }

        internal static ROIncidentSourceType NewROIncidentSourceType(IncidentSourceType source)
        {
            return new ROIncidentSourceType(source);
        }

        #endregion
        #region PseudoCSLA

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // The base reads its columns first; textBased then picks lookups by name or the fixed
            // positions 4 and 5 for the two extra IDs.
            base.Fetch(reader, textBased);

            if (textBased == true)
            {
                mIncidentTemplateID = reader.GetInt32("IncidentTemplateID");
                mIncidentMandatoryFieldSetID = reader.GetInt32("IncidentMandatoryFieldSetID");
            }
            else
            {
                mIncidentTemplateID = reader.GetInt32(4);
                mIncidentMandatoryFieldSetID = reader.GetInt32(5);
            }
        }

        #endregion

        protected override string DBAlias
        {
            get { return "IncidentSourceType"; }
        }
    }
}
