// Stands in for DevExpress.Utils.AppearanceObject and AppearanceOptions: the font and back colour an
// editor shows, applied by the owning control whenever they change.
using System;
using System.Drawing;

namespace DevExpress.Utils
{
    public class AppearanceObject
    {
        private Font mFont;
        private Color mBackColor;

        public AppearanceObject()
        {
            Options = new AppearanceOptions(this);
        }

        public event EventHandler Changed;

        public AppearanceOptions Options { get; private set; }

        public Font Font
        {
            get { return mFont; }
            set { mFont = value; OnChanged(); }
        }

        public Color BackColor
        {
            get { return mBackColor; }
            // BackColor leaves Options.UseBackColor unchanged in this stub, whereas DevExpress
            // turns that option on when BackColor is assigned.
            set { mBackColor = value; OnChanged(); }
        }

        internal void OnChanged()
        {
            var handler = Changed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    public class AppearanceOptions
    {
        private readonly AppearanceObject mOwner;
        private bool mUseBackColor;

        internal AppearanceOptions(AppearanceObject owner)
        {
            mOwner = owner;
        }

        public bool UseBackColor
        {
            get { return mUseBackColor; }
            set { mUseBackColor = value; mOwner.OnChanged(); }
        }
    }
}
