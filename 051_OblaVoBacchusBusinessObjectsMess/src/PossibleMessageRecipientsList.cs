/*
 * Builds lists of candidate message recipients for a module, either from the database or from
 * recipient objects already in memory. The static getters pass a nested Criteria holding the
 * module ID and a data state to Session2.Instance().GetList, and DataPortal_Fetch casts its
 * argument to that Criteria. Fetching runs three stored procedures on one open connection and
 * appends every row, turned into a MessageRecipientBO by PopulateChildObject, to the same list.
 * ToList skips the database and converts each IRecipientBO into a client-side MessageRecipientBO.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using GotDotNet.ApplicationBlocks.Data;

using CSLA;
using CSLA.Data;
using CSLA.Core;

using OblaVo.CSLAUtils.Session;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Messaging.Common;

namespace OblaVo.Bacchus.BusinessObjects.Messaging
{
   [Serializable]
   public class PossibleMessageRecipientsList : RecipientBOList
   {
      /// <summary>
      /// Uses the Live data state; the escalation getter differs only in passing Escalation.
      /// </summary>
      public static PossibleMessageRecipientsList GetPossibleMessageRecipientBOList( int moduleID )
      {
         return Session2.Instance().GetList(
             new Criteria( moduleID, 
                           MessageDataState.Live ) )
                                as PossibleMessageRecipientsList;
      }

      public static PossibleMessageRecipientsList GetPossibleEscalationMessageRecipientsList( int moduleID )
      {
         return Session2.Instance().GetList(
             new Criteria( moduleID,
                           MessageDataState.Escalation ) )
             as PossibleMessageRecipientsList;
      }

      /// <summary>
      /// Items go straight into List, in enumeration order, without the duplicate check or parent
      /// stamping done by RecipientBOList.Add.
      /// </summary>
      public static PossibleMessageRecipientsList ToList( IEnumerable<IRecipientBO> recipients )
      {
          PossibleMessageRecipientsList possRecipientsList = new PossibleMessageRecipientsList();

          foreach (IRecipientBO recipient in recipients)
            possRecipientsList.List.Add( ToReceipt( recipient ) );

          return possRecipientsList;
      }

      private static MessageRecipientBO ToReceipt( IRecipientBO r )
      {
          MessageRecipientBO rec = MessageRecipientBO.NewClientSideBO();
          // The ID is written into the private field mID by reflection, so the copy keeps the
          // source's ID.
          ReflectionHelper.SetPrivateFieldValue( rec, "mID", r.ID );
          rec.GroupID = r.GroupID;
          rec.PersonID = r.PersonID;
          rec.StaticRoleID = r.StaticRoleID;
          rec.DynamicRoleID = r.DynamicRoleID;
          rec.Data = r.Data;
          rec.IsManagerRecipient = r.IsManagerRecipient;
          // ResolvedMessageRecipient is internal, which lets this assembly fill in the display
          // name, default email index and the three addresses.
          rec.ResolvedMessageRecipient.Populate(r.DisplayName, r.DefaultEmailIndex, r.EMail1, r.EMail2, r.EMail3);
          return rec;
      }

      #region DataPortal
      protected override void DataPortal_Fetch( object criteria )
      {
         Criteria crit = (Criteria)criteria;
         using ( IDbConnection conn = base.CreateConnection() )
         {
             conn.Open();
            try
            {
               AdoHelper helper = AdoHelper.CreateHelper( CSLA.ConfigurationSettings.AppSettings["Provider"] );
               // Only this first procedure gets parameters (the criteria's ParentID and
               // DataState); rows are appended in this order: dynamic recipients, then groups,
               // then people.
               Fetch( conn, helper, "SelectDynamicRecipientsAsMessageRecipients", crit.ParentID, crit.DataState );
               Fetch( conn, helper, "SelectGroupsAsMessageRecipients" );
               Fetch( conn, helper,"SelectPeopleAsMessageRecipients" );
            }
            finally 
            {
               conn.Close();
            }
         }
      }

      void Fetch( IDbConnection conn, AdoHelper helper, string storedProc, params object[] values )
      {
         // With no extra values the params array is empty, so the overload without parameters is
         // used; one or more values go to the parameterised overload.
         using ( SafeDataReader reader = values.Length == 0 ? 
            new SafeDataReader( helper.ExecuteReader( conn, storedProc ) ) :
            new SafeDataReader( helper.ExecuteReader( conn, storedProc, values ) ) )
         {
            try
            {
               while (reader.Read())
                  base.List.Add( PopulateChildObject( reader ) );
            }
            finally
            {
               reader.Close();
            }
         }
      }

      #endregion

      #region Factory Methods
      /// <summary>
      /// Constructor
      /// </summary>
      public PossibleMessageRecipientsList()
      { 
      }
      
      /// <summary>
      /// Hides the inherited static factory of the same name and returns an empty list typed as
      /// SortableCollectionBase.
      /// </summary>
      public new static CSLA.Core.SortableCollectionBase NewPossibleMessageRecipientsList()
      {
         return new PossibleMessageRecipientsList();
      }
      #endregion

      #region Criteria
      [Serializable]
      class Criteria : BacchusBusinessCollectionBase.DefaultCriteria
      {
         public MessageDataState DataState;

         public Criteria( int moduleID, MessageDataState dataState  ) 
            : base( moduleID, typeof ( PossibleMessageRecipientsList ) ) 
         {
            DataState = dataState;
         }
      }
      #endregion

      #region Overrides
      /// <summary>
      /// RecipientBOList.AddNewBasedOn calls this, so copies added to this list become
      /// MessageRecipientBO instances.
      /// </summary>
      protected override RecipientBO CreateNewItem()
      {
         return MessageRecipientBO.NewMessageRecipientBO();
      }

      protected override BacchusBusinessBase2 PopulateChildObject( SafeDataReader reader )
      {
         return MessageRecipientBO.GetMessageRecipientBO( reader );
      }
      #endregion
   }
}
