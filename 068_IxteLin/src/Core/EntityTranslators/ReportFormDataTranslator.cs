/*
 * Builds report form data for the service contract, made of header fields, a tree of layout items
 * parsed from the form's layout XML, and the form's data fields. ObjectToContract reports problems
 * through the Errors array instead of throwing. ParseLayoutInfo builds the tree recursively by
 * linking each layout entry to the entries that name it as their parent. GetFormDataFields fills
 * the supplied element list from the form before converting its elements.
 */
using System;
using System.Collections.Generic;
using CData = OblaVo.Bacchus.BusinessObjects.Occurrences;
using Contract = IxteLin.Contracts.Data;
using OblaVo.Bacchus.BusinessObjects.Occurrences;
using IxteLin.Core.Utils.FormLayout;
using System.Linq;                              // Required for Lambda Extensions
using IxteLin.Core.Resources;
using IxteLin.Contracts.Contracts.Data;

namespace IxteLin.Core.EntityTranslators
{
    public class ReportFormDataTranslator
    {
        internal static OccurrenceReportFormData ObjectToContract(CData.ReportForm reportForm, CData.UIElementList elements)
        {
            var toData = new OccurrenceReportFormData
            {
                ReportFormID = reportForm.ID,
                ReportFormName = reportForm.FormName,
                ReportFormDescription = reportForm.Description,
                Version = reportForm.Version.ToString(System.Globalization.CultureInfo.InvariantCulture),
                IsActive = reportForm.IsActive,
                IsArchived = reportForm.Archived
            };

            // An ID below 1 or a version of 0 returns only the header fields plus one error, and
            // layout parsing is skipped.
            if (reportForm.ID < 1 || reportForm.Version == 0)
            {
                toData.Errors = new string[]
                        {
                            string.Format(
                     ErrorStrings.FormIDNotFoundError, reportForm.ID
                    )
                        };
                return toData;
            }

            // Parsing failures map to an invalid-layout message or, for any other exception, an
            // unknown-error message; in both cases RootFormItem stays unset.
            try
            {
                toData.RootFormItem = ParseLayoutInfo(reportForm.FormLayoutXml, elements);
            }
            catch (IxteLin.Core.Utils.FormLayout.InvalidOccurrenceReportFormLayoutException)
            {
                toData.Errors = new string[]
                        {
                            ErrorStrings.InvalidFormLayoutXml
                        };
            }
            catch (Exception)
            {
                toData.Errors = new string[]
                        {
                            ErrorStrings.UnknownErrorGetFormData
                        };
            }

            return toData;
        }

        internal static Contract.DataField[] GetFormDataFields(CData.ReportForm reportForm, CData.UIElementList elements)
        {
            // Must run before ElementCollection is read, because it populates the element data
            // from the form.
            reportForm.PopulateUIElementListFromDelimitedString(elements);
            return reportForm.ElementCollection.Select(element => { return DataFieldTranslator.UIElementObjectToContract(element, elements); }).ToArray();
        }

        private static Contract.OccurrenceReportFormItem ParseLayoutInfo(string layoutXml, UIElementList elements)
        {
            var layoutInfo = LayoutXmlReader.ParseXml(layoutXml);
            // The root is the first entry with an empty ParentName. First throws when there is
            // none, which ObjectToContract reports as an unknown error.
            return ProcessItemAndChildren(layoutInfo.First(l => string.IsNullOrEmpty(l.ParentName)), layoutInfo, elements);
        }

        private static Contract.OccurrenceReportFormItem ProcessItemAndChildren(LayoutXmlStruct layoutInfo, IEnumerable<LayoutXmlStruct> layouts, UIElementList elements)
        {
            var item = OccurrenceReportFormItemTranslator.ItemFromLayoutInfo(layoutInfo, elements);

            // Children are the entries whose ParentName equals this item's Name, ordered by Y and
            // then by X. For example, an entry at Y=10, X=50 comes before one at Y=20, X=0. Each
            // child recurses over the full layout list.
            item.ChildItems = layouts.Select(child => new { child, allLayouts = layouts }).Where(a => a.child.ParentName == layoutInfo.Name).OrderBy(a => a.child.Y).ThenBy(a => a.child.X).Select(a => ProcessItemAndChildren(a.child, a.allLayouts, elements)).ToArray();

            return item;
        }
    }
}
