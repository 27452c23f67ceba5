/*
 * Generic base for template actions that holds the description, day offset and owner person ID.
 * The setters raise change notification only when the value differs. Fetch reads the value columns
 * through the virtual FetchViaColumnNames before the base fetch runs. GetParametersCollection
 * returns insert and update parameters in a fixed order, and derived classes can put extra
 * parameters ahead of them.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;

using Csla;
using Csla.Validation;
using Csla.Data;

using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates
{

  [Serializable]
  public abstract class OccurrenceIncidentTemplateActionBase<T> : BacchusBusinessBase<T> where T : OccurrenceIncidentTemplateActionBase<T>
  {
    #region Properties

    protected string mDescription = string.Empty;
    [Visibility(VisibilityTargets.DetailView)]
    public virtual string Description
    {
      get { return mDescription; }
      set
      {
        // Comparing first keeps a same-value assignment from calling PropertyHasChanged.
        if (value != mDescription)
        {
          mDescription = value;
          PropertyHasChanged ("Description");
        }
      }
    }


    protected Nullable<int> mTargetDateDuration;
    public virtual Nullable<int> TargetDateDuration
    {
      get { return mTargetDateDuration; }
      set
      {
        //-- Test, as it may be dirty as well
        if (value != mTargetDateDuration)
        {
          mTargetDateDuration = value;
          PropertyHasChanged ("TargetDateDuration");
        }
      }
    }


    /// <summary>
    /// Starts at -1, the same value passed as the third argument when its parameter is built.
    /// </summary>
    protected Int32 mOwnerPersonID = -1;
    [ReferenceTypeName("Person")]
    public virtual Int32 OwnerPersonID
    {
      get { return mOwnerPersonID; }
      set
      {
        if (value != mOwnerPersonID)
        {
          mOwnerPersonID = value;
          PropertyHasChanged ("OwnerPersonID");
        }
      }
    }
    #endregion


    /// <summary>
    /// The value columns are read first, then the base fetch runs with textBased set to true, then
    /// the child collections are reset.
    /// </summary>
    protected override void Fetch (SafeDataReader reader, bool textBased)
    {
      FetchViaColumnNames (reader);

      base.Fetch (reader, true);
      ResetChildCollections ();
    }


    protected virtual void FetchViaColumnNames (SafeDataReader reader)
    {
      mDescription = reader.GetString ("Description");
      // The cast to int? accepts a boxed int or null.
      mTargetDateDuration = (Nullable<int>)reader.GetValue ("TargetDateDuration");
      mOwnerPersonID = reader.GetInt32 ("OwnerPersonID");
    }


    /// <summary>
    /// Left empty, so a refetch does nothing for this child.
    /// </summary>
    protected override void ReFetch ()
    {
      //-- Child Object refetch, no need for ReFetching
    }


    #region Input/Output Collections

    /// <summary>
    /// For non-delete updates the order is Description, TargetDateDuration, OwnerPersonID; the
    /// derived class inserts its key parameter at index 0.
    /// </summary>
    protected override Collection<IDataParameter> GetParametersCollection (BusinessBaseUpdateType updateType)
    {
      if (updateType == BusinessBaseUpdateType.Delete) return base.GetParametersCollection (updateType);

      Collection<IDataParameter> parameters = new Collection<IDataParameter>();

      parameters.Add (ConnectionFactory.GetParameter ("Description", mDescription, string.Empty));
      parameters.Add (ConnectionFactory.GetParameter ("TargetDateDuration", mTargetDateDuration, null));
      parameters.Add (ConnectionFactory.GetParameter ("OwnerPersonID", mOwnerPersonID, -1));

      return parameters;
    }

    /// <summary>
    /// A null argument leaves every value as it is. The fields are assigned directly, so the
    /// setters and PropertyHasChanged do not run.
    /// </summary>
    protected override void CopyValuesFrom (T refreshed)
    {
      if (refreshed != null)
      {
        mDescription = refreshed.Description;
        mTargetDateDuration = refreshed.TargetDateDuration;
        mOwnerPersonID = refreshed.OwnerPersonID;
      }
    }

    #endregion

    #region Validation Rules

    protected override void AddClientSideRules ()
    {
      // Limits Description to 2000 characters.
      ValidationRules.AddRule (CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs ("Description", "", 2000));
    }

    #endregion
  }

}
