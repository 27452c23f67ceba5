/*
 * Converts non-conformance incidents between the Incidents business objects and the NonConformance
 * data contract, in both directions. ObjectToContract copies the flat properties, then converts
 * the document status, the broken rules and the child collections through the other entity
 * translators. UpdateObjectFromContract writes contract values onto an existing Incident. For most
 * reference fields an explicit ID wins; otherwise a name or path is turned into an ID through the
 * lazily created Resolver, and a lookup failure is returned as a broken rule instead of stopping
 * the update. New batches are added to the incident, while batches already present are left alone.
 */
using IxteLin.Contracts.Data;
using System.Collections.Generic;
using System.Linq;
using BObjects = OblaVo.Bacchus.BusinessObjects.Incidents;
using BacchusBusinessBase = OblaVo.Bacchus.BusinessObjects.Common.BacchusBusinessBase;
using BacchusReadOnlyBase = OblaVo.Bacchus.BusinessObjects.Common.BacchusReadOnlyBase;
using IxteLin.Core.Utils;
using IxteLin.Core.Utils.ManagedLists;

namespace IxteLin.Core.EntityTranslators
{
  /// <summary>
  /// Unlike ChangeRequestTranslator, this translator holds state. Its instance methods share one
  /// ReferenceListItemResolver, so every lookup made through the same translator object goes
  /// through the same resolver.
  /// </summary>
  public class NonConformanceTranslator
  {
    #region Resolvers
    /// <summary>
    /// Backing field for Resolver; it stays null until Resolver is first read.
    /// </summary>
    ReferenceListItemResolver mResolver;
    /// <summary>
    /// Creates the resolver on first read and returns that same instance afterwards.
    /// ObjectToContract never reads it, so a translator used only for that method never builds one.
    /// </summary>
    internal ReferenceListItemResolver Resolver
    {
      get
      {
        if (mResolver == null)
        {
          mResolver = new ReferenceListItemResolver();
        }

        return mResolver;
      }
    }

    #endregion

