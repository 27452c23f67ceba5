/*
 * Flattens an AuditIncidentFinding business object into a NonConformanceFinding contract in a
 * single step, in one direction only. Most fields carry across with their type unchanged. Cost1 to
 * Cost5 and TotalCost are turned into text with ToString, while Time1 to Time5 and TotalTime keep
 * their original types. Related people, departments, suppliers, categories and standards come
 * across as the names and paths the business object already holds, so no lookups or further
 * translators are used here.
 */
namespace IxteLin.Core.EntityTranslators
{
    using IxteLin.Contracts.Data;
    using OblaVo.Bacchus.BusinessObjects.Audits;

    /// <summary>
    /// This class has no UpdateObjectFromContract, so no contract values flow back into the finding
    /// through it.
    /// </summary>
    public class AuditNonConformanceFindingTranslator
    {
        /// <summary>
        /// The finding passed in must not be null, because its properties are read straight away
        /// with no check.
        /// </summary>
        public static NonConformanceFinding ObjectToContract(AuditIncidentFinding bo)
        {
                // AuditFindingType is converted by a numeric cast, so the contract enum must keep
                // the business enum's values; a value with no matching name still casts without
                // error. The cost fields become strings through ToString, so their text follows
                // that type's default formatting, and any caller that needs to do arithmetic has
                // to parse them back.
                NonConformanceFinding contract = new IxteLin.Contracts.Data.NonConformanceFinding()
                {
                    AuditFindingType = (IxteLin.Contracts.Data.AuditFindingType)bo.AuditFindingType,
                    AuditTitle = bo.AuditTitle, 
                    CanClose = bo.CanClose, 
                    ClosedByPersonName = bo.ClosedByPersonName, 
                    ClosedDate = bo.ClosedDate, 
                    Cost1String = bo.Cost1.ToString(), 
                    Cost2String = bo.Cost2.ToString(), 
                    Cost3String = bo.Cost3.ToString(), 
                    Cost4String = bo.Cost4.ToString(), 
                    Cost5String = bo.Cost5.ToString(), 
                    CurrencyName = bo.CurrencyName, 
                    CurrencySymbol = bo.CurrencySymbol, 
                    DeleteIncident = bo.DeleteIncident, 
                    Details = bo.Details, 
                    DurationUnitName = bo.DurationUnitName, 
                    FaultCategoryPath = bo.FaultCategoryPath, 
                    FriendlyName = bo.FriendlyName, 
                    ID = bo.ID, 
                    Keywords = bo.Keywords, 
                    Number = bo.Number, 
                    OccurrenceIncidentID = bo.OccurrenceIncidentID, 
                    OwnerPersonID = bo.OwnerPersonID, 
                    OwnerPersonName = bo.OwnerPersonName, 
                    RaisedAgainst = bo.RaisedAgainst, 
                    RaisedAgainstAreaOfStandardPath = bo.RaisedAgainstAreaOfStandardPath, 
                    RaisedAgainstDepartmentPath = bo.RaisedAgainstDepartmentPath, 
                    RaisedAgainstName = bo.RaisedAgainstName, 
                    RaisedAgainstPersonName = bo.RaisedAgainstPersonName, 
                    RaisedAgainstProcessDescription = bo.RaisedAgainstProcessDescription, 
                    RaisedAgainstProductServiceDescription = bo.RaisedAgainstProductServiceDescription, 
                    RaisedAgainstRevisionTitle = bo.RaisedAgainstRevisionTitle, 
                    RaisedAgainstSupplierPath = bo.RaisedAgainstSupplierPath, 
                    RaisedDate = bo.RaisedDate, 
                    RaisingContactName = bo.RaisingContactName, 
                    RaisingCustomerPath = bo.RaisingCustomerPath, 
                    RaisingName = bo.RaisingName, 
                    RaisingPersonName = bo.RaisingPersonName, 
                    RecordedByPersonName = bo.RecordedByPersonName, 
                    ResolutionPath = bo.ResolutionPath, 
                    RootCausePath = bo.RootCausePath, 
                    SeverityName = bo.SeverityName, 
                    Status = bo.Status, 
                    StatusID = bo.StatusID, 
                    StatusName = bo.StatusName, 
                    TargetDate = bo.TargetDate, 
                    Time1 = bo.Time1, 
                    Time2 = bo.Time2, 
                    Time3 = bo.Time3, 
                    Time4 = bo.Time4, 
                    Time5 = bo.Time5, 
                    TotalCostString = bo.TotalCost.ToString(), 
                    TotalTime = bo.TotalTime, 
                    Type = bo.Type, 
                    UserDefinedField1Path = bo.UserDefinedField1Path, 
                    UserDefinedField2Path = bo.UserDefinedField2Path, 
                    UserDefinedField3 = bo.UserDefinedField3, 
                    UserDefinedField4 = bo.UserDefinedField4, 
                    UserDefinedField5PersonName = bo.UserDefinedField5PersonName, 
                    UserDefinedField6PersonName = bo.UserDefinedField6PersonName, 
                    UserDefinedField7 = bo.UserDefinedField7, 
                    UserDefinedField8 = bo.UserDefinedField8
                };

                return contract;
        }
    }
}
