// Stands in for the DevExpress.XtraEditors form and editors (XtraForm, SimpleButton, LabelControl,
// GroupControl, TextEdit, ComboBoxEdit, RadioGroup, LookUpEditBase) and their Repository settings, as thin
// subclasses of the WinForms controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A form drawn in the skin of its look and feel (the application's default unless set).
    /// </summary>
    public class XtraForm : Form
    {
        private readonly UserLookAndFeel mLookAndFeel = new UserLookAndFeel(UserLookAndFeel.Default);

        public UserLookAndFeel LookAndFeel
        {
            get { return mLookAndFeel; }
        }

        protected override void OnLoad(EventArgs e)
        {
            Color skinBackColor;
            if (DevExpress.Skins.SkinManager.TryGetFormBackColor(mLookAndFeel.ActiveSkinName, out skinBackColor))
                BackColor = skinBackColor;
            base.OnLoad(e);
        }
    }

    public class SimpleButton : Button
    {
    }

    /// <summary>
    /// A label that sizes itself to its text, as the DevExpress one does.
    /// </summary>
    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true;
            Appearance = new AppearanceObject();
            Appearance.Changed += (sender, e) => { if (Appearance.Font != null) Font = Appearance.Font; };
        }

        public AppearanceObject Appearance { get; private set; }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, while the DevExpress control holds back
        /// its updates from BeginInit until EndInit.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// A text box whose EditValueChanged is raised on every change of its text.
    /// </summary>
    public class TextEdit : TextBox
    {
        public TextEdit()
        {
            Properties = new RepositoryItemTextEdit(this);
        }

        public RepositoryItemTextEdit Properties { get; private set; }

        public event EventHandler EditValueChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            var handler = EditValueChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// An editable combo box: QueryPopUp is raised before its list opens, so handlers can fill it.
    /// </summary>
    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit()
        {
            Properties = new RepositoryItemComboBox(this);
        }

        public RepositoryItemComboBox Properties { get; private set; }

        public event EventHandler EditValueChanged;

        public event CancelEventHandler QueryPopUp;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            var handler = EditValueChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected override void OnDropDown(EventArgs e)
        {
            var handler = QueryPopUp;
            if (handler != null)
            {
                var args = new CancelEventArgs();
                handler(this, args);
                if (args.Cancel)
                    DroppedDown = false;
            }
            base.OnDropDown(e);
        }
    }

    /// <summary>
    /// One radio button per item, stacked; EditValue is the value of the checked item.
    /// </summary>
    public class RadioGroup : Panel
    {
        private readonly List<RadioButton> mButtons = new List<RadioButton>();
        private int mSelectedIndex = -1;

        public RadioGroup()
        {
            Properties = new RepositoryItemRadioGroup(this);
            BorderStyle = BorderStyle.Fixed3D;
        }

        public RepositoryItemRadioGroup Properties { get; private set; }

        public event EventHandler SelectedIndexChanged;

        public int SelectedIndex
        {
            get { return mSelectedIndex; }
            set
            {
                for (var i = 0; i < mButtons.Count; i++)
                    mButtons[i].Checked = i == value;
                SetSelectedIndex(value < mButtons.Count ? value : -1);
            }
        }

        public object EditValue
        {
            get { return mSelectedIndex < 0 ? null : Properties.Items[mSelectedIndex].Value; }
            set
            {
                var index = -1;
                for (var i = 0; i < Properties.Items.Count && index < 0; i++)
                {
                    if (Equals(Properties.Items[i].Value, value))
                        index = i;
                }
                SelectedIndex = index;
            }
        }

        internal void ItemsChanged()
        {
            foreach (var button in mButtons)
                Controls.Remove(button);
            mButtons.Clear();
            foreach (var item in Properties.Items)
            {
                var button = new RadioButton { Text = item.Description };
                button.CheckedChanged += ButtonCheckedChanged;
                mButtons.Add(button);
                Controls.Add(button);
            }
            PerformLayout();
        }

        internal void PropertiesChanged()
        {
            BorderStyle = Properties.BorderStyle == BorderStyles.NoBorder ? BorderStyle.None : BorderStyle.Fixed3D;
            if (Properties.Appearance.Options.UseBackColor)
                BackColor = Properties.Appearance.BackColor;
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (mButtons.Count == 0)
                return;
            var height = ClientSize.Height / mButtons.Count;
            for (var i = 0; i < mButtons.Count; i++)
                mButtons[i].SetBounds(0, i * height, ClientSize.Width, height);
        }

        private void ButtonCheckedChanged(object sender, EventArgs e)
        {
            var button = (RadioButton)sender;
            if (button.Checked)
                SetSelectedIndex(mButtons.IndexOf(button));
        }

        private void SetSelectedIndex(int index)
        {
            if (index == mSelectedIndex)
                return;
            mSelectedIndex = index;
            var handler = SelectedIndexChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    public abstract class LookUpEditBase : ComboBox
    {
    }
}

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>
    /// The drop-down list of a ComboBoxEdit; the text typed in the editor stays when it changes.
    /// </summary>
    public class ComboBoxItemCollection
    {
        private readonly ComboBox mOwner;

        internal ComboBoxItemCollection(ComboBox owner)
        {
            mOwner = owner;
        }

        public void Clear()
        {
            var text = mOwner.Text;
            mOwner.Items.Clear();
            if (mOwner.Text != text)
                mOwner.Text = text;
        }

        public void AddRange(ICollection items)
        {
            foreach (var item in items)
                mOwner.Items.Add(item);
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// The designer's BeginInit/EndInit bracket around an editor's settings; the settings apply at once.
    /// </summary>
    public class RepositoryItem : ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private readonly TextBox mOwner;

        internal RepositoryItemTextEdit(TextBox owner)
        {
            mOwner = owner;
        }

        public char PasswordChar
        {
            get { return mOwner.PasswordChar; }
            set { mOwner.PasswordChar = value; }
        }
    }

    public class RepositoryItemComboBox : RepositoryItem
    {
        internal RepositoryItemComboBox(ComboBox owner)
        {
            Buttons = new EditorButtonCollection();
            Items = new ComboBoxItemCollection(owner);
        }

        public EditorButtonCollection Buttons { get; private set; }

        public ComboBoxItemCollection Items { get; private set; }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        private readonly RadioGroup mOwner;
        private BorderStyles mBorderStyle;

        internal RepositoryItemRadioGroup(RadioGroup owner)
        {
            mOwner = owner;
            Items = new RadioGroupItemCollection(owner.ItemsChanged);
            Appearance = new AppearanceObject();
            Appearance.Changed += (sender, e) => mOwner.PropertiesChanged();
        }

        public RadioGroupItemCollection Items { get; private set; }

        public AppearanceObject Appearance { get; private set; }

        public BorderStyles BorderStyle
        {
            get { return mBorderStyle; }
            set { mBorderStyle = value; mOwner.PropertiesChanged(); }
        }
    }
}
