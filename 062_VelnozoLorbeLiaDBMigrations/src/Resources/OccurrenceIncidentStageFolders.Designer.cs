namespace Velnozo.LorbeLia.DBMigrations.Resources
{
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class OccurrenceIncidentStageFolders
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal OccurrenceIncidentStageFolders()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Velnozo.LorbeLia.DBMigrations.Resources.OccurrenceIncidentStageFolders", typeof(OccurrenceIncidentStageFolders).Assembly);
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

        internal static string SAddCountOccurrenceIncidentStageFolderStages
        {
            get { return ResourceManager.GetString("SAddCountOccurrenceIncidentStageFolderStages", resourceCulture); }
        }

        internal static string SAddDeleteOccurrenceIncidentStageFolderPublishedToItemSproc
        {
            get { return ResourceManager.GetString("SAddDeleteOccurrenceIncidentStageFolderPublishedToItemSproc", resourceCulture); }
        }

        internal static string SAddDeleteOccurrenceIncidentStageFolderSproc
        {
            get { return ResourceManager.GetString("SAddDeleteOccurrenceIncidentStageFolderSproc", resourceCulture); }
        }

        internal static string SAddDeleteOccurrenceIncidentStageFolderStageSproc
        {
            get { return ResourceManager.GetString("SAddDeleteOccurrenceIncidentStageFolderStageSproc", resourceCulture); }
        }

        internal static string SAddInsertOccurrenceIncidentStageFolderPublishedToItemSproc
        {
            get { return ResourceManager.GetString("SAddInsertOccurrenceIncidentStageFolderPublishedToItemSproc", resourceCulture); }
        }

        internal static string SAddInsertOccurrenceIncidentStageFolderSproc
        {
            get { return ResourceManager.GetString("SAddInsertOccurrenceIncidentStageFolderSproc", resourceCulture); }
        }

        internal static string SAddInsertOccurrenceIncidentStageFolderStageSproc
        {
            get { return ResourceManager.GetString("SAddInsertOccurrenceIncidentStageFolderStageSproc", resourceCulture); }
        }

        internal static string SAddSelectOccurrenceIncidentStageFolderPublishedToItemsSproc
        {
            get { return ResourceManager.GetString("SAddSelectOccurrenceIncidentStageFolderPublishedToItemsSproc", resourceCulture); }
        }

        internal static string SAddSelectOccurrenceIncidentStageFolderSproc
        {
            get { return ResourceManager.GetString("SAddSelectOccurrenceIncidentStageFolderSproc", resourceCulture); }
        }

        internal static string SAddSelectOccurrenceIncidentStageFolderStagesSproc
        {
            get { return ResourceManager.GetString("SAddSelectOccurrenceIncidentStageFolderStagesSproc", resourceCulture); }
        }

        internal static string SAddUpdateOccurrenceIncidentStageFolderSproc
        {
            get { return ResourceManager.GetString("SAddUpdateOccurrenceIncidentStageFolderSproc", resourceCulture); }
        }

        internal static string SAlterDeleteOccurrenceIncidentStageSproc
        {
            get { return ResourceManager.GetString("SAlterDeleteOccurrenceIncidentStageSproc", resourceCulture); }
        }

        internal static string SUndoAlterDeleteOccurrenceIncidentStageSproc
        {
            get { return ResourceManager.GetString("SUndoAlterDeleteOccurrenceIncidentStageSproc", resourceCulture); }
        }
    }
}
