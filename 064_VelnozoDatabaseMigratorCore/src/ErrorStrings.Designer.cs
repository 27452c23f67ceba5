namespace Velnozo.DatabaseMigrator.Core
{
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class ErrorStrings
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ErrorStrings()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Velnozo.DatabaseMigrator.Core.ErrorStrings", typeof(ErrorStrings).Assembly);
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

        internal static string SDatabaseVersionIncorrect
        {
            get { return ResourceManager.GetString("SDatabaseVersionIncorrect", resourceCulture); }
        }

        internal static string SErrorConnectingToDatabase
        {
            get { return ResourceManager.GetString("SErrorConnectingToDatabase", resourceCulture); }
        }

        internal static string SErrorAuthenticatingToDatabase
        {
            get { return ResourceManager.GetString("SErrorAuthenticatingToDatabase", resourceCulture); }
        }

        internal static string SErrorConnectingToServer
        {
            get { return ResourceManager.GetString("SErrorConnectingToServer", resourceCulture); }
        }

        internal static string SUnknownErrorConnecting
        {
            get { return ResourceManager.GetString("SUnknownErrorConnecting", resourceCulture); }
        }
    }
}
