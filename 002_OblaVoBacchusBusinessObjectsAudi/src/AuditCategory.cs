/*
 * Represents an audit category as a managed list item, adding a numbering sequence ID and a
 * raise-as-incident flag to the fields handled by ManagedListItemBase. Fetch reads the two extra
 * values either by column name or by column position, GetSelectProperties adds them to the base
 * select field list, and GetParametersCollection appends them to the base save parameters.
 * CopyValuesTo runs the base copy and then sets this object's two fields from the other category.
 */
using System;
using System.Data;
using System.Collections;

using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.DataAccess;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.Security.Common;
using OblaVo.QueryBuilder;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    /// <summary>
    /// Summary description for AuditCategory.
    /// </summary>
    [Serializable]
    public class AuditCategory : ManagedListItemBase
    {
        #region private Members

        private bool mRaiseAsIncident;
        private int mAuditCalendarNumberingSequenceID = -1;

        #endregion

        #region private Constructor

        private AuditCategory() : base( true )
        { }
        private AuditCategory( int ID ) : base( ID, true )
        { }

        #endregion 

        #region Public Methods

        public int AuditCalendarNumberingSequenceID
        {
            get { return mAuditCalendarNumberingSequenceID; }
            set
            {
                // Only a real change marks the category dirty and raises the notification.
                if ( value != mAuditCalendarNumberingSequenceID )
                {
                    mAuditCalendarNumberingSequenceID = value;
                    MarkDirtyNotify( "AuditCalendarNumberingSequenceID", mAuditCalendarNumberingSequenceID );
                }
            }
        }

        public bool RaiseAsIncident
        {
            get
            {
                return mRaiseAsIncident;
            }
            set
            {
                // Assigning the current value returns early, so nothing is marked dirty.
                if ( mRaiseAsIncident == value ) return;
                mRaiseAsIncident = value;
                MarkDirtyNotify( "RaiseAsIncident", mRaiseAsIncident );
            }
        }

        #endregion

        #region Internal Methods

        public static FieldCollection GetSelectProperties()
        {
            // Starts from the base field list for this type name and appends the two
            // audit-specific fields, qualified with the AuditCategory name.
            FieldCollection propertyList = ManagedListItemBase.GetSelectProperties( typeof(AuditCategory).Name, true );
            propertyList.Add( "AuditCategory.AuditCalendarNumberingSequenceID" );
            propertyList.Add( "AuditCategory.RaiseAsIncident" );
            return propertyList;
        }

        public static AuditCategory NewAuditCategory()
        {
            return new AuditCategory( Session2.NewID );
        }

        public static AuditCategory GetAuditCategory( int ID )
        {
            // Loads one category by ID through Session2; returns null if the result is not an
            // AuditCategory.
            return Session2.Instance().GetObject( new DefaultCriteria( ID, typeof( AuditCategory ) ) ) as AuditCategory;
        }

        internal static AuditCategory GetAuditCategory( SafeDataReader reader )
        {
            AuditCategory returnObject = new AuditCategory();
            // Passes false, so the extra values are read by column position.
            returnObject.Fetch( reader, false );
            return returnObject;
        }

        #endregion

        #region Abstract Overrides

        protected override void  Fetch(SafeDataReader reader, bool textBased)
        {
            // The base fields are read first, then the two extra ones.
            base.Fetch( reader, textBased );
            if( textBased )
            {
                // By name, the numbering sequence comes from the AuditNumberDefinitionID column.
                mAuditCalendarNumberingSequenceID = reader.GetInt32( "AuditNumberDefinitionID" );
                mRaiseAsIncident = reader.GetBoolean( "RaiseAsIncident" );
            }
            else
            {
                // By position, the sequence is always at index 8 while the flag moves: index 9
                // when the list is hierarchical, index 6 when it is not.
                mAuditCalendarNumberingSequenceID = reader.GetInt32( 8 );
                int propertyIndex = IsHierarchical ? 9 : 6;
                mRaiseAsIncident = reader.GetBoolean( propertyIndex );
            }
        }

        protected override void CopyValuesTo( BacchusBusinessBase dbObj )
        {
            // The base copy runs for any object; the two extra fields are set only when the other
            // object is an AuditCategory.
            base.CopyValuesTo(dbObj);

            AuditCategory auditCategory = dbObj as AuditCategory;
            if( auditCategory == null ) return;
            mAuditCalendarNumberingSequenceID = auditCategory.AuditCalendarNumberingSequenceID;
            mRaiseAsIncident = auditCategory.RaiseAsIncident;
        }

        protected override IDataParameter[]GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Delete needs only the base parameters.
            if( updateType ==  BusinessBaseUpdateType.Delete )
                return base.GetParametersCollection( updateType );
            // Starts from the base insert or modify parameters and appends the two extra values.
            ArrayList parameters = new ArrayList( base.GetParametersCollection( updateType ) );
            parameters.Add(ConnectionFactory.GetParameter("@AuditNumberDefinitionID", mAuditCalendarNumberingSequenceID, -1 ));
            parameters.Add(ConnectionFactory.GetParameter("@RaiseAsIncident", mRaiseAsIncident, false ));
            return parameters.ToArray( typeof(IDataParameter) ) as IDataParameter[];
        }

        protected override SecurableObjectType ObjectType
        {
            get{ return SecurableObjectType.AuditCategory;}
        }

        protected override ModuleKey Module
        {
            get{ return ModuleKey.Audits;}
        }

        #endregion
    }
}
