using System;
using System.Text;
using System.Collections;

namespace OblaVo.Metadata
{
	/// <summary>
	/// Helpful methods to fetching metadata back 
	/// </summary>
	public class MetadataHelper
	{
		/// <summary>
		/// Helpful default constructor
		/// </summary>
		public MetadataHelper()
		{}

		/// <summary>
		/// Gets the base object customisation path, which means to take into account that derived
		/// classes will have a different path in the property string.  This returns the correct 
		/// customisation name for the passed object path so that the context menu can fire off 
		/// customisation for the correct level
		/// </summary>
		/// <param name="store">Metadata store object</param>
		/// <param name="context">Object under focus</param>
		/// <param name="propertyPath">This is the dot delimited path to the property from the context object</param>
		/// <returns>string that represents the customisation path from the base type</returns>
		public static string GetBaseObjectCustomisationPath(MetadataStore store, string context, string propertyPath)
		{
			// Throws for an empty store rather than returning a path that could not be resolved.
			if (!store.HasData)
			{
				throw new InvalidOperationException("Metadata has not been initialised");
			}

			StringBuilder builder = new StringBuilder();
			string[] nodes = propertyPath.Split(new char[]{'.'});
			
			// A path with one node is returned unchanged.
			if (nodes.GetUpperBound(0) > 0)
			{
				ClassInfo current = store.GetClassInfo(nodes[0]);

				if (current == null)
				{
					// When the first node is not a root class the path is returned as given.
					return propertyPath;
				}

				string basePath = string.Empty;

				// Add the base object
				builder.Append(current.TypeName);
		
				// Loop through the nodes				
				for(int i=1;i<nodes.Length;i++)
				{
					string node = nodes[i];
					
					// If the node is the last one in the list then there will be a property on the 
					// current class info not a child class info so just tagh it onto the path
					if (i == nodes.GetUpperBound(0))
					{
						if (i == 0)
						{
							builder.Append(node);
						}
						else
						{
							builder.Append("." + node);
						}
					}
					else
					{
						if (current == null)
						{
							if (i == 0)
							{
								builder.Append(node);
								break;
							}
							else
							{
								builder.Append("." + node);
								break;
							}
						}
						
						// Ok we are at some intermediate node so we need to get the class info
						ClassInfo childInfo = current.GetClassInfo(nodes[i]);

						// No child class under that name; a member that references a type moves
						// the walk to that referenced class instead.
						if (childInfo == null)
						{
							// See if this is a specialised node 
							string refType = string.Empty;

							try
							{
								// A missing member makes memInfo null; the resulting exception is
								// swallowed and the node is treated as a plain property.
								MemberInfo memInfo = current.GetMember(nodes[i]);
								refType = memInfo.ReferenceType;
							}
							catch
							{
							}

							if (refType == string.Empty)
							{
								// This just has to be a simple property
								if (i == 0)
								{
									builder.Append(node);
								}
								else
								{
									builder.Append("." + node);
								}
							}
							else
							{
								ClassInfo refInfo = store.GetClassInfo(refType);

								if (refInfo == null)
								{
									// Sometimes we have to look at the root class infos for these
									refInfo = CheckFirstLevelClassInfos(store, refType);
								}
						
								current = refInfo;
								basePath = refInfo.TypeName;
								// The builder restarts at the class reached, so the result is
								// relative to the last class, not the starting one.
								builder.Length = 0;
								builder.Append(basePath);
							}
						}
						else
						{
							// Advance to the next node
							current = childInfo;
							builder.Length = 0;
							builder.Append(current.TypeName);
						}
					}
				}
			}
			else
			{
				builder.Append(nodes[0]);
			}
			
			string path = builder.ToString();
			string[] pathNodes = path.Split(new char[]{'.'});
			int maxNode = pathNodes.GetUpperBound(0);
			
			// Only the last two segments are kept, e.g. Customer.Address.Street becomes
			// Address.Street.
			if (maxNode >= 1)
			{
				path = pathNodes[maxNode - 1] + "." + pathNodes[maxNode];
			}
			else if (maxNode == 0)
			{
				path = pathNodes[0];
			}
			
			return path;
		}

