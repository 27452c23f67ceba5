// Stands in for DevExpress.LookAndFeel (DefaultLookAndFeel, UserLookAndFeel), DevExpress.UserSkins.OfficeSkins
// and the skin registry of DevExpress.Skins: a skin here is the name of a registered form colour.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle
    {
        Skin
    }

    /// <summary>
    /// The look and feel of the application (Default) or of one form; a form's own one follows
    /// Default until SetStyle turns useDefaultLookAndFeel off.
    /// </summary>
    public class UserLookAndFeel
    {
        private static readonly UserLookAndFeel mDefault = new UserLookAndFeel(null);

        private readonly UserLookAndFeel mParent;
        private LookAndFeelStyle? mStyle;
        private bool mUseDefaultLookAndFeel = true;

        public UserLookAndFeel(UserLookAndFeel parent)
        {
            mParent = parent;
        }

        public static UserLookAndFeel Default
        {
            get { return mDefault; }
        }

        public string SkinName { get; set; }

        public void SetStyle(LookAndFeelStyle style, bool useWindowsXPTheme, bool useDefaultLookAndFeel, string skinName)
        {
            mStyle = style;
            mUseDefaultLookAndFeel = useDefaultLookAndFeel;
            SkinName = skinName;
        }

        /// <summary>
        /// The skin in force: the parent's while this one uses the default, else its own when
        /// its style is Skin.
        /// </summary>
        internal string ActiveSkinName
        {
            get
            {
                if (mParent != null && mUseDefaultLookAndFeel)
                    return mParent.ActiveSkinName;
                return mStyle == LookAndFeelStyle.Skin ? SkinName : null;
            }
        }
    }

    public class DefaultLookAndFeel : Component
    {
        public UserLookAndFeel LookAndFeel
        {
            get { return UserLookAndFeel.Default; }
        }
    }
}

namespace DevExpress.Skins
{
    /// <summary>
    /// Registered skins by name; a skin that is not registered leaves the plain WinForms colours.
    /// </summary>
    internal static class SkinManager
    {
        private static readonly Dictionary<string, Color> mSkins = new Dictionary<string, Color>();

        internal static void Register(string skinName, Color formBackColor)
        {
            mSkins[skinName] = formBackColor;
        }

        internal static bool TryGetFormBackColor(string skinName, out Color formBackColor)
        {
            formBackColor = Color.Empty;
            return skinName != null && mSkins.TryGetValue(skinName, out formBackColor);
        }
    }
}

namespace DevExpress.UserSkins
{
    public static class OfficeSkins
    {
        public static void Register()
        {
            DevExpress.Skins.SkinManager.Register("Office 2007 Blue", Color.FromArgb(191, 219, 255));
        }
    }
}
