/*
 * Converts one form layout entry into an OccurrenceReportFormItem contract. ItemFromLayoutInfo
 * copies the fields every entry shares, then chooses an update by the entry's TypeName. Groups and
 * empty-space items take their control type from layout flags alone. Control items also take
 * labels, list data, validators and a control type from the UIElement whose ElementName equals the
 * entry's Name.
 */
using OblaVo.Bacchus.BusinessObjects.Occurrences;
using IxteLin.Contracts.Data;
using IxteLin.Core.Utils.FormLayout;
using System;
using System.Linq;

namespace IxteLin.Core.EntityTranslators
{
    public class OccurrenceReportFormItemTranslator
    {
        private const string NumericDataType = "numeric";

        /// <summary>
        /// Type names other than the three handled leave ControlType at its default. A
        /// LayoutControlItem with no UIElement of the same name makes First throw
        /// InvalidOperationException.
        /// </summary>
        public static OccurrenceReportFormItem ItemFromLayoutInfo(LayoutXmlStruct layoutInfo, UIElementList elements)
        {
            var item = new OccurrenceReportFormItem
            {
                ElementID = layoutInfo.Name,
                ParentElementID = layoutInfo.ParentName,
                Caption = layoutInfo.Caption,
                CaptionVisible = layoutInfo.TextVisible
            };

            switch (layoutInfo.TypeName)
            {
                case "LayoutControlItem":
                    UpdateControlItemFields(item, layoutInfo, elements.First(e => e.ElementName == layoutInfo.Name));
                    break;
                case "LayoutGroup":
                    UpdateGroupItemFields(item, layoutInfo);
                    break;
                case "EmptySpaceItem":
                    UpdateEmptySpaceItemFields(item, layoutInfo);
                    break;
            }

            return item;
        }

        private static void UpdateGroupItemFields(OccurrenceReportFormItem item, LayoutXmlStruct layoutInfo)
        {
            // With an expand button, the group's Expanded flag picks its initial state. Without
            // the button, the group is marked non-collapsible whatever Expanded says.
            if (layoutInfo.ExpandButtonVisible)
            {
                item.ControlType = layoutInfo.Expanded
                    ? OccurrenceReportFormItemControlType.ExpandedGroup
                    : OccurrenceReportFormItemControlType.CollapsedGroup;
            }
            else
            {
                item.ControlType = OccurrenceReportFormItemControlType.NonCollapsibleGroup;
            }
        }

        private static void UpdateEmptySpaceItemFields(OccurrenceReportFormItem item, LayoutXmlStruct layoutInfo)
        {
            // Visible text makes the empty space a spacer that carries a label.
            item.ControlType = layoutInfo.TextVisible
                ? OccurrenceReportFormItemControlType.LabelSpacer
                : OccurrenceReportFormItemControlType.EmptySpacer;
        }

        private static void UpdateControlItemFields(OccurrenceReportFormItem item, LayoutXmlStruct layoutInfo, UIElement element)
        {
            // The layout caption takes precedence, and the element's DefaultLabel is used only
            // when that caption is null or empty.
            if (String.IsNullOrEmpty(item.Caption))
            {
                item.Caption = element.DefaultLabel;
            }

            item.Prefix = element.Prefix;
            item.Suffix = element.Suffix;
            item.DefaultValue = element.DefaultValue;
            item.Tooltip = element.Tooltip;
            item.FixedListItems = element.ListItems;
            // A ListID below 1 means the element has no reference list, so the contract gets null
            // instead of 0 or a negative number.
            item.ReferenceListID = element.ListID >= 1 ? element.ListID : (int?) null;
            item.ReferenceListName = element.ListName;
            item.ControlType = GetControlType(element.ControlType, element.IsMultiSelect, element.DataType);

            item.OfficeUseOnly = element.OfficeUseOnly;

            // Validators are loaded on demand only when the element reports having some and none
            // are loaded yet. Each loaded validator is mapped through ValidatorTranslator, and the
            // array stays null when no collection exists.
            if (element.HasValidators && element.ValidatorCollection == null)
            {
                element.LoadValidatorCollection();
            }
            item.Validators = element.ValidatorCollection == null ? null :
                element.ValidatorCollection.Select(validator => ValidatorTranslator.ObjectToContract(validator)).ToArray();
        }

        private static OccurrenceReportFormItemControlType GetControlType(string controlType, bool multiSelectAllowed, string dataType)
        {
            // TextEdit becomes NumericText only when dataType equals "numeric" exactly, case
            // included. CheckArray splits on multiSelectAllowed, three lookup editors share
            // SearchList, and any unlisted name throws ArgumentOutOfRangeException out of
            // ItemFromLayoutInfo.
            switch (controlType)
            {
                case "TextEdit":
                    return dataType.Equals(NumericDataType) ? OccurrenceReportFormItemControlType.NumericText : OccurrenceReportFormItemControlType.Text;
                case "SpinEdit":
                    return OccurrenceReportFormItemControlType.Number;
                case "MemoEdit":
                    return OccurrenceReportFormItemControlType.MemoText;
                case "DateEdit":
                    return OccurrenceReportFormItemControlType.Date;
                case "TimeEdit":
                    return OccurrenceReportFormItemControlType.Time;
                case "DateTimeEdit":
                    return OccurrenceReportFormItemControlType.DateTime;
                case "CheckEdit":
                    return OccurrenceReportFormItemControlType.YesNo;
                case "CheckArray":
                    return multiSelectAllowed ? OccurrenceReportFormItemControlType.MultiCheckList : OccurrenceReportFormItemControlType.SingleCheckList;
                case "ComboBoxEdit":
                    return OccurrenceReportFormItemControlType.ComboList;
                case "TreeViewLookupEdit":
                case "SearchTreeViewLookupEdit":
                case "SearchEdit":
                    return OccurrenceReportFormItemControlType.SearchList;
                case "MultiSelectListEdit":
                    return OccurrenceReportFormItemControlType.MultiSelectList;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
