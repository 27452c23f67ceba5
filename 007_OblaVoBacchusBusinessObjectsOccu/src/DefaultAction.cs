namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    using System;
    using System.Data.SqlClient;
    using OblaVo.Bacchus.BusinessObjects.Core;
    using Csla;
    using Csla.Data;
    using OblaVo.Bacchus.Core.Components;
    using OblaVo.Bacchus.Security.Common;
	using OblaVo.ActiveObjects;
    using OblaVo.Bacchus.BusinessObjects.Security;
    using OblaVo.Bacchus.BusinessObjects.CommonTypes;
    using OblaVo.QueryBuilder;

    /// <summary>
    /// Default occurrence action.
    /// </summary>
    [Serializable]
    public class DefaultAction : ManagedListItemBase<DefaultAction>
    {
        #region Constructors
        /// <summary>
        /// Constructor for DefaultAction object.
        /// </summary>
        private DefaultAction()
            : base(false)
        {
            // New ID assigned at construction; fetched objects later overwrite it from the reader.
            this.SetID(NewID);
        }

        #endregion // Constructors

        #region Factory Methods

        /// <summary>
        /// Factory method - creates a new object
        /// </summary>
        /// <returns>a new DefaultAction instance</returns>
        public static DefaultAction NewDefaultAction()
        {
            return new DefaultAction();
        }

        /// <summary>
        /// Loads a DefaultAction object.
        /// </summary>
        /// <param name="id">Id of DefaultAction object to retrieve.</param>
        /// <returns>A reference to the fetched DefaultAction object.</returns>
        public static DefaultAction GetDefaultAction(int id)
        {
            return Session.Instance().GetObject(new DefaultCriteria(id, typeof(DefaultAction))) as DefaultAction;
        }

        /// <summary>
        /// Loads a DefaultAction object from a data reader.
        /// </summary>
        /// <param name="reader">Data reader</param>
        /// <returns>A reference to the fetched DefaultAction object.</returns>
        internal static DefaultAction GetDefaultAction(SafeDataReader reader)
        {
            DefaultAction action = new DefaultAction();
            // False matches the non-text-based read used for list population.
            action.Fetch(reader, false);
            return action;
        }

        /// <summary>
        /// Gets a field collection representing this object's properties.
        /// </summary>
        /// <returns>the fields for this object</returns>
        public static FieldCollection GetSelectProperties()
        {
            // False requests the flat field set without a parent column.
            return DefaultAction.GetSelectProperties(typeof(DefaultAction).Name, false);
        }

        #endregion // Factory Methods

        #region Authorization Rules

        protected override void ApplySecurity()
        {
            // View access is always granted for default actions.
            mCanView = true;
        }

        #endregion //Authorization Rules

        #region ManagedListItemBase Implementation

        public override bool IsHierarchical
        {
            get
            {
                return false;
            }
        }

        #endregion //ManagedListItemBase Implementation

        #region ManagableObjectBase Implementation

        protected override SecurableObjectType ObjectType
        {
            get
            {
                return SecurableObjectType.DefaultAction;
            }
        }

        protected override ModuleKey Module
        {
            get
            {
                // The same module as the risk assessment action list that holds these items.
                return ModuleKey.RiskAssessment;
            }
        }

        #endregion //ManagableObjectBase Implementation
    }
}
