/*
 * Turns a document view type, given as a nullable int, an int or a DocumentViewType, into a
 * DevExpress BinaryOperator that tests StatusID for equality with a fixed number. Both int
 * overloads cast and delegate to the enum overload, and unmatched input yields null.
 */
namespace IxteLin.Core.XpoUtils {

    public static class DocumentViewTypeMapper {
        public static DevExpress.Data.Filtering.CriteriaOperator GetViewTypeOperator(int? viewType) {
            // A null viewType returns null without reaching the switch.
            if (viewType.HasValue) {
                return GetViewTypeOperator((DocumentViewType)viewType.Value);
            }
            return null;
        }

        /// <summary>
        /// The cast does not check the range, so an int matching no listed case falls through to
        /// default.
        /// </summary>
        public static DevExpress.Data.Filtering.CriteriaOperator GetViewTypeOperator(int viewType) {
            return GetViewTypeOperator((DocumentViewType)viewType);
        }

        public static DevExpress.Data.Filtering.CriteriaOperator GetViewTypeOperator(DocumentViewType viewType) {
            // The status numbers do not follow case order: DraftApproved maps to 5, while Active
            // through Obsolete map to 2 to 4.
            switch (viewType) {
                case DocumentViewType.Draft:
                    return new DevExpress.Data.Filtering.BinaryOperator("StatusID", 1);
                case DocumentViewType.DraftApproved:
                    return new DevExpress.Data.Filtering.BinaryOperator("StatusID", 5);
                case DocumentViewType.Active:
                    return new DevExpress.Data.Filtering.BinaryOperator("StatusID", 2);
                case DocumentViewType.Inactive:
                    return new DevExpress.Data.Filtering.BinaryOperator("StatusID", 3);
                case DocumentViewType.Obsolete:
                    return new DevExpress.Data.Filtering.BinaryOperator("StatusID", 4);
                // Any other enum value returns null, the same result as a null viewType.
                default:
                    return null;
            }
        }
    }
}