    #region Object to Contract
    /// <summary>
    /// Builds a fresh contract from the incident in several passes: the flat property copy, the
    /// optional document status, the broken rules, four child collections and finally the
    /// attachments. Nested objects are converted element by element by their own translators into
    /// new arrays.
    /// </summary>
    internal Contracts.Data.NonConformance ObjectToContract(BObjects.Incident boNonConformance)
    {
      // Most properties are copied as they are. ClosedDateTime, RaisedDateTime and TargetDateTime
      // go through NullDateHelper. DurationUnitID is cast to the DurationUnit enum by its integer
      // value, and a number with no matching member still casts without error to an unnamed enum
      // value. StatusID is wrapped in a LorbeLiaDataType<int> with IsSet set to true.
      Contracts.Data.NonConformance ncToSend = new NonConformance()
      {
        AssociatedDocumentDescription = boNonConformance.AssociatedDocumentDescription,
        AssociatedDocumentID = boNonConformance.AssociatedDocumentID,
        AuditID = boNonConformance.AuditID,
        AuditStatus = boNonConformance.AuditStatus,
        AuditTitle = boNonConformance.AuditTitle,
        CanClose = boNonConformance.CanClose,
        IncidentSourceTypeID = boNonConformance.IncidentSourceTypeID,
        IncidentSourceTypePath = boNonConformance.IncidentSourceTypePath,
        NonConformanceIncidentStageID = boNonConformance.NonConformanceIncidentStageID,
        IncidentTemplateID = boNonConformance.IncidentTemplateID,
        Closed = boNonConformance.Closed,
        ClosedByPersonID = boNonConformance.ClosedByPersonID,
        ClosedByPersonName = boNonConformance.ClosedByPersonName,
        ClosedDate = boNonConformance.ClosedDate,
        ClosedDateTime = NullDateHelper.DateTimeToNullableDateTime(boNonConformance.ClosedDateTime),
        Cost1 = boNonConformance.Cost1,
        Cost1String = boNonConformance.Cost1String,
        Cost2 = boNonConformance.Cost2,
        Cost2String = boNonConformance.Cost2String,
        Cost3 = boNonConformance.Cost3,
        Cost3String = boNonConformance.Cost3String,
        Cost4 = boNonConformance.Cost4,
        Cost4String = boNonConformance.Cost4String,
        Cost5 = boNonConformance.Cost5,
        Cost5String = boNonConformance.Cost5String,
        CreatedByPersonID = boNonConformance.CreatedByPersonID,
        CurrencyID = boNonConformance.CurrencyID,
        CurrencyName = boNonConformance.CurrencyName,
        CurrencySymbol = boNonConformance.CurrencySymbol,
        Details = boNonConformance.Details,
        DurationUnit = (DurationUnit)boNonConformance.DurationUnitID,
        DurationUnitName = boNonConformance.DurationUnitName,
        FaultCategoryID = boNonConformance.FaultCategoryID,
        FaultCategoryPath = boNonConformance.FaultCategoryPath,
        FriendlyName = boNonConformance.FriendlyName,
        ID = boNonConformance.ID,
        IsOverdue = boNonConformance.IsOverdue,
        Keywords = boNonConformance.Keywords,
        LastFindingClosed = boNonConformance.LastFindingClosed,
        Number = boNonConformance.Number,
        OccurrenceIncidentID = boNonConformance.OccurrenceIncidentID,
        OccurrenceIncidentStageDescription = boNonConformance.OccurrenceIncidentStageDescription,
        OccurrenceIncidentStageID = boNonConformance.OccurrenceIncidentStageID,
        OwnerPersonID = boNonConformance.OwnerPersonID,
        OwnerPersonName = boNonConformance.OwnerPersonName,
        ParentID = boNonConformance.ParentID,
        RaisedAgainst = boNonConformance.RaisedAgainst,
        RaisedAgainstAreaOfStandardID = boNonConformance.RaisedAgainstAreaOfStandardID,
        RaisedAgainstAreaOfStandardPath = boNonConformance.RaisedAgainstAreaOfStandardPath,
        RaisedAgainstDepartmentID = boNonConformance.RaisedAgainstDepartmentID,
        RaisedAgainstDepartmentPath = boNonConformance.RaisedAgainstDepartmentPath,
        RaisedAgainstName = boNonConformance.RaisedAgainstName,
        RaisedAgainstPersonID = boNonConformance.RaisedAgainstPersonID,
        RaisedAgainstPersonName = boNonConformance.RaisedAgainstPersonName,
        RaisedAgainstProcessDescription = boNonConformance.RaisedAgainstProcessDescription,
        RaisedAgainstProcessID = boNonConformance.RaisedAgainstProcessID,
        RaisedAgainstProductServiceDescription = boNonConformance.RaisedAgainstProductServiceDescription,
        RaisedAgainstProductServiceID = boNonConformance.RaisedAgainstProductServiceID,
        RaisedAgainstRevisionID = boNonConformance.RaisedAgainstRevisionID,
        RaisedAgainstRevisionTitle = boNonConformance.RaisedAgainstRevisionTitle,
        RaisedAgainstSupplierID = boNonConformance.RaisedAgainstSupplierID,
        RaisedAgainstSupplierPath = boNonConformance.RaisedAgainstSupplierPath,
        RaisedBy = boNonConformance.RaisedBy,
        RaisedByExternal = boNonConformance.RaisedByExternal,
        RaisedDate = boNonConformance.RaisedDate,
        RaisedDateTime = NullDateHelper.DateTimeToNullableDateTime(boNonConformance.RaisedDateTime),
        RaisingContactID = boNonConformance.RaisingContactID,
        RaisingContactName = boNonConformance.RaisingContactName,
        RaisingCustomerID = boNonConformance.RaisingCustomerID,
        RaisingCustomerPath = boNonConformance.RaisingCustomerPath,
        RaisingName = boNonConformance.RaisingName,
        RaisingPersonID = boNonConformance.RaisingPersonID,
        RaisingPersonName = boNonConformance.RaisingPersonName,
        RaisingPersonOrCustomer = boNonConformance.RaisingPersonOrCustomer,
        ReactionTime = boNonConformance.ReactionTime,
        RecordedByPersonID = boNonConformance.RecordedByPersonID,
        RecordedByPersonName = boNonConformance.RecordedByPersonName,
        ResolutionID = boNonConformance.ResolutionID,
        ResolutionPath = boNonConformance.ResolutionPath,
        RevisionDescription = boNonConformance.RevisionDescription,
        RootCauseID = boNonConformance.RootCauseID,
        RootCausePath = boNonConformance.RootCausePath,
        SeverityID = boNonConformance.SeverityID,
        SeverityName = boNonConformance.SeverityName,
        StatusID = new LorbeLiaDataType<int>()
        {
          IsSet = true,
          Value = boNonConformance.StatusID
        },
        StatusName = boNonConformance.StatusName,
        TargetDate = boNonConformance.TargetDate,
        TargetDateTime = NullDateHelper.DateTimeToNullableDateTime(boNonConformance.TargetDateTime),
        Time1 = boNonConformance.Time1,
        Time2 = boNonConformance.Time2,
        Time3 = boNonConformance.Time3,
        Time4 = boNonConformance.Time4,
        Time5 = boNonConformance.Time5,
        TotalCost = boNonConformance.TotalCost,
        TotalCostString = boNonConformance.TotalCostString,
        TotalTime = boNonConformance.TotalTime,
        UserDefinedField1ID = boNonConformance.UserDefinedField1ID,
        UserDefinedField1Path = boNonConformance.UserDefinedField1Path,
        UserDefinedField2ID = boNonConformance.UserDefinedField2ID,
        UserDefinedField2Path = boNonConformance.UserDefinedField2Path,
        UserDefinedField3 = boNonConformance.UserDefinedField3,
        UserDefinedField3DateTime = boNonConformance.UserDefinedField3DateTime,
        UserDefinedField4 = boNonConformance.UserDefinedField4,
        UserDefinedField4DateTime = boNonConformance.UserDefinedField4DateTime,
        UserDefinedField5PersonID = boNonConformance.UserDefinedField5PersonID,
        UserDefinedField5PersonName = boNonConformance.UserDefinedField5PersonName,
        UserDefinedField6PersonID = boNonConformance.UserDefinedField6PersonID,
        UserDefinedField6PersonName = boNonConformance.UserDefinedField6PersonName,
        UserDefinedField7 = boNonConformance.UserDefinedField7,
        UserDefinedField8 = boNonConformance.UserDefinedField8
      };

      // The document status is converted only when the incident has one; otherwise the contract's
      // DocumentStatus is left unassigned. The null is cast to BacchusReadOnlyBase, so the
      // inequality is evaluated for that type.
      if (boNonConformance.DocumentStatus != (BacchusReadOnlyBase)null)
      {
        ncToSend.DocumentStatus = DocumentRevisionStatusTranslator.ObjectToContract(boNonConformance.DocumentStatus);
      }

      // The rules are collected into a list first, so an incident with no BrokenRulesCollection
      // still produces an empty array instead of leaving the contract property unset.
      List<Contracts.Data.BrokenRule> aBrokenRules =
        new List<Contracts.Data.BrokenRule>();
      if (boNonConformance.BrokenRulesCollection != null)
      {
        // Deal with broken rules
        aBrokenRules.AddRange(boNonConformance.BrokenRulesCollection
          .Cast<CSLA.BrokenRules.Rule>()
          .Select<CSLA.BrokenRules.Rule, Contracts.Data.BrokenRule>
          (fromBrokenRule => BrokenRulesTranslator.ObjectToContract(fromBrokenRule)));
      }
      // Assigned on every path through this method, so callers of this translator get an array,
      // possibly empty, in BrokenRulesCollection.
      ncToSend.BrokenRulesCollection = aBrokenRules.ToArray();


      // Stages, batches, notes and equipment items are converted with no null check. Cast<T>
      // throws InvalidCastException if any element is not of the expected type, and that ends the
      // whole conversion.
      ncToSend.nonConformanceStages =
        boNonConformance.IncidentStagesCollection
        .Cast<BObjects.IncidentStage>()
        .Select(stage => NonConformanceStageTranslator.ObjectToContract(stage)).ToArray();

      ncToSend.BatchesCollection =
        boNonConformance.BatchesCollection
        .Cast<BObjects.Batch>()
        .Select(b => NonConformanceBatchTranslator.ObjectToContract(b)).ToArray();

      ncToSend.Notes =
        boNonConformance.IncidentNotesCollection
        .Cast<BObjects.IncidentNote>()
        .Select(n => NoteTranslator.ObjectToContract(n)).ToArray();

      ncToSend.EquipmentItems =
        boNonConformance.EquipmentItems
        .Cast<BObjects.IncidentEquipmentItem>()
        .Select(i => EquipmentItemTranslator.ObjectToContract(i)).ToArray();

      // Attachments are the only collection tested for null here. When
      // IncidentAttachmentsCollection is null, the contract returns early with Attachments
      // unassigned, after every other part has already been filled in.
      if (boNonConformance.IncidentAttachmentsCollection == null)
      {
        return ncToSend;
      }

      ncToSend.Attachments = boNonConformance.IncidentAttachmentsCollection
        .Cast<BObjects.IncidentAttachment>()
        .Select<BObjects.IncidentAttachment, Contracts.Data.Attachment>
          (fromAttachment => AttachmentTranslator.ObjectToContract(fromAttachment))
        .ToArray();

      return ncToSend;
    }
    #endregion