		/// <summary>
		/// Get the Metadata information for the specified property path. This assumes
		/// that the request metadata exists in the specified context.  This method differs from 
		/// the ClassInfo.GetMember... method because it specifically requires a property path
		/// whereas the GetMember of a class info assumes that you already have the class info
		/// for which this member belongs.
		/// </summary>
		/// <param name="store">Metadata storage object</param>
		/// <param name="context">Type of object in which the property path is to be located</param>
		/// <param name="propertyPath">This is the dot delimited path to the property from the context object</param>
		/// <returns>Reference to the memberinfo that corresponds to the path from the context object</returns>
		public static MemberInfo GetMemberForProperty(MetadataStore store, string context, string propertyPath)
		{
			if (!store.HasData)
			{
				throw new InvalidOperationException("Metadata has not been initialised");
			}

			ClassInfo current;
			string[] nodes = propertyPath.Split(new char[]{'.'});

			// With a context distinct from the first node, that node is searched for anywhere
			// beneath the context class.
			if (context != null && context.Trim().Length > 0 && context != nodes[0])
			{
				current = store.GetClassInfo(context);

				if (current == null)
				{
					// Sometimes we have to look at the root class infos for these
					current = CheckFirstLevelClassInfos(store, context);
				}

				if (current != null)
				{
					current = FindClassInfo(current, nodes[0]);
				}
			}
			else
			{
				current = store.GetClassInfo(nodes[0]);

				if (current == null)
				{
					// Sometimes we have to look at the root class infos for these
					current = CheckFirstLevelClassInfos(store, nodes[0]);
				}
			}
			
			return GetMemberForProperty(store, current, nodes);
		}

		/// <summary>
		/// Get the Metadata information for the specified property path
		/// This method differs from the ClassInfo.GetMember... method because 
		/// it specifically requires a property path whereas the GetMember of 
		/// a class info assumes that you already have the class info for which 
		/// this member belongs.
		/// </summary>
		/// <param name="store">Metadata storage object</param>
		/// <param name="propertyPath">This is the dot delimited path to the property from the context object</param>
		/// <returns>Reference to the memberinfo that corresponds to the path from the context object</returns>
		public static MemberInfo GetMemberForProperty(MetadataStore store, string propertyPath)
		{
			if (!store.HasData)
			{
				throw new InvalidOperationException("Metadata has not been initialised");
			}

			string[] nodes = propertyPath.Split(new char[]{'.'});
			ClassInfo current = store.GetClassInfo(nodes[0]);

			if (current == null)
			{
				// Sometimes we have to look at the root class infos for these
				current = CheckFirstLevelClassInfos(store, nodes[0]);
			}
			
			return GetMemberForProperty(store, current, nodes);
		}

		/// <summary>
		/// Definitive version of GetMemberForProperty(MetadataStore store, string context, string propertyPath).
		/// This version of the function provides the context and also the object type of the context to allow
		/// derived types to identify themselves properly
		/// </summary>
		/// <param name="store">Metadata storage object</param>
		/// <param name="context">Type of object in which the property path is to be located</param>
		/// <param name="objectType">This is the type of the actual object we are working with.  If it's different than the context then it's derived</param>
		/// <param name="propertyName">The actual name of the property</param>
		/// <returns>Reference to the memberinfo that corresponds to the path from the context object</returns>
		public static MemberInfo GetMemberForProperty(MetadataStore store, string context, string objectType, string propertyName)
		{
			if (!store.HasData)
			{
				throw new InvalidOperationException("Metadata has not been initialised");
			}

			// A different object type means a derived object, so lookup starts from the context;
			// e.g. context Party, object Person, property Name resolves Person.Name under Party.
			if (context != objectType)
			{
				return GetMemberForProperty(store, context, string.Format("{0}.{1}",objectType,propertyName));
			}
			else
			{
				return GetMemberForProperty(store, string.Format("{0}.{1}",objectType,propertyName));
			}
		}

		/// <summary>
		/// Creates a list of the columns from the metadata which reference this object type.
		/// </summary>
		/// <param name="store">Metadata storage object</param>
		/// <param name="objectName">Name of the object name</param>
		/// <returns>List of columns referencing this object type</returns>
		public static ArrayList GetColumnsReferencingObject(MetadataStore store, string objectName)
		{
			if (!store.HasData)
			{
				throw new InvalidOperationException("Metadata has not been initialised");
			}

			ArrayList columns = new ArrayList();

			// Always true after the check above.
			if (store.HasData)
			{
				Hashtable classInfos = store.ClassInfos;

				foreach (object o in classInfos.Values)
				{
					// Check that each class doesn't reference the current object type
					ClassInfo typeInfo = o as ClassInfo;

					// The object's own class is skipped, so its self references are not listed.
					if (typeInfo != null && typeInfo.TypeName != objectName)
					{
						GetColumnsReferencingObject(typeInfo, ref columns, objectName);
					}
				}
			}

			return columns;
		}
		#region Private Functions
		/// <summary>
		/// This is a "one shot" function to return the ClassInfo for a given type name that is a branch node
		/// </summary>
		/// <param name="current">Current class info being worked with</param>
		/// <param name="classToFind">Name of the class to look for</param>
		/// <returns>The class for which you are looking for</returns>
		private static ClassInfo FindClassInfo(ClassInfo current, string classToFind)
		{
			// Depth first: direct children are tried before descending, and the first match in
			// list order wins.
			ClassInfo classInfo = current.GetClassInfo(classToFind);

			if (classInfo == null)
			{
				foreach(ClassInfo childInfo in current.ClassInfosList)
				{
					classInfo = FindClassInfo(childInfo, classToFind);
					
					if (classInfo != null)
					{
						break;
					}
				}
			}
			
			return classInfo;
		}

