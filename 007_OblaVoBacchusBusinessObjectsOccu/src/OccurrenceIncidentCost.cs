using System;
using Csla.Data;
using Csla.Validation;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Traceability;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  /// <summary>
  /// OccurrenceIncidentCost (editable child object).<br/>
  /// This is a generated base class.
  /// </summary>
  [Serializable]
  [AuditLogFriendlyName("CostCategoryName")]
  [Attributes.ChildOf("OccurrenceIncident")]
  public class OccurrenceIncidentCost : OccurrenceIncidentCostBase<OccurrenceIncidentCost>
  {
    /// <summary>
    /// Creates a new <see cref="OccurrenceIncidentCost"/> object.
    /// </summary>
    private OccurrenceIncidentCost()
    {
      // The new cost gets an ID from NewID before it is marked as a child, so the
      // duplicate-category rule can tell it apart from its siblings even before it is saved.
      SetID(NewID);
      MarkAsChild();
    }

    /// <summary>
    /// Gets or sets the mOccurrenceIncidentCostCategory name.
    /// </summary>
    /// <value>The mOccurrenceIncidentCostCategory name.</value>
    public new string CostCategoryName
    {
      // The name is read-only in the base class; this setter writes the field directly, so no
      // PropertyHasChanged is raised and the object is not marked dirty.
      get { return base.CostCategoryName; }
      set { mCostCategoryName = value; }
    }

    /// <summary>
    /// Factory method. Creates a new <see cref="OccurrenceIncidentCost"/> object, which is a new root object.
    /// <para>
    ///   <newpara><term>Created</term><description>16/08/2006 8:57:50 AM</description></newpara>
    ///   <newpara><term>Revised</term><description>16/08/2006 8:57:50 AM</description></newpara>
    /// </para>
    /// </summary>
    /// <returns>A reference to the created <see cref="OccurrenceIncidentCost"/> object.</returns>
    public static OccurrenceIncidentCost NewOccurrenceIncidentCost()
    {
      return new OccurrenceIncidentCost();
    }

    /// <summary>
    /// Factory method. Loads a <see cref="OccurrenceIncidentCost"/> object from the database, based on given criteria.
    /// </summary>
    /// <param name="id">The ID parameter of the OccurrenceIncidentCost to fetch.</param>
    /// <returns>A reference to the fetched root <see cref="OccurrenceIncidentCost"/> object.</returns>
    public static OccurrenceIncidentCost GetOccurrenceIncidentCost(int id)
    {
      return (OccurrenceIncidentCost)Session.Instance().GetObject(new DefaultCriteria(id, typeof (OccurrenceIncidentCost)));
    }

    /// <summary>
    /// Factory method. Loads a <see cref="OccurrenceIncidentCost"/> object from a SafeDataReader instance.
    /// </summary>
    /// <param name="reader">A SafeDataReader positioned at the appropriate dataset record.</param>
    /// <returns>A reference to the fetched child <see cref="OccurrenceIncidentCost"/> object.</returns>
    public static OccurrenceIncidentCost GetOccurrenceIncidentCost(SafeDataReader reader)
    {
      var lOccurrenceIncidentCost = new OccurrenceIncidentCost();
      // show the framework that this is a child object
      lOccurrenceIncidentCost.Fetch(reader, false);
      // Fetch runs through the base class, so the object is marked as a child again afterwards
      // before the parent list takes ownership of it.
      lOccurrenceIncidentCost.MarkAsChild();
      return lOccurrenceIncidentCost;
    }

    protected override void AddClientSideRules()
    {
      base.AddClientSideRules();
      // The base rules run first, so a missing category is reported by ForeignKeyRequired, and
      // then a duplicate category is reported by this rule.
      ValidationRules.AddRule(DuplicateCostCategory, "CostCategoryID");
    }

    /// <summary>
    /// This rule fails when another cost in the same parent collection has the same CostCategoryID.
    /// The ID check skips the cost itself. A cost that is not yet in a collection always passes.
    /// </summary>
    private static bool DuplicateCostCategory(object target, RuleArgs e)
    {
      var lOccurrenceIncidentCost = (OccurrenceIncidentCost) target;
      // A standalone cost has no siblings to compare with, so it is treated as valid.
      if (lOccurrenceIncidentCost.ParentCollection == null)
        return true;

      var lCosts = (OccurrenceIncidentCostsCollection) lOccurrenceIncidentCost.ParentCollection;
      foreach (OccurrenceIncidentCost o in lCosts)
      {
        // Two unset costs both hold -1 and compare equal here, but ForeignKeyRequired reports the
        // missing category for them as well.
        if (o.CostCategoryID == lOccurrenceIncidentCost.CostCategoryID && o.ID != lOccurrenceIncidentCost.ID)
        {
          e.Description = Strings.SDuplicateCostCategory;
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Called when fetching and the object is not sufficient to give a unique identifier.
    /// Typically because there are possible duplicates and no unique constraint, so that we
    /// need to find the corresponding object (on the server). An example would be issue lines,
    /// since there are possibly many lines with the same number (differentiated by issue id).
    /// </summary>
    /// <param name="parentServerObject">Parent object.</param>
    /// <returns>The matching object on the server.</returns>
    protected override OccurrenceIncidentCost GetServerObject(IBacchusGenericBusinessBase parentServerObject)
    {
      // The cost is matched by its ID inside the server copy of the parent's Costs list.
      return ((OccurrenceIncident)parentServerObject).Costs.ItemByID(ID);
    }
  }
}
