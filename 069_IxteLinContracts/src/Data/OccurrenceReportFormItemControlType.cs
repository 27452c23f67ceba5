/*
 * Names the control type of each occurrence report form item, numbered 0 to 17, with one unmarked
 * alias for each of the 18 values.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public enum OccurrenceReportFormItemControlType
	{
		/// <summary>
		/// Group is 0, so an unset control type reads as Group.
		/// </summary>
		[EnumMember]
		Group = 0,
		[EnumMember]
		ExpandableGroupExpanded = 1,
		[EnumMember]
		ExpandableGroupCollapsed = 2,
		[EnumMember]
		Label = 3,
		[EnumMember]
		Spacer = 4,
		[EnumMember]
		TextEdit = 5,
		[EnumMember]
		MemoEdit = 6,
		[EnumMember]
		SpinEdit = 7,
		[EnumMember]
		DateEdit = 8,
		[EnumMember]
		TimeEdit = 9,
		[EnumMember]
		DateTimeEdit = 10,
		[EnumMember]
		CheckEdit = 11,
		[EnumMember]
		CheckGroup = 12,
		[EnumMember]
		RadioGroup = 13,
		[EnumMember]
		SingleSelectFixedList = 14,
		[EnumMember]
		SingleSelectReferenceList = 15,
		[EnumMember]
		MultiSelectReferenceList = 16,
		[EnumMember]
		NumericTextEdit = 17,
		/// <summary>
		/// Aliases are not contract members; each equals one marked value, so serializing an alias
		/// writes that member's name, for example YesNo goes out as CheckEdit.
		/// </summary>
		NonCollapsibleGroup = Group,
		ExpandedGroup = ExpandableGroupExpanded,
		CollapsedGroup = ExpandableGroupCollapsed,
		LabelSpacer = Label,
		EmptySpacer = Spacer,
		Text = TextEdit,
		MemoText = MemoEdit,
		Number = SpinEdit,
		Date = DateEdit,
		Time = TimeEdit,
		DateTime = DateTimeEdit,
		YesNo = CheckEdit,
		MultiCheckList = CheckGroup,
		SingleCheckList = RadioGroup,
		ComboList = SingleSelectFixedList,
		SearchList = SingleSelectReferenceList,
		MultiSelectList = MultiSelectReferenceList,
		NumericText = NumericTextEdit
	}
}
