namespace Velnozo.LorbeLia.DBMigrations.Resources
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class OccurrenceIncidentActionFolders
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal OccurrenceIncidentActionFolders()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Velnozo.LorbeLia.DBMigrations.Resources.OccurrenceIncidentActionFolders", typeof(OccurrenceIncidentActionFolders).Assembly);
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

        internal static string SAddCountOccurrenceIncidentActionFolderActions
        {
            get { return ResourceManager.GetString("SAddCountOccurrenceIncidentActionFolderActions", resourceCulture); }
        }

        internal static string SAddDeleteOccurrenceIncidentActionFolderActionSproc
        {
            get { return ResourceManager.GetString("SAddDeleteOccurrenceIncidentActionFolderActionSproc", resourceCulture); }
        }

        internal static string SAddDeleteOccurrenceIncidentActionFolderPublishedToItemSproc
        {
            get { return ResourceManager.GetString("SAddDeleteOccurrenceIncidentActionFolderPublishedToItemSproc", resourceCulture); }
        }

        internal static string SAddDeleteOccurrenceIncidentActionFolderSproc
        {
            get { return ResourceManager.GetString("SAddDeleteOccurrenceIncidentActionFolderSproc", resourceCulture); }
        }

        internal static string SAddInsertOccurrenceIncidentActionFolderActionSproc
        {
            get { return ResourceManager.GetString("SAddInsertOccurrenceIncidentActionFolderActionSproc", resourceCulture); }
        }

        internal static string SAddInsertOccurrenceIncidentActionFolderSproc
        {
            get { return ResourceManager.GetString("SAddInsertOccurrenceIncidentActionFolderSproc", resourceCulture); }
        }

        internal static string SAddInsertOccurrenceIncidentStageFolderPublishedToItemSproc
        {
            get { return ResourceManager.GetString("SAddInsertOccurrenceIncidentStageFolderPublishedToItemSproc", resourceCulture); }
        }

        internal static string SAddSelectOccurrenceIncidentActionFolderActionsSproc
        {
            get { return ResourceManager.GetString("SAddSelectOccurrenceIncidentActionFolderActionsSproc", resourceCulture); }
        }

        internal static string SAddSelectOccurrenceIncidentActionFolderPublishedToItemsSproc
        {
            get { return ResourceManager.GetString("SAddSelectOccurrenceIncidentActionFolderPublishedToItemsSproc", resourceCulture); }
        }

        internal static string SAddSelectOccurrenceIncidentActionFolderSproc
        {
            get { return ResourceManager.GetString("SAddSelectOccurrenceIncidentActionFolderSproc", resourceCulture); }
        }

        internal static string SAddUpdateOccurrenceIncidentActionFolderSproc
        {
            get { return ResourceManager.GetString("SAddUpdateOccurrenceIncidentActionFolderSproc", resourceCulture); }
        }

        internal static string SAlterDeleteOccurrenceIncidentActionSproc
        {
            get { return ResourceManager.GetString("SAlterDeleteOccurrenceIncidentActionSproc", resourceCulture); }
        }

        internal static string SUndoAlterDeleteOccurrenceIncidentActionSproc
        {
            get { return ResourceManager.GetString("SUndoAlterDeleteOccurrenceIncidentActionSproc", resourceCulture); }
        }
    }
}
