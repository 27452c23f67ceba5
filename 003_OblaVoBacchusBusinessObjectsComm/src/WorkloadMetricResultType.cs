/*
 * Serializable result shapes simple, simple group and complex group, implicitly numbered 0 to 2.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable]
	public enum WorkloadMetricResultType
	{
		Simple,
		SimpleGroup,
		ComplexGroup,
	}
}
