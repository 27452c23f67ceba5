// Stands in for DevExpress.XtraEditors.Controls: editor buttons, radio group items, border styles and
// the new-value arguments of lookup editors.
using System;
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Combo
    }

    public enum BorderStyles
    {
        Default,
        NoBorder
    }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; private set; }
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons)
        {
            foreach (var button in buttons)
                Add(button);
        }
    }

    public class RadioGroupItem
    {
        public RadioGroupItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; private set; }

        public string Description { get; private set; }
    }

    /// <summary>
    /// The items of a radio group; the group rebuilds its buttons after each change.
    /// </summary>
    public class RadioGroupItemCollection : Collection<RadioGroupItem>
    {
        private readonly Action mChanged;

        internal RadioGroupItemCollection(Action changed)
        {
            mChanged = changed;
        }

        public void AddRange(RadioGroupItem[] items)
        {
            foreach (var item in items)
                Items.Add(item);
            mChanged();
        }
    }

    public class ProcessNewValueEventArgs : EventArgs
    {
        public ProcessNewValueEventArgs(object displayValue)
        {
            DisplayValue = displayValue;
        }

        public object DisplayValue { get; private set; }
    }
}
