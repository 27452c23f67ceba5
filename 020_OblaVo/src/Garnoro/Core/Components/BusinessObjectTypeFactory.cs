namespace OblaVo.Bacchus.Core.Components
{
	using System;
    using System.Collections;
    using System.Reflection;
    using OblaVo.Bacchus.Core.Components.Interfaces;
    using OblaVo.CommonStructures;
    using System.ComponentModel;

	/// <summary>
	/// The BusinessObjectTypeFactory registers types with an assigned type name and provides
	/// the functionality to create instances of those types.
	/// </summary>
	public sealed class BusinessObjectTypeFactory 
    {
		private Hashtable mObjectDefinitions;		

		private BusinessObjectTypeFactory() 
            {
			mObjectDefinitions = new Hashtable();
		}
		
		/// <summary>
		/// Registers the specified name and type.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="type">The type.</param>
		public void Register(string name, Type type) 
            {
			// The first registration for a name wins, and later ones are ignored. A null name
			// throws from Hashtable.
			if(!mObjectDefinitions.Contains(name)) 
                {
				mObjectDefinitions.Add(name,type);
			}
		}

		/// <summary>
		/// Creates a new ICachableObject using the Factory method pattern. 
		/// </summary>
		/// <param name="name">The name of the type to create.</param>
		/// <returns>A new instance of the ICachableObject.</returns>
		public ICachableObject CreateObject(string name) 
        {
			return CreateObject(name, null);
		}

		/// <summary>
		/// Creates a new ICachableObject using the Factory method pattern. 
		/// </summary>
		/// <param name="name">The name of the type to create.</param>
		/// <param name="additionalInfo">The additional info.</param>
		/// <returns>A new instance of the ICachableObject.</returns>
		public ICachableObject CreateObject(string name, object[] additionalInfo) 
        {
			Type t = GetType(name);
			if (t != null) 
            {
				// Looks up New<Type> with parameter types taken from the runtime types of
				// additionalInfo. For example, {5, "x"} looks up New<Type>(int, string).
				string methodName = string.Format("New{0}", t.Name);
				Type[] parmTypes = new Type[0];
				if (additionalInfo != null) 
                {
					parmTypes = new Type[additionalInfo.Length];
					for(int i=0;i<additionalInfo.Length;i++) 
                    {
						// A null element throws NullReferenceException here.
						parmTypes[i] = additionalInfo[i].GetType();
					}
				}
				MethodInfo mInfo = t.GetMethod(methodName, parmTypes);
				if(mInfo != null) 
                {
					// A result that is not ICachableObject gives null.
					return mInfo.Invoke(null, additionalInfo) as ICachableObject;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Gets the type.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		public Type GetType(string name) 
        {
			Type type = null;
			lock (mObjectDefinitions.SyncRoot) 
            {
				type = mObjectDefinitions[name] as Type;
			}
			return type;
		}

        /// <summary>
        /// ReplaceTypedList handlers get the first chance to supply the list. Otherwise one
        /// instance is built, and non-public parameterless constructors are allowed.
        /// </summary>
        public ITypedList GetTypedList(string typeName)
        {
            Type type = GetType(typeName);
            if(type == null)
            {
                return null;
            }

            ObjectTypedListEventArgs args = new ObjectTypedListEventArgs(type);
            OnReplaceTypedList(args);
            // With several handlers, the value left by the last assignment is used.
            if (args.ObjectTypedList != null)
            {
                return args.ObjectTypedList;
            }

            try
            {
                // A constructor that throws gives null. A type without a parameterless constructor
                // throws MissingMethodException, which is not caught.
                object o = Activator.CreateInstance(type, true);

                TypedList list = new TypedList(type) { o };                
                return list;

            }
            catch (TargetInvocationException)
            {
                return null;
            }
        }

        /// <summary>
        /// True once any type has been registered.
        /// </summary>
        public bool HasTypedList()
        {
            return mObjectDefinitions != null && mObjectDefinitions.Count > 0;
        }


        public EventHandler<ObjectTypedListEventArgs> ReplaceTypedList;

        private void OnReplaceTypedList(ObjectTypedListEventArgs e)
        {
            if(ReplaceTypedList != null)
            {
                ReplaceTypedList(this, e);
            }
        }

        public static readonly BusinessObjectTypeFactory Instance = new BusinessObjectTypeFactory();
    }
    
    public class ObjectTypedListEventArgs : EventArgs
    {
        public Type ObjectType { get; private set; }
        public ITypedList ObjectTypedList { get; set; }

        public ObjectTypedListEventArgs(Type type)
        {
            this.ObjectType = type;
        }
    }
}
