namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon
{
  using System;
  using CSLA;
  using CSLA.Data;
  using GotDotNet.ApplicationBlocks.Data;
  using OblaVo.Bacchus.BusinessObjects.Common;
  using OblaVo.CSLAUtils.Session;

  /// <summary>
  /// TrainingEventTemplateDeleteStatusCheck (read only object).<br/>
  /// This is a generated base class of <see cref="TrainingEventTemplateDeleteStatusCheck"/> business object.
  /// </summary>
  [Serializable]
  public class TrainingEventTemplateDeleteStatusCheck : BaseDeleteStatusCheck
  {
    #region Factory Methods

    // Why? New operator is more scalable for inheritance propsective, and also avoid static analysis security issue in some application framework
    private TrainingEventTemplateDeleteStatusCheck()
    { /* require use of factory method */ }
    /// <summary>
    /// Gets an existing <see cref="TrainingEventTemplateDeleteStatusCheck"/> object.
    /// </summary>
    /// <returns>
    /// A reference to the fetched <see cref="TrainingEventTemplateDeleteStatusCheck"/> object.
    /// </returns>
    public static TrainingEventTemplateDeleteStatusCheck GetTemplateDeleteStatusCheck( TrainingEventTemplate template )
    {

      // The check is keyed only by the template ID, so a template not yet saved finds no
      // references.
      return (Session2.Instance().GetObject( new DefaultCriteria(template.ID, typeof( TrainingEventTemplateDeleteStatusCheck ) ) ) as TrainingEventTemplateDeleteStatusCheck);
    }

    #endregion

    protected override bool CheckForReferences( System.Data.IDbConnection conn, AdoHelper helper, int itemID )
    {
      bool returnedValue = false;
      SafeDataReader reader = new SafeDataReader( helper.ExecuteReader( conn, this.ReferenceCheckSprocName, new object[] { itemID } ) );
      try
      {
        // The procedure returns four result sets, one for each kind of reference. Checking stops
        // at the first one whose Total is above 0.
        for ( int resultIdx = 0; resultIdx < 1+3/*4 categories of reference checks*/; resultIdx++ )
        {
          if ( reader.Read() )
          {
            // An empty result set leaves the flag false and moves on to the next one.
            returnedValue = reader.GetInt32( "Total" ) > 0;
          }
          if ( returnedValue ) break;
          reader.NextResult();
        }
      }
      finally
      {
        // Closed in finally so the connection's reader is released even when a read throws.
        reader.Close();
      }
      return returnedValue;
    }


    /// <summary>
    /// Sproc name for usage in Image references checking, usually each business object has its own defined sproc
    /// </summary>
    protected override string ManagedAttachmentCheckSprocName
    {
      get
      {
        return "SelectTrainingEventTemplateLinkedAttachmentPaths";
      }
    }

    protected override string ReferenceCheckSprocName
    {
      get
      {
        return "CountTrainingEventTemplateReferences";
      }
    }

  }
}