		/// <summary>
		/// Sometimes we have to look at the root class infos for these
		/// </summary>
		/// <param name="store">The metadata store</param>
		/// <param name="typeName">The name of the type you are looking for</param>
		/// <returns>ClassInfo object for the typename specified</returns>
		private static ClassInfo CheckFirstLevelClassInfos(MetadataStore store, string typeName)
		{
			foreach (object val in store.ClassInfos.Values)
			{
				ClassInfo entry = val as ClassInfo;

				if (entry != null)
				{
					ClassInfo classInfo = entry.GetClassInfo(typeName);

					if (classInfo != null)
					{
						return classInfo;
					}
				}
			}

			return null;
		}
		
		/// <summary>
		/// Recursive helper function for GetColumnsReferencingObject
		/// </summary>
		/// <param name="info">Class info to work through</param>
		/// <param name="columns">Array list to build up</param>
		/// <param name="objectName">Object type we are worried about</param>
		private static void GetColumnsReferencingObject(ClassInfo info, ref ArrayList columns, string objectName)
		{
			IDictionaryEnumerator enumerator = info.Members.GetEnumerator();

			while (enumerator.MoveNext())
			{
				DictionaryEntry current = (DictionaryEntry)enumerator.Current;
				MemberInfo memInfo = current.Value as MemberInfo;

				if (memInfo != null && memInfo.ReferenceType == objectName)
				{
					// Each entry has the form table:column:key, e.g. Orders:CustomerId:OrderId,
					// with the key taken from the class that owns the member.
					columns.Add(string.Format("{0}:{1}:{2}",
											  memInfo.DbTable,
											  memInfo.DbColumn,
											  info.PrimaryKey));
				}
			}

			foreach (object o in info.ClassInfos.Values)
			{
				ClassInfo childInfo = o as ClassInfo;
				
				if (childInfo != null)
				{
					GetColumnsReferencingObject(childInfo, ref columns, objectName);
				}
			}
		}

		/// <summary>
		/// This function returns a member info based on an node 
		/// array, which is a path to the member in the model
		/// </summary>
		/// <param name="store">The Metadata store to use</param>
		/// <param name="current">Start point for the path (must be  a parent)</param>
		/// <param name="nodes">node array for the search</param>
		/// <returns>The MemberInfo the array specified</returns>
		private static MemberInfo GetMemberForProperty(MetadataStore store, ClassInfo current, string[] nodes)
		{
			// The first node names the start class and the last names the member, so only the
			// nodes between them are walked.
			for(int i=1; i < (nodes.Length - 1); i++)
			{
				// Strip any thing off the end of the node. This could have been suffixed with a :
				// just becasue this is a reference to a type and what is after the colon doesn't
				// really matter
				string node = nodes[i];
				
				if (node.IndexOf(':') > -1)
				{
					string[] colonSplit = node.Split(new char[]{':'});
					// Only the text before the first colon is kept, e.g. Owner:Person becomes
					// Owner.
					node = colonSplit[0];
				}

				// The path really needs to be maintained at each node because the metadata repository
				// has no real understanding of the object model, and gaps and changes could cause
				// multiple paths which are not covered for.  For example one of the intermediary
				// nodes might be specialised (not generic type) in which case we need to know what
				// it is.  However sometimes the node will reference another class info and not 
				// be specialised, thus we need to continue onwards
				ClassInfo childInfo = current.GetClassInfo(node);

				if (childInfo == null)
				{
					MemberInfo memInfo = current.GetMember(node);

					// Throws NullReferenceException when the node is neither a child class nor a
					// member.
					if (memInfo.ReferenceType.Trim().Length == 0)
					{
						// Like before if we have got a null class info for this property 
						// type we will assume it's just a property.  However if it's an xml
						// type we can't do anything about it.  We will have to return it to the 
						// caller and let them deal with it
						if (memInfo.DataType == DataType.Xml)
						{
							// Xml members are returned even mid path, since nothing below them can
							// be resolved.
							return memInfo;
						}
						else
						{
							return null;
						}
					}

					// This might be a specialised node, in which case we need to make
					// it the current node and keep going around
					childInfo = store.GetClassInfo(memInfo.ReferenceType);

					if (childInfo == null)
					{
						// Sometimes we have to look at the root class infos for these
						childInfo = CheckFirstLevelClassInfos(store, memInfo.ReferenceType);
					}
				}
				
				current = childInfo;
			}

			// Throws if the walk produced a null class info.
			return current.GetMember(nodes[nodes.Length - 1]);
		}
		#endregion
	}
}
