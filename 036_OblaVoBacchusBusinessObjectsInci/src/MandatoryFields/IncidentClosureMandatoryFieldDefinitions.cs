/*
 * Describes which Incident fields can be required before a record is closed, keyed by numeric
 * field ID. Each of the 13 IDs maps through GetExpressionForFieldID to a lambda that selects one
 * Incident property. IncidentMandatoryFieldHelper uses that lambda to get the property name, and
 * the name then feeds the field's identifier and description text.
 * GetIncidentClosureMandatoryFieldDefinitions builds one IncidentMandatoryField per ID and wraps
 * them in a read-only collection. Adding a field means adding an expression, an ID constant, a
 * switch case and a list entry together.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace OblaVo.Bacchus.BusinessObjects.Incidents.MandatoryFields
{
    /// <summary>
    /// Read-only list of every closure field definition; callers can enumerate it but cannot add or
    /// remove entries.
    /// </summary>
    public class IncidentClosureMandatoryFieldDefinitions : ReadOnlyCollection<IncidentMandatoryField>
    {
        #region Expressions

        /// <summary>
        /// Each lambda is only used as an expression tree to find a property name and is never
        /// compiled here, so the selected member must be a plain Incident property.
        /// </summary>
        public static readonly Expression<Func<Incident, object>> AreaOfStandardFieldExpression = p => p.RaisedAgainstAreaOfStandardID;
        public static readonly Expression<Func<Incident, object>> CustomerFieldExpression = p => p.RaisingCustomerID;
        public static readonly Expression<Func<Incident, object>> DepartmentFieldExpression = p => p.RaisedAgainstDepartmentID;
        public static readonly Expression<Func<Incident, object>> DocumentFieldExpression = p => p.AssociatedDocumentID; 
        public static readonly Expression<Func<Incident, object>> FaultCategoryFieldExpression = p => p.FaultCategoryID; 
        public static readonly Expression<Func<Incident, object>> ProcessFieldExpression = p => p.RaisedAgainstProcessID; 
        public static readonly Expression<Func<Incident, object>> ProductServiceFieldExpression = p => p.RaisedAgainstProductServiceID; 
        public static readonly Expression<Func<Incident, object>> RootCauseFieldExpression = p => p.RootCauseID; 
        public static readonly Expression<Func<Incident, object>> SeverityFieldExpression = p => p.SeverityID;
        public static readonly Expression<Func<Incident, object>> SupplierFieldExpression = p => p.RaisedAgainstSupplierID;
        public static readonly Expression<Func<Incident, object>> UserDefinedField1Expression = p => p.UserDefinedField1ID;
        public static readonly Expression<Func<Incident, object>> UserDefinedField2Expression = p => p.UserDefinedField2ID;
        public static readonly Expression<Func<Incident, object>> ResolutionFieldExpression = p => p.ResolutionID;

        #endregion

        #region Referenced Fields IDs
        /// <summary>
        /// These values are the IncidentPropertyID stored for a mandatory field, so renumbering one
        /// breaks the mapping for rows already saved.
        /// </summary>
        public const int AreaOfStandardFieldID = 1;
        public const int CustomerFieldID = 2;
        public const int DepartmentFieldID = 3;
        public const int DocumentFieldID = 4;
        public const int FaultCategoryFieldID = 5;
        public const int ProcessFieldID = 6;
        public const int ProductServiceFieldID = 7;
        public const int RootCauseFieldID = 8;
        public const int SeverityFieldID = 9;
        public const int SupplierFieldID = 10;
        public const int UserDefinedField1ID = 11;
        public const int UserDefinedField2ID = 12;
        public const int ResolutionFieldID = 13;
        #endregion

        /// <summary>
        /// Protected, so outside code gets an instance only through
        /// GetIncidentClosureMandatoryFieldDefinitions or a subclass.
        /// </summary>
        protected IncidentClosureMandatoryFieldDefinitions(IList<IncidentMandatoryField> list) : base(list)
        {
            
        }

        public static Expression<Func<Incident, object>> GetExpressionForFieldID(int id)
        {
            // Maps an ID to its selector, for example 9 returns SeverityFieldExpression, which
            // selects SeverityID.
            switch (id)
            {
                case AreaOfStandardFieldID: return AreaOfStandardFieldExpression;

                case CustomerFieldID: return CustomerFieldExpression;

                case DepartmentFieldID: return DepartmentFieldExpression;

                case DocumentFieldID: return DocumentFieldExpression;

                case FaultCategoryFieldID : return FaultCategoryFieldExpression;

                case ProcessFieldID: return ProcessFieldExpression;

                case ProductServiceFieldID: return ProductServiceFieldExpression;

                case ResolutionFieldID: return ResolutionFieldExpression;

                case RootCauseFieldID: return RootCauseFieldExpression;

                case SeverityFieldID: return SeverityFieldExpression;

                case SupplierFieldID: return SupplierFieldExpression;

                case UserDefinedField1ID: return UserDefinedField1Expression;

                case UserDefinedField2ID: return UserDefinedField2Expression;
            }
            // Any ID outside 1 to 13, such as 0 or 14, falls through the switch and returns null.
            return null;
        }

        public static IncidentClosureMandatoryFieldDefinitions GetIncidentClosureMandatoryFieldDefinitions()
        {
            // The list is in this written order, not ID order: ResolutionFieldID (13) comes
            // seventh, between ProcessFieldID (6) and ProductServiceFieldID (7).
            var fields = new List<IncidentMandatoryField>()
            { 
                GetMandatoryField(AreaOfStandardFieldID),
                GetMandatoryField(CustomerFieldID),
                GetMandatoryField(DepartmentFieldID),
                GetMandatoryField(DocumentFieldID),
                GetMandatoryField(FaultCategoryFieldID),
                GetMandatoryField(ProcessFieldID),
                GetMandatoryField(ResolutionFieldID),
                GetMandatoryField(ProductServiceFieldID),
                GetMandatoryField(RootCauseFieldID),
                GetMandatoryField(SeverityFieldID),
                GetMandatoryField(SupplierFieldID),
                GetMandatoryField(UserDefinedField1ID),
                GetMandatoryField(UserDefinedField2ID)   
            };
            return new IncidentClosureMandatoryFieldDefinitions(fields);
            
        }

        private static IncidentMandatoryField GetMandatoryField(int fieldID)
        {
            // Delegates to the helper, which calls
            // IncidentMandatoryField.NewIncidentMandatoryField, so each definition gets its
            // property name, identifier and description at creation.
            return IncidentMandatoryFieldHelper.NewIncidentMandatoryField(fieldID);
        }
    }
}
