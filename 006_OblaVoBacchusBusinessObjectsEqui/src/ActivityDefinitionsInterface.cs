/*
 * Declares a flags enum of equipment action subtypes, and an interface for objects that expose
 * activity definitions and can load their history.
 */
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Equipment;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	[System.Flags]
	public enum EquipmentActionSubTypes
	{
		ActivityPerformedSignature = 1
	}

	public interface ISupportActivityDefinitions
	{
		ActivityDefinitionsCollection ActivityDefinitions { get; }
		void LoadHistory();
	}
}
