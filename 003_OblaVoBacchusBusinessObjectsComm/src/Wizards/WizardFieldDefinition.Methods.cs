/*
 * Builds the parameter array used to save a wizard field definition. Delete uses only the base
 * class parameters. Insert and modify send the field's values and its page ID, and modify also
 * sends the row ID first.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Security;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common.Wizards 
{
    public partial class WizardFieldDefinition
    {
        #region Parameters
        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Delete returns early, so none of the field values below are sent for a delete.
            if (updateType == BusinessBaseUpdateType.Delete) 
                return base.GetParametersCollection(updateType);

            System.Collections.ArrayList parametersList = new System.Collections.ArrayList();
            if (updateType == BusinessBaseUpdateType.Modify) 
                parametersList.Add(ConnectionFactory.GetParameter("@ID", ID, -1));
            // The stored flag combines both sources, so a system-required field is always saved as
            // required, even when its own Required flag is false.
            parametersList.Add(ConnectionFactory.GetParameter("@Required", WizardFieldEditInfo.SystemRequired || WizardFieldEditInfo.Required));
            parametersList.Add(ConnectionFactory.GetParameter("@FieldName", WizardFieldEditInfo.FieldName, String.Empty));
            parametersList.Add(ConnectionFactory.GetParameter("@Context", WizardFieldEditInfo.Context, String.Empty));
            parametersList.Add(ConnectionFactory.GetParameter("@DefaultValue", WizardFieldEditInfo.DefaultValue, String.Empty));
            // ParentID is sent as the owning page's key, which ties the saved row to its
            // WizardPageDefinition.
            parametersList.Add(ConnectionFactory.GetParameter("@WizardPageDefinitionID", ParentID, -1));
            parametersList.Add(ConnectionFactory.GetParameter("@FieldIndex", FieldIndex, -1));
            // Passing the element type to ArrayList.ToArray yields a typed IDataParameter array,
            // so the cast succeeds rather than failing on an object array.
            return (IDataParameter[])parametersList.ToArray(typeof(System.Data.IDataParameter));
        }
        #endregion
    }
}
