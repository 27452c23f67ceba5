/*
 * Holds string constants that name editor control kinds. Because they are const, other assemblies
 * compile the literal values into their own code, so changing a value only reaches them once they
 * are rebuilt.
 */
namespace IxteLin.Core.EntityTranslators
{
    public static class ControlTypes
    {
        public const string C_TextEdit = "TextEdit";
        public const string C_MemoEdit = "MemoEdit";
        public const string C_DateEdit = "DateEdit";
        public const string C_CheckEdit = "CheckEdit";
        public const string C_CheckArray = "CheckArray";
        public const string C_ComboBoxEdit = "ComboBoxEdit";
        public const string C_TimeEdit = "TimeEdit";
        public const string C_SpinEdit = "SpinEdit";
        public const string C_DateTimeEdit = "DateTimeEdit";
        public const string C_TreeViewLookupEdit = "TreeViewLookupEdit";
        public const string C_MultiSelectListEdit = "MultiSelectListEdit";
        public const string C_SearchTreeViewLookupEdit = "SearchTreeViewLookupEdit";
        public const string C_SearchEdit = "SearchEdit";
    }
}
