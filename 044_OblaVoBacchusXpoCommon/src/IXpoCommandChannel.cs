/*
 * WCF service contract that sends a named XPO command with an untyped argument and returns an
 * OperationResult-wrapped reply.
 */
using System.ServiceModel;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Helpers;

namespace OblaVo.Bacchus.Xpo.Common
{
	/// <summary>
	/// Because the argument and result are typed as object, the XML serializer has to be told which
	/// concrete types can travel. This list registers XPO select results, query helpers, parameters
	/// and criteria operand types.
	/// </summary>
	[XmlSerializerFormat]
	[ServiceKnownType(typeof(SelectedData))]
	[ServiceKnownType(typeof(SelectStatementResult))]
	[ServiceKnownType(typeof(SelectStatementResultRow))]
	[ServiceKnownType(typeof(CommandChannelHelper.SprocQuery))]
	[ServiceKnownType(typeof(CommandChannelHelper.SqlQuery))]
	[ServiceKnownType(typeof(ParameterValue))]
	[ServiceKnownType(typeof(SprocParameter))]
	[ServiceKnownType(typeof(DevExpress.Data.Filtering.ConstantValue))]
	[ServiceKnownType(typeof(DevExpress.Data.Filtering.OperandParameter))]
	[ServiceKnownType(typeof(DevExpress.Data.Filtering.OperandValue))]
	[ServiceContract]
	public interface IXpoCommandChannel
	{
		[OperationContract]
		OperationResult<object> Do(string command, object args);
	}
}
