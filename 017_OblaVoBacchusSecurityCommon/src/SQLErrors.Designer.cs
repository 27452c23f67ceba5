namespace OblaVo.Bacchus.Security.Common
{
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class SQLErrors
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal SQLErrors()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("OblaVo.Bacchus.Security.Common.SQLErrors", typeof(SQLErrors).Assembly);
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

        internal static string SSQLFailedLogin
        {
            get { return ResourceManager.GetString("SSQLFailedLogin", resourceCulture); }
        }

        internal static string SSQLFailedToConnect
        {
            get { return ResourceManager.GetString("SSQLFailedToConnect", resourceCulture); }
        }

        internal static string SSQLCommandTimeout
        {
            get { return ResourceManager.GetString("SSQLCommandTimeout", resourceCulture); }
        }

        internal static string SSQLCommandError
        {
            get { return ResourceManager.GetString("SSQLCommandError", resourceCulture); }
        }

        internal static string SSQLErrorUnknown
        {
            get { return ResourceManager.GetString("SSQLErrorUnknown", resourceCulture); }
        }
    }
}
