/*
 * Flattens report types into ReportTypeManagedListItem contracts, copying their flags and form ID
 * so the list can be sent whole.
 */
using OblaVo.Bacchus.BusinessObjects.Occurrences;
using System.Globalization;
using System.Linq;
using IxteLin.Contracts.Data;

namespace IxteLin.Core.EntityTranslators
{
    public class ReportTypeTranslator
    {
        
        public static ReportTypeManagedListItem[] ObjectListToContractList(System.Collections.Generic.IEnumerable<ReportType> list)
        {
            
            // ParentID is fixed at -1 for every item, so the list is always flat. HasImageData is
            // true only when ImageFileName is neither null nor empty. ToArray runs the projection
            // once here, not lazily later.
            return list.Select(r => new ReportTypeManagedListItem
                                                    {
                                                        ID = r.ID,
                                                        Name = r.Name,
                                                        FullPath = r.FullName,
                                                        ParentID = -1,                
                                                        ConfidentialByDefault = r.ConfidentialByDefault,
                                                        LocationIsMandatory = r.LocationIsMandatory,
                                                        HasImageData = !string.IsNullOrEmpty(r.ImageFileName),
                                                        FormID = r.ReportFormID,
                                                        Version = r.Version.ToString(CultureInfo.InvariantCulture)
                                                    }).ToArray();
        }
    }
}
