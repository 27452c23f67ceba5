/*
 * Defines the abstract child business object for one message recipient, holding stored fields in a
 * MessageRecipient and display data (name, dispatch address, archived flag) in a
 * ResolvedMessageRecipient. Each setter writes to the stored part and calls MarkDirtyNotify only
 * when the value changes, so assigning an equal value leaves the object clean. Fetch fills both
 * parts from one reader row, and GetParametersCollection turns the stored part into insert or
 * modify parameters whose parent parameter name each subclass supplies. CopyFrom and UnWrap work
 * on Clone() results of the parts rather than on the fields themselves.
 */
using System;
using System.Collections;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;

using OblaVo.Bacchus.Messaging.Common;

namespace OblaVo.Bacchus.BusinessObjects.Messaging
{
   [Serializable]
   public abstract class RecipientBO 
      : BacchusBusinessBase2
   {
      private MessageRecipient mRecipient = new MessageRecipient();
      protected ResolvedMessageRecipient mResolvedRecipient = new ResolvedMessageRecipient();

      #region Factory Methods

      /// <summary>
      /// Both constructors end up here, so every instance is marked as a child object.
      /// </summary>
      protected RecipientBO()
      { 
         // prevent direct creation
         MarkAsChild();
         mSuspendIEditable = false;
      }

      private RecipientBO( int ID ) : this()
      {
         base.SetID( ID );
      }

      #endregion

      #region Public Properties
      public int GroupID
      {
         get { return mRecipient.GroupID; }
         set
         {
            // An unchanged value skips the assignment, so no dirty mark or notification is raised;
            // every setter below follows the same pattern.
            if( value != mRecipient.GroupID )   
            {
               mRecipient.GroupID = value;
               MarkDirtyNotify( "GroupID", mRecipient.GroupID );
            }
         }
      }

      public int PersonID
      {
         get { return mRecipient.PersonID; }
         set
         {
            if( value != mRecipient.PersonID )   
            {
               mRecipient.PersonID = value;
               MarkDirtyNotify( "PersonID", mRecipient.PersonID );
            }
         }
      }

      public int StaticRoleID
      {
         get { return mRecipient.StaticRoleID; }
         set
         {
            if( value != mRecipient.StaticRoleID )   
            {
               mRecipient.StaticRoleID = value;
               MarkDirtyNotify( "StaticRoleID", mRecipient.StaticRoleID );
            }
         }
      }

      public int DynamicRoleID
      {
         get { return mRecipient.DynamicRoleID; }
         set
         {
            if (value != mRecipient.DynamicRoleID)
            {
               mRecipient.DynamicRoleID = value;
               MarkDirtyNotify("DynamicRoleID", mRecipient.DynamicRoleID);
            }
         }
      }

      public RecipientType RecipientType
      {
         get { return mRecipient.RecipientType; }
         set
         {
            if (value != mRecipient.RecipientType)
            {
               mRecipient.RecipientType = value;
               MarkDirtyNotify("RecipientType", mRecipient.RecipientType);
            }
         }
      }

      public string Data
      {
         get { return mRecipient.Data; }
         set
         {
            if (value != mRecipient.Data)
            {
               mRecipient.Data = value;
               MarkDirtyNotify("Data", mRecipient.Data);
            }
         }
      }

      public RecipientNotifyType NotifyType
      {
         get { return mRecipient.NotifyType; }
         set
         {
            if (value != mRecipient.NotifyType)
            {
               mRecipient.NotifyType = value;
               MarkDirtyNotify("NotifyType", mRecipient.NotifyType);
            }
         }
      }

      public bool IsManagerRecipient
      {
         get { return mRecipient.IsManagerRecipient; }
         set
         {
            if (value != mRecipient.IsManagerRecipient)
            {
               mRecipient.IsManagerRecipient = value;
               MarkDirtyNotify("IsManagerRecipient", mRecipient.IsManagerRecipient);
            }
         }
      }

      public string DispatchAddress
      {
         get
         { 
             return mResolvedRecipient.DispatchAddress;
         }
      }

      public string DisplayName
      {
         get 
         { 
             string ret =  mResolvedRecipient.DisplayName;
             // Falls back to Data only when the resolved name is exactly string.Empty; for example
             // a resolved name of "" with Data "abc" yields "abc", while a null name is returned
             // as null.
             if ( ret == string.Empty )
             {
                 ret = Data;
             }
             return ret;
         }
      }

      public bool PersonIsArchived
      {
         get
         {
             return mResolvedRecipient.PersonIsArchived;
         }
      }

      /// <summary>
      /// Unlike DisplayName, this returns the resolved name with no fallback to Data.
      /// </summary>
      public override string FriendlyName
      {
         get
         {
             return mResolvedRecipient.DisplayName;
         }
      }
      #endregion

      #region DataPortal_xyz


      protected override void DataPortal_Create( object criteria )
      {
         // The criteria must be a DefaultCriteria; any other type makes this cast throw
         // InvalidCastException.
         DefaultCriteria Criteria = (DefaultCriteria)criteria;
         base.SetID( Criteria.mID );
      }
      #endregion

      #region Fetch, Update and Delete

      protected override void Fetch( SafeDataReader reader, bool textBased ) 
      {
         // All three steps read the same current row; the ID comes from the "ID" column between
         // filling the stored and resolved parts.
         mRecipient.Populate( reader, textBased );
         base.SetID( reader.GetInt32( "ID" ));
         mResolvedRecipient.Populate( reader, textBased );
      }

      /// <summary>
      /// Returns a set of parameters populated with this instance's
      /// relevant field values.
      /// </summary>
      protected override IDataParameter[] GetParametersCollection( BusinessBaseUpdateType updateType )
      {
         // Insert gives nine parameters and Modify ten, the extra "@ID" coming first; every other
         // update type falls back to the base implementation.
         if ( updateType == BusinessBaseUpdateType.Insert || 
              updateType == BusinessBaseUpdateType.Modify )
         {
            ArrayList parameters = new ArrayList();

            if ( updateType == BusinessBaseUpdateType.Modify )
               parameters.Add( ConnectionFactory.GetParameter("@ID", base.ID ) );

            // The parameter name comes from the subclass's ParentIDParamName, while the value is
            // always base.ParentID.
            parameters.Add( ConnectionFactory.GetParameter( ParentIDParamName, base.ParentID ) );

            parameters.Add( ConnectionFactory.GetParameter( "@PersonID",       PersonID ) );
            parameters.Add( ConnectionFactory.GetParameter( "@StaticRoleID",   StaticRoleID ) );
            parameters.Add( ConnectionFactory.GetParameter( "@DynamicRoleID",  DynamicRoleID ) );
            parameters.Add( ConnectionFactory.GetParameter( "@RecipientType",  RecipientType ) );
            parameters.Add( ConnectionFactory.GetParameter( "@GroupID",        GroupID ) );
            parameters.Add( ConnectionFactory.GetParameter( "@Data",           Data ) );
            parameters.Add( ConnectionFactory.GetParameter( "@NotifyType",     NotifyType ) );
            parameters.Add( ConnectionFactory.GetParameter( "@IsManagerRecipient", IsManagerRecipient ) );            

            // ToArray with the element type builds a typed IDataParameter array from the
            // ArrayList.
            return parameters.ToArray( typeof( IDataParameter ) ) as IDataParameter[];
         }
         else
         {
            return base.GetParametersCollection( updateType );
         }
      }

      abstract protected string ParentIDParamName { get; }

      protected override BacchusBusinessBase GetServerObject( BacchusBusinessBase parentServerObject )
      {
         // A non-null parent must implement ISupportRecipients, otherwise the as-cast yields null
         // and the Recipients access throws; the match is found by this object's ID.
         if ( parentServerObject != null )
             return (parentServerObject as ISupportRecipients).Recipients.ItemByID( ID );

         return null;
      }

      protected override void CopyValuesTo( BacchusBusinessBase dbObj )
      {
         // Only checks that the target is a RecipientBO, throwing ArgumentException otherwise; no
         // field values are written here.
         RecipientBO RecipientDBObj = dbObj as RecipientBO;
         if ( RecipientDBObj == null )
         {
            throw new ArgumentException("Not a valid message recipient");
         }
      }

      protected override CriteriaBase NewCriteria()
      {
         // Passes GetType() so the criteria carries the concrete subclass type, not RecipientBO.
         return new DefaultCriteria( base.ID, this.GetType() );
      }

      protected override void ReFetch()
      {
      }
      #endregion

      /// <summary>
      /// Has internal protection level so only business objects can access
      /// </summary>
      internal ResolvedMessageRecipient ResolvedMessageRecipient
      {
          // Used by ToReceipt in PossibleMessageRecipientsList to populate the resolved part of a
          // newly created recipient.
          get
          {
              return mResolvedRecipient;
          }
      }

      public void CopyFrom( RecipientBO source )
      {
          // Replaces both parts with Clone() results of the source's parts; ID, parent and dirty
          // state are left as they are and no change notification is raised.
          mRecipient = source.mRecipient.Clone() as MessageRecipient;
          mResolvedRecipient = source.mResolvedRecipient.Clone() as ResolvedMessageRecipient;
      }

      /// <summary>
      /// Hands out a Clone() of the stored part rather than the field itself, and subclasses may
      /// override it.
      /// </summary>
      public virtual MessageRecipient UnWrap()
      {
          return mRecipient.Clone() as MessageRecipient;
      }
   }
}
