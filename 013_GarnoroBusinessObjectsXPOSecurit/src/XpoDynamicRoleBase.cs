/*
 * Base for roles whose filter criterion is built at run time. SetPermission stores the permission
 * and creates the translator from its state definition. UpdateCriteria then fills the criterion
 * that GetCriteria returns, taking a ready CriteriaOperator from GetCriteriaOperator first and
 * otherwise converting the LINQ expression from GetCriteriaExpression through XPQuery.
 */
namespace Garnoro.BusinessObjects.XPO.Security
{
    using System;
    using System.Linq.Expressions;

    using DevExpress.Data.Filtering;
    using DevExpress.Xpo;

    using OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities;
    using OblaVo.Bacchus.Xpo.Common;

    public abstract class XpoDynamicRoleBase<T, TU>
        : XpoRoleBase<TU>, IDynamicRoleBase<T, TU>
        where T : IXpoBase
        where TU : IConditionalTranslator
    {
        private CriteriaOperator mCriteria;

        /// <summary>
        /// The translator starts as default(TU) and is set only by SetPermission.
        /// </summary>
        protected XpoDynamicRoleBase(DynamicRoleEnum role)
            : base(default(TU))
        {
            this.Role = role;
        }

        public void SetPermission(IPermission permission, IConditionalLookup conditionalLookup)
        {
            this.Permission = permission;
            this.ConditionalTranslator = CreateTranslator(this.Permission.StateDef, conditionalLookup);
        }

        private static TU CreateTranslator(string stateDef, IConditionalLookup conditionalLookup)
        {
            // TU needs a public constructor taking a string and an IConditionalLookup; otherwise
            // Activator throws MissingMethodException.
            return (TU)Activator.CreateInstance(typeof(TU), new object[] { stateDef, conditionalLookup });
        }

        protected override CriteriaOperator GetCriteria()
        {
            return this.mCriteria;
        }

        public void UpdateCriteria(Session session)
        {
            var criteriaOperator = this.GetCriteriaOperator();
            if (criteriaOperator != null)
            {
                this.mCriteria = criteriaOperator;
                return;
            }

            var criteriaExpression = this.GetCriteriaExpression(session);
            // When both sources give null, the criterion from an earlier call is kept, and it
            // stays null if none has been set.
            if (criteriaExpression == null)
                return;

            this.mCriteria = new XPQuery<T>(session).TransformExpression(criteriaExpression);
        }

        protected virtual CriteriaOperator GetCriteriaOperator()
        {
            return null;
        }

        public virtual Expression<Func<T, bool>> GetCriteriaExpression(Session session)
        {
            return null;
        }

        public DynamicRoleEnum Role { get; private set; }
        public int CurrentUserID { get; set; }
    }
}