    #region Update NonconformanceFrom

    /// <summary>
    /// Applies the contract onto an existing Incident in place and returns the problems met along
    /// the way. to is passed by ref, but the method only changes the incident's properties and
    /// collections. A failed lookup is caught, recorded as an Error broken rule and leaves its
    /// target property as it was, so the caller must check the returned list to learn whether every
    /// value was applied. Values the contract leaves out generally leave the incident's matching
    /// property untouched instead of clearing it.
    /// </summary>
    internal IEnumerable<BrokenRule> UpdateObjectFromContract(
      ref OblaVo.Bacchus.BusinessObjects.Incidents.Incident to,
      IxteLin.Contracts.Data.NonConformance from
      )
    {
      // Filled only by failed resolver lookups, so an empty result means every requested name or
      // path resolved. Cost strings that fail to parse add nothing here.
      List<BrokenRule> aUpdateBrokenRules = new List<BrokenRule>();
      // A date sent as text wins over the DateTime form. Otherwise the DateTime is stored through
      // ToString(), which formats with the current culture. For example, with RaisedDate null and
      // RaisedDateTime set, the incident receives that value's culture-formatted text. With
      // neither one supplied, RaisedDate keeps its old value.
      if (from.RaisedDate != null)
      {
        to.RaisedDate = from.RaisedDate;
      }
      else if (from.RaisedDateTime.HasValue)
      {
        to.RaisedDate = from.RaisedDateTime.ToString();
      }

      // Uses the same precedence as the raised date: the text first, then the culture-formatted
      // DateTime, and otherwise the value stays unchanged.
      if (from.TargetDate != null)
      {
        to.TargetDate = from.TargetDate;
      }
      else if (from.TargetDateTime.HasValue)
      {
        to.TargetDate = from.TargetDateTime.ToString();
      }

      #region StatusID
      // An ID always takes precedence over a name. The name is resolved only when no ID is given.
      // Here the check is for null, not HasValue, because StatusID is a LorbeLiaDataType wrapper
      // rather than a nullable.
      if (from.StatusID != null)
      {
        to.StatusID = from.StatusID.Value;
      }
      else if (from.StatusName != null)
      {
        // Resolve from managed list
        try
        {
          // StatusName is tested only for null, so an empty string is still handed to the
          // resolver, which looks it up in the NonConformanceStatus list.
          to.StatusID = Resolver.GetID(ManagedListType.NonConformanceStatus, from.StatusName);
        }
        catch (System.Exception x)
        {
          // PropertyName receives the unresolved text itself, not the name of the property. For
          // example, an unknown status "Pending" yields a rule whose PropertyName is "Pending" and
          // whose Description is the exception message. StatusID keeps its previous value.
          aUpdateBrokenRules.Add(new BrokenRule()
          {
            Description = x.Message,
            Severity = BrokenRuleSeverity.Error,
            PropertyName = from.StatusName
          });
        }
      }
      #endregion

      #region OwnerPersonID
      // The owner and the fields below follow the status pattern with a nullable ID. A value in
      // OwnerPersonID wins; otherwise OwnerPersonName is looked up in the Person list, and a
      // failure is reported the same way.
      if (from.OwnerPersonID.HasValue)
      {
        to.OwnerPersonID = from.OwnerPersonID.Value;
      }
      else if (from.OwnerPersonName != null)
      {
        // Resolve from managed list
        try
        {
          to.OwnerPersonID = Resolver.GetID(ManagedListType.Person, from.OwnerPersonName);
        }
        catch (System.Exception x)
        {
          aUpdateBrokenRules.Add(new BrokenRule()
          {
            Description = x.Message,
            Severity = BrokenRuleSeverity.Error,
            PropertyName = from.OwnerPersonName
          });
        }
      }
      #endregion

      #region RaisingPersonID
      if (from.RaisingPersonID.HasValue)
      {
        to.RaisingPersonID = from.RaisingPersonID.Value;
      }
      else if (from.RaisingPersonName != null)
      {
        // Resolve from managed list
        try
        {
          to.RaisingPersonID = Resolver.GetID(ManagedListType.Person, from.RaisingPersonName);
        }
        catch (System.Exception x)
        {
          aUpdateBrokenRules.Add(new BrokenRule()
          {
            Description = x.Message,
            Severity = BrokenRuleSeverity.Error,
            PropertyName = from.RaisingPersonName
          });
        }
      }
      #endregion

      #region RaisingContactID
      // In this branch and several below, the name is tested with IsNullOrEmpty, so an empty name
      // is skipped instead of being sent to the resolver. The contact name is looked up in the
      // Person list.
      if (from.RaisingContactID.HasValue)
      {
        to.RaisingContactID = from.RaisingContactID.Value;
      }
      else if (!string.IsNullOrEmpty(from.RaisingContactName))
      {
        // Resolve from managed list
        try
        {
          to.RaisingContactID = Resolver.GetID(ManagedListType.Person, from.RaisingContactName);
        }
        catch (System.Exception x)
        {
          aUpdateBrokenRules.Add(new BrokenRule()
          {
            Description = x.Message,
            Severity = BrokenRuleSeverity.Error,
            PropertyName = from.RaisingContactName
          });
        }
      }
      #endregion

      #region RaisingCustomerID
      if (from.RaisingCustomerID.HasValue)
      {
        to.RaisingCustomerID = from.RaisingCustomerID.Value;
      }
      else if (!string.IsNullOrEmpty(from.RaisingCustomerPath))
      {
        // Resolve from managed list
        try
        {
          // The customer path is looked up by calculated path in the customer list.
          to.RaisingCustomerID = Resolver.GetID(ManagedListType.Customer, from.RaisingCustomerPath);
        }
        catch (System.Exception x)
        {
          aUpdateBrokenRules.Add(new BrokenRule()
          {
            Description = x.Message,
            Severity = BrokenRuleSeverity.Error,
            PropertyName = from.RaisingCustomerPath
          });
        }
      }
      #endregion

      #region SeverityID
      if (from.SeverityID.HasValue)
      {
        to.SeverityID = from.SeverityID.Value;
      }
      else if (from.SeverityName != null)
      {
        // Resolve from managed list
        try
        {
          to.SeverityID = Resolver.GetID(ManagedListType.NonConformanceSeverity, from.SeverityName);
        }
        catch (System.Exception x)
        {
          aUpdateBrokenRules.Add(new BrokenRule()
          {
            Description = x.Message,
            Severity = BrokenRuleSeverity.Error,
            PropertyName = from.SeverityName
          });
        }
      }
      #endregion

      #region RaisedAgainstDepartmentID
      // The department here, and the source type further down, arrive as paths rather than names.
      // They are resolved against the Department and NonConformanceSource lists respectively.
      if (from.RaisedAgainstDepartmentID.HasValue)
      {
        to.RaisedAgainstDepartmentID = from.RaisedAgainstDepartmentID.Value;
      }
      else if (from.RaisedAgainstDepartmentPath != null)
      {
        // Resolve from managed list
        try
        {
          to.RaisedAgainstDepartmentID = Resolver.GetID(ManagedListType.Department, from.RaisedAgainstDepartmentPath);
        }
        catch (System.Exception x)
        {
          aUpdateBrokenRules.Add(new BrokenRule()
          {
            Description = x.Message,
            Severity = BrokenRuleSeverity.Error,
            PropertyName = from.RaisedAgainstDepartmentPath
          });
        }
      }
      #endregion

      #region RaisedAgainstPersonID
      if (from.RaisedAgainstPersonID.HasValue)
      {
        to.RaisedAgainstPersonID = from.RaisedAgainstPersonID.Value;
      }
      else if (!string.IsNullOrEmpty(from.RaisedAgainstPersonName))
      {
        // Resolve from managed list
        try
        {
          to.RaisedAgainstPersonID = Resolver.GetID(ManagedListType.Person, from.RaisedAgainstPersonName);
        }
        catch (System.Exception x)
        {
          aUpdateBrokenRules.Add(new BrokenRule()
          {
            Description = x.Message,
            Severity = BrokenRuleSeverity.Error,
            PropertyName = from.RaisedAgainstPersonName
          });
        }
      }
      #endregion

      #region IncidentSourceTypeID
      if (from.IncidentSourceTypeID.HasValue)
      {
        to.IncidentSourceTypeID = from.IncidentSourceTypeID.Value;
      }
      else if (from.IncidentSourceTypePath != null)
      {
        // Resolve from managed list
        try
        {
          to.IncidentSourceTypeID = Resolver.GetID(ManagedListType.NonConformanceSource, from.IncidentSourceTypePath);
        }
        catch (System.Exception x)
        {
          aUpdateBrokenRules.Add(new BrokenRule()
          {
            Description = x.Message,
            Severity = BrokenRuleSeverity.Error,
            PropertyName = from.IncidentSourceTypePath
          });
        }
      }
      #endregion

      // Optional Fields
      if (from.Details != null)
      {
        // Details and Keywords are replaced whenever the contract sends a non-null value, so an
        // empty string overwrites them while null leaves them alone.
        to.Details = from.Details;
      }

      if (from.Keywords != null)
      {
        to.Keywords = from.Keywords;
      }

      #region Cost1
      decimal outCost1;
      // A numeric cost wins. Otherwise the text form is parsed with decimal.TryParse in the
      // current culture. A string that fails to parse is ignored, adds no broken rule and leaves
      // the cost unchanged. For example, Cost1 null with Cost1String "12.50" sets 12.50 where '.'
      // is the decimal separator, while "abc" changes nothing.
      if ((from.Cost1.HasValue) && from.Cost1.HasValue)
      {
        to.Cost1 = from.Cost1.Value;
      }
      else if (!string.IsNullOrEmpty(from.Cost1String) &&
        decimal.TryParse(from.Cost1String, out outCost1))
      {
        to.Cost1 = outCost1;
      }
      #endregion

      #region Cost2
      decimal outCost2;
      // Cost2 through Cost5 follow the same rule as Cost1.
      if ((from.Cost2.HasValue) && from.Cost2.HasValue)
      {
        to.Cost2 = from.Cost2.Value;
      }
      else if (!string.IsNullOrEmpty(from.Cost2String) &&
        decimal.TryParse(from.Cost2String, out outCost2))
      {
        to.Cost2 = outCost2;
      }
      #endregion

      #region Cost3
      decimal outCost3;
      if ((from.Cost3.HasValue) && from.Cost3.HasValue)
      {
        to.Cost3 = from.Cost3.Value;
      }
      else if (!string.IsNullOrEmpty(from.Cost3String) &&
        decimal.TryParse(from.Cost3String, out outCost3))
      {
        to.Cost3 = outCost3;
      }
      #endregion

      #region Cost4
      decimal outCost4;
      if ((from.Cost4.HasValue) && from.Cost4.HasValue)
      {
        to.Cost4 = from.Cost4.Value;
      }
      else if (!string.IsNullOrEmpty(from.Cost4String) &&
        decimal.TryParse(from.Cost4String, out outCost4))
      {
        to.Cost4 = outCost4;
      }
      #endregion

      #region Cost5
      decimal outCost5;
      if ((from.Cost5.HasValue) && from.Cost5.HasValue)
      {
        to.Cost5 = from.Cost5.Value;
      }
      else if (!string.IsNullOrEmpty(from.Cost5String) &&
        decimal.TryParse(from.Cost5String, out outCost5))
      {
        to.Cost5 = outCost5;
      }
      #endregion

      #region Times
      // The times have no text form, so each is written only when present and is otherwise left
      // unchanged.
      if ((from.Time1.HasValue) && from.Time1.HasValue)
      {
        to.Time1 = from.Time1.Value;
      }

      if ((from.Time2.HasValue) && from.Time2.HasValue)
      {
        to.Time2 = from.Time2.Value;
      }

      if ((from.Time3.HasValue) && from.Time3.HasValue)
      {
        to.Time3 = from.Time3.Value;
      }

      if ((from.Time4.HasValue) && from.Time4.HasValue)
      {
        to.Time4 = from.Time4.Value;
      }

      if ((from.Time5.HasValue) && from.Time5.HasValue)
      {
        to.Time5 = from.Time5.Value;
      }
      #endregion

      #region Sums
      // This method copies the totals as sent and does not itself add up the individual costs or
      // times.
      if ((from.TotalCost.HasValue) && from.TotalCost.HasValue)
      {
        to.TotalCost = from.TotalCost.Value;
      }

      if ((from.TotalTime.HasValue) && from.TotalTime.HasValue)
      {
        to.TotalTime = from.TotalTime.Value;
      }
      #endregion

      #region User Defined Fields
      // A user-defined field ID wins. Otherwise a non-empty path is copied onto the incident as
      // text without going through the resolver, unlike the named lookups above.
      if ((from.UserDefinedField1ID.HasValue) && from.UserDefinedField1ID.HasValue)
      {
        to.UserDefinedField1ID = from.UserDefinedField1ID.Value;
      }
      else if (!string.IsNullOrEmpty(from.UserDefinedField1Path))
      {
        to.UserDefinedField1Path = from.UserDefinedField1Path;
      }

      if ((from.UserDefinedField2ID.HasValue) && from.UserDefinedField2ID.HasValue)
      {
        to.UserDefinedField2ID = from.UserDefinedField2ID.Value;
      }
      else if (!string.IsNullOrEmpty(from.UserDefinedField2Path))
      {
        to.UserDefinedField2Path = from.UserDefinedField2Path;
      }

      if (!string.IsNullOrEmpty(from.UserDefinedField3))
      {
        to.UserDefinedField3 = from.UserDefinedField3;
      }

      // Assigned after the text check, so when both UserDefinedField3 and
      // UserDefinedField3DateTime are sent, the date's culture-formatted text is what remains.
      // Field 4 below works the same way.
      if ((from.UserDefinedField3DateTime.HasValue) && from.UserDefinedField3DateTime.HasValue)
      {
        to.UserDefinedField3 = from.UserDefinedField3DateTime.ToString();
      }

      if (!string.IsNullOrEmpty(from.UserDefinedField4))
      {
        to.UserDefinedField4 = from.UserDefinedField4;
      }

      if ((from.UserDefinedField4DateTime.HasValue) && from.UserDefinedField4DateTime.HasValue)
      {
        to.UserDefinedField4 = from.UserDefinedField4DateTime.ToString();
      }

      // Fields 5 and 6 hold people. The ID wins; otherwise a non-empty name is resolved in the
      // Person list, and a failure is reported like the lookups above.
      if ((from.UserDefinedField5PersonID.HasValue) && from.UserDefinedField5PersonID.HasValue)
      {
        to.UserDefinedField5PersonID = from.UserDefinedField5PersonID.Value;
      }
      else if (!string.IsNullOrEmpty(from.UserDefinedField5PersonName))
      {
        // Resolve from managed list
        try
        {
          to.UserDefinedField5PersonID = Resolver.GetID(ManagedListType.Person, from.UserDefinedField5PersonName);
        }
        catch (System.Exception x)
        {
          aUpdateBrokenRules.Add(new BrokenRule()
          {
            Description = x.Message,
            Severity = BrokenRuleSeverity.Error,
            PropertyName = from.UserDefinedField5PersonName
          });
        }
      }

      if ((from.UserDefinedField6PersonID.HasValue) && from.UserDefinedField6PersonID.HasValue)
      {
        to.UserDefinedField6PersonID = from.UserDefinedField6PersonID.Value;
      }
      else if (!string.IsNullOrEmpty(from.UserDefinedField6PersonName))
      {
        // Resolve from managed list
        try
        {
          to.UserDefinedField6PersonID = Resolver.GetID(ManagedListType.Person, from.UserDefinedField6PersonName);
        }
        catch (System.Exception x)
        {
          aUpdateBrokenRules.Add(new BrokenRule()
          {
            Description = x.Message,
            Severity = BrokenRuleSeverity.Error,
            PropertyName = from.UserDefinedField6PersonName
          });
        }
      }

      // Fields 7 and 8 are assigned with no presence check, so whatever the contract holds
      // replaces the incident's current value.
      to.UserDefinedField7 = from.UserDefinedField7;
      to.UserDefinedField8 = from.UserDefinedField8;
      #endregion

      // Update Collections
      #region BatchesCollection
      // This adds batches that are not yet present but does not update or delete existing items
      // It will only run if the collection isn't none
      if (from.BatchesCollection != null && from.BatchesCollection.Any())
      {
        // Go through each available item from the contract
        foreach (IxteLin.Contracts.Data.NonConformanceBatch fromBatch in
          from.BatchesCollection)
        {
          // If there is no matching batch in the BO
          if (
            !to.BatchesCollection
            // Cast so we can use Linq
            .OfType<OblaVo.Bacchus.BusinessObjects.Incidents.Batch>()
            // Look for a batch with the same work order number and customer reference
            .Any(b1 =>
              b1.WorkOrderNumberID == fromBatch.WorkOrderNumberID &&
              b1.CustomerReferenceName == fromBatch.CustomerReferenceName
              )
            )
          {
            // Add a new batch to the new non conformance object
            OblaVo.Bacchus.BusinessObjects.Incidents.Batch bo = to.BatchesCollection.AddNewBatch();
            // Copy over everything from the contract
            NonConformanceBatchTranslator.UpdateObjectFromContract(ref bo, fromBatch);
          }
        }
      }
      #endregion

      // The list holds only lookup failures from the property section; the batch additions put
      // nothing into it.
      return aUpdateBrokenRules;
    }

    #endregion
  }
}
