/*
 * Bit flags naming modules that can be combined. For example, Audit | Supplier is 2 + 8 = 10.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Common
{

	[Flags()]
	public enum IncidentWizardTemplateModule {None=0,CAPA=1,Audit=2,Customer=4,Supplier=8,ImprovementIdeas=16,Equipment=32,Incidents=64}

}
