// Stands in for CSLA .NET's n-level undo (Csla.Core.UndoableBase), written from the calls this product makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace Csla.Core
{
    /// <summary>
    /// Implemented by the objects and lists that take part in n-level undo.
    /// </summary>
    internal interface IUndoableObject
    {
        void CopyState();
        void UndoChanges();
        void AcceptChanges();
    }

    /// <summary>
    /// Keeps a stack of snapshots of the object's fields. Each BeginEdit pushes one (serialized, so
    /// values held by reference are copied too), CancelEdit restores and pops it, ApplyEdit drops it.
    /// Fields marked NotUndoable or NonSerialized and delegates are left alone; a field holding a
    /// child object or list passes the call on to the child, which keeps its own stack.
    /// </summary>
    [Serializable]
    public abstract class UndoableBase : IUndoableObject, INotifyPropertyChanged
    {
        [NotUndoable]
        private Stack<byte[]> mStateStack = new Stack<byte[]>();
        [NotUndoable, NonSerialized]
        private bool mBusy;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnUnknownPropertyChanged()
        {
            OnPropertyChanged(string.Empty);
        }

        protected int EditLevel
        {
            get { return mStateStack.Count; }
        }

        private IEnumerable<FieldInfo> UndoableFields()
        {
            for (Type t = GetType(); t != typeof(UndoableBase); t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!field.IsNotSerialized && !field.IsDefined(typeof(NotUndoableAttribute), false) && !typeof(Delegate).IsAssignableFrom(field.FieldType))
                        yield return field;
        }

        private static string Key(FieldInfo field)
        {
            return field.DeclaringType.FullName + "!" + field.Name;
        }

        void IUndoableObject.CopyState()
        {
            if (mBusy) return;
            mBusy = true;
            try
            {
                Hashtable state = new Hashtable();
                foreach (FieldInfo field in UndoableFields())
                {
                    object value = field.GetValue(this);
                    if (value is IUndoableObject)
                        ((IUndoableObject)value).CopyState();
                    else
                        state[Key(field)] = value;
                }
                using (MemoryStream buffer = new MemoryStream())
                {
                    new BinaryFormatter().Serialize(buffer, state);
                    mStateStack.Push(buffer.ToArray());
                }
            }
            finally { mBusy = false; }
        }

        void IUndoableObject.UndoChanges()
        {
            if (mBusy || EditLevel == 0) return;
            mBusy = true;
            try
            {
                Hashtable state;
                using (MemoryStream buffer = new MemoryStream(mStateStack.Pop()))
                    state = (Hashtable)new BinaryFormatter().Deserialize(buffer);
                foreach (FieldInfo field in UndoableFields())
                {
                    object value = field.GetValue(this);
                    if (value is IUndoableObject)
                        ((IUndoableObject)value).UndoChanges();
                    else if (state.ContainsKey(Key(field)))
                        field.SetValue(this, state[Key(field)]);
                }
            }
            finally { mBusy = false; }
            OnUnknownPropertyChanged();
        }

        void IUndoableObject.AcceptChanges()
        {
            if (mBusy || EditLevel == 0) return;
            mBusy = true;
            try
            {
                mStateStack.Pop();
                foreach (FieldInfo field in UndoableFields())
                {
                    IUndoableObject child = field.GetValue(this) as IUndoableObject;
                    if (child != null)
                        child.AcceptChanges();
                }
            }
            finally { mBusy = false; }
        }
    }
}
