/*
 * Keeps a shared registry of names and their types, and uses reflection to build business objects
 * from a registered name. CreateObject and GetObject both go through InvokeMethod. It finds the
 * type with GetType, then calls a static method named after the type with a "New" or "Get" prefix.
 * GetTypedList instead creates an instance directly and wraps it in a TypedList.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Reflection;
using CSLA;
using OblaVo.CommonStructures;

namespace OblaVo.CSLAUtils.TypeFactory
{
	 public sealed class ObjectTypeFactory
	 {
		  public static readonly ObjectTypeFactory Instance = new ObjectTypeFactory();
		  private Hashtable mObjectDefinitions;

		  private ObjectTypeFactory()
		  {
				mObjectDefinitions = new Hashtable();
		  }

		  public void Register(string name, Type type)
		  {
				// A duplicate name is ignored, so the first type registered under a name is kept.
				if (!mObjectDefinitions.Contains(name))
				{
					 mObjectDefinitions.Add(name, type);
				}
		  }

		  public BusinessBase CreateObject(string name )
		  {
				return CreateObject(name, null);
		  }
		
		  public BusinessBase CreateObject(string name, object[] additionalInfo)
		  {
				return InvokeMethod("New", name, additionalInfo);

		  }

		  public BusinessBase GetObject(string name, object[] additionalInfo)
		  {
				return InvokeMethod("Get", name, additionalInfo);
		  }

		  public Type GetType(string name)
		  {
				Type type = null;

				// Ensures that another thread doesn't try to manipulate the collection on us.
				//  Note that we need to lock the collection while getting the object type.
				//  The object could be unregistered in another thread if we don't.
				lock (mObjectDefinitions.SyncRoot)
				{
					 type = mObjectDefinitions[name] as Type;
				}

				return type;				
		  }

		  private BusinessBase InvokeMethod(string methodNamePrefix, string typeName, object[] additionalInfo)
		  {
				Type type = this.GetType(typeName);

				if (type != null)
				{
					 // For a type named Customer, the prefix "New" gives the method name
					 // "NewCustomer".
					 string methodName = string.Format("{0}{1}", methodNamePrefix, type.Name);
					 // When additionalInfo is null, the empty type array selects the overload that
					 // takes no parameters.
					 Type[] paramList = new Type[0];

					 if (additionalInfo != null)
					 {
						  paramList = new Type[additionalInfo.Length];
						  for (int i = 0; i < additionalInfo.Length; i++)
						  {
								// The runtime type of each argument, not a declared type, decides
								// which overload is found.
								paramList[i] = additionalInfo[i].GetType();
						  }
					 }

					 MethodInfo method = type.GetMethod(methodName, paramList);

					 if (method != null)
					 {
						  // The null target fits a static method, and a result that is not a
						  // BusinessBase becomes null.
						  return method.Invoke(null, additionalInfo) as BusinessBase;
					 } 
				}
				
				// This null is returned for an unregistered name or when no matching method is
				// found.
				return null;
		  }

		  public ITypedList GetTypedList(string typeName)
		  {
				Type type = this.GetType(typeName);
				
				if (type == null )
				{
					 return null;
				}

				try
				{
					 // Passing true allows a non-public parameterless constructor to be used.
					 object obj = Activator.CreateInstance(type, true);
					 
					 TypedList tl = new TypedList(type) { obj };

					 return tl;
				}
				catch (System.Reflection.TargetInvocationException)
				{
				}

				// An exception thrown inside the constructor is caught and leads to this null.
				return null;
		  }

		  public bool HasTypedList()
		  {
				return mObjectDefinitions != null && mObjectDefinitions.Count > 0;
		  }
	 }
}
