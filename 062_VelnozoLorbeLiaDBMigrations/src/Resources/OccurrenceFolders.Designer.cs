namespace Velnozo.LorbeLia.DBMigrations.Resources
{
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class OccurrenceFolders
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal OccurrenceFolders()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Velnozo.LorbeLia.DBMigrations.Resources.OccurrenceFolders", typeof(OccurrenceFolders).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string SAddCountOccurrenceFolderOccurrences
        {
            get { return ResourceManager.GetString("SAddCountOccurrenceFolderOccurrences", resourceCulture); }
        }

        internal static string SAddDeleteOccurrenceFolderOccurrenceSproc
        {
            get { return ResourceManager.GetString("SAddDeleteOccurrenceFolderOccurrenceSproc", resourceCulture); }
        }

        internal static string SAddDeleteOccurrenceFolderPublishedToItemSproc
        {
            get { return ResourceManager.GetString("SAddDeleteOccurrenceFolderPublishedToItemSproc", resourceCulture); }
        }

        internal static string SAddDeleteOccurrenceFolderSproc
        {
            get { return ResourceManager.GetString("SAddDeleteOccurrenceFolderSproc", resourceCulture); }
        }

        internal static string SAddInsertOccurrenceFolderOccurrenceSproc
        {
            get { return ResourceManager.GetString("SAddInsertOccurrenceFolderOccurrenceSproc", resourceCulture); }
        }

        internal static string SAddInsertOccurrenceFolderPublishedToItemSproc
        {
            get { return ResourceManager.GetString("SAddInsertOccurrenceFolderPublishedToItemSproc", resourceCulture); }
        }

        internal static string SAddInsertOccurrenceFolderSproc
        {
            get { return ResourceManager.GetString("SAddInsertOccurrenceFolderSproc", resourceCulture); }
        }

        internal static string SAddSelectOccurrenceFolderOccurrencesSproc
        {
            get { return ResourceManager.GetString("SAddSelectOccurrenceFolderOccurrencesSproc", resourceCulture); }
        }

        internal static string SAddSelectOccurrenceFolderPublishedToItemsSproc
        {
            get { return ResourceManager.GetString("SAddSelectOccurrenceFolderPublishedToItemsSproc", resourceCulture); }
        }

        internal static string SAddSelectOccurrenceFolderSproc
        {
            get { return ResourceManager.GetString("SAddSelectOccurrenceFolderSproc", resourceCulture); }
        }

        internal static string SAddUpdateOccurrenceFolderSproc
        {
            get { return ResourceManager.GetString("SAddUpdateOccurrenceFolderSproc", resourceCulture); }
        }

        internal static string SAlterDeleteOccurrenceSprocDeleteFromFolder
        {
            get { return ResourceManager.GetString("SAlterDeleteOccurrenceSprocDeleteFromFolder", resourceCulture); }
        }

        internal static string SUndoAlterDeleteOccurrenceDeleteFromFolder
        {
            get { return ResourceManager.GetString("SUndoAlterDeleteOccurrenceDeleteFromFolder", resourceCulture); }
        }
    }
}
