/*
 * Shared helpers for business objects. Filter conditions and field collections are turned into
 * UTF-8 XML strings and back; each class keeps one cached XmlSerializer behind its own lock for
 * the one-argument overloads, while the two-argument overloads take a caller's serializer without
 * locking. Grid view data goes from memory streams, optionally wrapped with a default relation
 * index, to strings that carry a trailing index marker, then to one XML-serialized ArrayList, and
 * back the same way in reverse. Other helpers rewrite an IsEmployee filter, build unique-name
 * filters, hash collection IDs for concurrency checks and compare stored view lists, alongside
 * tables of string constants.
 */
namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
	using System;
	using CSLA;
	using System.Security.Cryptography;
	using OblaVo.Filters.Conditions;	

	/// <summary>
	/// The Serializable attribute and the (SerializationInfo, StreamingContext) constructor
	/// together let the runtime serializer write an instance and rebuild it with its message and
	/// inner exception.
	/// </summary>
	[Serializable()] 
	public class ServerOperationException : Exception
	{
		public ServerOperationException() {}
		public ServerOperationException(string message) : base(message) {}
		public ServerOperationException(string message, Exception innerException) : base (message, innerException) {}
		public ServerOperationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
	}

	public class TypeNameStorage
	{
		public TypeNameStorage()
		{
		}

		/// <summary>
		/// Shortens a type name by replacing the business-objects namespace prefix with "2." and
		/// "System." with "1.". For example, "System.Int32" becomes "1.Int32". Replace acts on
		/// every occurrence, not only a leading prefix.
		/// </summary>
		public static string Transform(string typeName)
		{
			string rtnValue = typeName.Replace("OblaVo.Bacchus.BusinessObjects.", "2.");
			      rtnValue  = rtnValue.Replace("System.", "1.");
			return rtnValue;
		}

		/// <summary>
		/// Reverses Transform by expanding "2." to the business-objects namespace prefix and "1."
		/// to "System.". Replace acts on every occurrence in the string, so any "2." or "1." inside
		/// a name is expanded too, not just the leading one.
		/// </summary>
		public static string UnTransform(string typeName)
		{
			string rtnValue = typeName.Replace("2.", "OblaVo.Bacchus.BusinessObjects.");
			      rtnValue  = rtnValue.Replace("1.", "System.");
			return rtnValue;
		}
	}

	public class FieldCollectionUtils
	{
		/// <summary>
		/// Returns null for a null or empty string instead of calling the parser. The text is
		/// encoded as UTF-8 bytes and read through FieldCollection.FromXml from an in-memory
		/// stream, so the XML must be readable as UTF-8.
		/// </summary>
		public static QueryBuilder.FieldCollection DeserializeFieldCollection(string fieldCollectionXML, System.Xml.Serialization.XmlSerializer xmlSerializer)
		{
			if (fieldCollectionXML == null || fieldCollectionXML == string.Empty)
			{
				return null;
			}

			// A null serializer falls back to the shared FieldCollection.XmlSerializer, so callers
			// may pass null to mean the default.
			if (xmlSerializer == null)
			{
				xmlSerializer = QueryBuilder.FieldCollection.XmlSerializer;
			}

			byte[] buf = System.Text.Encoding.UTF8.GetBytes(fieldCollectionXML);
			QueryBuilder.FieldCollection fieldCollection;

			using (System.IO.MemoryStream memstream = new System.IO.MemoryStream(buf))
			{
				fieldCollection = QueryBuilder.FieldCollection.FromXml(memstream, xmlSerializer);
			}

			return fieldCollection;
		}

		/// <summary>
		/// One serializer instance is created when the class is first used and is reused by both
		/// one-argument overloads. mLock below makes those calls take turns on it across threads.
		/// </summary>
		private static System.Xml.Serialization.XmlSerializer mSerializer = QueryBuilder.FieldCollection.XmlSerializer;
		private static object mLock = new object();

		/// <summary>
		/// The lock only guards this overload and the one-argument serialize overload. Calls that
		/// pass a serializer directly to the other overload skip it.
		/// </summary>
		public static QueryBuilder.FieldCollection DeserializeFieldCollection(string fieldCollectionXML)
		{
			lock (mLock)
			{
				return DeserializeFieldCollection(fieldCollectionXML, mSerializer);
			}
		}

		/// <summary>
		/// Serializes a field collection with the shared serializer, under the same lock used by
		/// deserialization, so the cached serializer is never used by two threads at once through
		/// these entry points.
		/// </summary>
		public static string SerializeCondition(QueryBuilder.FieldCollection fieldCollection)
		{
			lock (mLock)
			{
				return SerializeCondition(fieldCollection, mSerializer);
			}
		}

		/// <summary>
		/// A null collection gives null rather than an empty string, which
		/// DeserializeFieldCollection also maps back to null.
		/// </summary>
		public static string SerializeCondition(QueryBuilder.FieldCollection fieldCollection, System.Xml.Serialization.XmlSerializer xmlSerializer)
		{
			if (fieldCollection == null)
			{
				return null;
			}

			if (xmlSerializer == null)
			{
				xmlSerializer = QueryBuilder.FieldCollection.XmlSerializer;
			}

			byte[] buf;

			using (System.IO.MemoryStream memstream = new System.IO.MemoryStream())
			{
				fieldCollection.SaveAsXml(memstream, xmlSerializer);
				// ToArray copies every written byte whatever the stream position is, so there is
				// no need to rewind before reading the buffer.
				buf = memstream.ToArray();
			}

			// The bytes are decoded as UTF-8, which matches the encoding
			// DeserializeFieldCollection uses to turn the string back into bytes.
			return System.Text.Encoding.UTF8.GetString(buf);
		}
	}

	/// <summary>
	/// Provides helper methods for serializing / deserializing condition objects
	/// </summary>
	public class ConditionUtils
	{
		private ConditionUtils() {}

		/// <summary>
		/// Builds a filter that matches other objects with the same Name under the same parent,
		/// excluding the object itself by ID. For example, ("Folder", "A", 5, -1) gives Folder.Name
		/// = "A" AND Folder.ID &lt;&gt; 5 AND Folder.ParentID IS NULL.
		/// </summary>
		public static Condition GetUniqueNameAtLevelCondition(string objectName, string name, int objectID, int parentID)
		{
			//according to spec empty parentid will be passed when not assigned, but
			//the condition will fail if we put numeric value in. This will arise when we save
			//a document which is checked out, then try to save a new version
			SimpleCondition parent_condition = new SimpleCondition(objectName + ".ParentID", Operator.Equality, parentID);
			// A parentID of -1 means no parent, so the equality test is swapped for IS NULL. Any
			// other value, including 0, is compared as a number.
			if(parentID == -1) 
				parent_condition = new SimpleCondition(objectName + ".ParentID", Operator.IsNull);

			return new Conjunction(
				new SimpleCondition(objectName + ".Name", Operator.Equality, name),
				new SimpleCondition(objectName + ".ID", Operator.Inequality, objectID),
				parent_condition
				);
		}


		/// <summary>
		/// Same as the level-aware filter but without a parent term, so the name is checked across
		/// all objects of that type. Passing an unsaved object's ID still excludes only rows with
		/// that exact ID.
		/// </summary>
		public static CompoundCondition GetUniqueNameCondition(string objectName, string name, int objectID)
		{
			return new Conjunction(
				new SimpleCondition(objectName + ".Name", Operator.Equality, name),
				new SimpleCondition(objectName + ".ID", Operator.Inequality, objectID)
				);
		}

		/// <summary>
		/// Rewrites an IsEmployee filter into SupplierID/CustomerID null checks inside a compound
		/// condition. At each level only the first matching simple condition is rewritten before
		/// the method returns. Nested compounds met earlier in the loop are rewritten recursively,
		/// and the loop then carries on. A simple condition or null input is left untouched.
		/// </summary>
		public static void ReplacePersonIsEmployeeCondition(Condition condition)
		{
			if (condition == null || !(condition is CompoundCondition))
			{
				return;
			}
			
			CompoundCondition cmpCondition = (CompoundCondition) condition;
			// index follows the position of cond in Conditions so that RemoveAt removes exactly
			// that entry. It has to be incremented for every entry that is kept.
			int index = 0;

			// The list is changed inside this foreach, but the method returns straight after the
			// change, so the enumerator is never advanced over the altered list.
			foreach(Condition cond in cmpCondition.Conditions)
			{
				if (cond is SimpleCondition)
				{
					SimpleCondition simpleCond = (SimpleCondition) cond;
					if (!simpleCond.FieldName.EndsWith("IsEmployee"))
					{
						index++;
						continue;
					}

					// Drops "IsEmployee" and the one separator character before it. For example,
					// "Person.IsEmployee" has IndexOf 7, so Substring(0, 6) gives "Person". A
					// field named exactly "IsEmployee" gives a length of -1, and Substring throws
					// ArgumentOutOfRangeException.
					string baseName = simpleCond.FieldName.Substring(0, 
						simpleCond.FieldName.IndexOf("IsEmployee") - 1);
				
					cmpCondition.Conditions.RemoveAt(index);

					SimpleCondition supplierPropertyCondition = new SimpleCondition();
					supplierPropertyCondition.FieldName = String.Format("{0}.{1}", baseName, "SupplierID");

					SimpleCondition customerPropertyCondition = new SimpleCondition();
					customerPropertyCondition.FieldName = String.Format("{0}.{1}", baseName, "CustomerID");

					CompoundCondition newCondition = new CompoundCondition();
					newCondition.Add(supplierPropertyCondition);
					newCondition.Add(customerPropertyCondition);
			
					// The replacement is appended at the end of the list, not put at the removed
					// position, so the order of the conditions changes.
					cmpCondition.Conditions.Add(newCondition);

					// && binds tighter than ||, so this reads IsTrue OR (Equality AND value is
					// true). Employee means both IDs are null (And). Every other operator or
					// value, including Equality with false, becomes either ID not null (Or).
					if (simpleCond.Code == Operator.IsTrue ||
						simpleCond.Code == Operator.Equality && ValueIsTrue(simpleCond))
					{
						supplierPropertyCondition.Code = Operator.IsNull;
						customerPropertyCondition.Code = Operator.IsNull;
						newCondition.Junction = Junction.And;
						return;
					}
					else
					{
						supplierPropertyCondition.Code = Operator.IsNotNull;
						customerPropertyCondition.Code = Operator.IsNotNull;
						newCondition.Junction = Junction.Or;
						return;
					}
				}
				else if (cond is CompoundCondition)
				{
					ReplacePersonIsEmployeeCondition(cond);
				}

				index++;
			}
		}

		/// <summary>
		/// True only for exactly one value that is a boxed Boolean set to true. A string "true",
		/// the number 1 or several values all count as not true.
		/// </summary>
		private static bool ValueIsTrue(SimpleCondition condition)
		{
			return condition.Values.Count == 1 && condition.Values[0] is Boolean &&
				(Boolean) condition.Values[0]; 
		}

		/// <summary>
		/// This serializer and lock are separate from FieldCollectionUtils' own, so condition and
		/// field-collection calls do not block each other.
		/// </summary>
		private static System.Xml.Serialization.XmlSerializer mSerializer = Condition.XmlSerializer;

		private static object mLock = new Object();
		/// <summary>
		/// Thread-safe entry point that shares the cached condition serializer. It locks on the
		/// same object as SerializeCondition(Condition).
		/// </summary>
		public static Condition DeserializeCondition(string conditionXML)
		{
			lock (mLock)
			{
				return DeserializeCondition(conditionXML, mSerializer);
			}
		}
		/// <summary>
		/// A null or empty string gives null. The XML is read as UTF-8 bytes, and a null serializer
		/// falls back to Condition.XmlSerializer.
		/// </summary>
		public static Condition DeserializeCondition(string conditionXML, System.Xml.Serialization.XmlSerializer xmlSerializer)
		{
			if(conditionXML == null || conditionXML == String.Empty)
			{
				return null;
			}

			byte[] buf = System.Text.Encoding.UTF8.GetBytes(conditionXML);
			Condition condition;

			using (System.IO.MemoryStream memStream = new System.IO.MemoryStream(buf))
			{
                if (xmlSerializer == null)
                {
                    xmlSerializer = Condition.XmlSerializer;
                }
				condition = Condition.FromXml(memStream, xmlSerializer);
			}
		
			return condition;
		}
	
		public static string SerializeCondition(Condition condition)
		{
			lock (mLock)
			{
				return SerializeCondition(condition, mSerializer);
			}
		}
		
        /// <summary>
        /// A null condition gives null. The output is the UTF-8 decoding of every byte SaveAsXml
        /// wrote, so DeserializeCondition can read it back.
        /// </summary>
        public static string SerializeCondition(Condition condition, System.Xml.Serialization.XmlSerializer xmlSerializer)
        {

            if (condition == null)
            {
                return null;
            }

            byte[] buf;

            using (System.IO.MemoryStream memStream = new System.IO.MemoryStream())
            {
                if (xmlSerializer == null)
                {
                    xmlSerializer = Condition.XmlSerializer;
                }
                condition.SaveAsXml(memStream, xmlSerializer);
                buf = memStream.ToArray();
            }

            return System.Text.Encoding.UTF8.GetString(buf);
        }
	}

	/// <summary>
	/// Pairs a grid's view stream with its default relation index. ViewUtils only creates this
	/// wrapper when the index is above -1; otherwise it stores the bare stream.
	/// </summary>
	public class GridViewData
	{
		private System.IO.MemoryStream mViewData;
		/// <summary>
		/// Defaults the relation index to -1.
		/// </summary>
		public GridViewData(System.IO.MemoryStream data) : this(data, -1)
		{}
	
	private int mDefaultRelationIndex = -1;

		public GridViewData(System.IO.MemoryStream data, int defaultRelationIndex)
		{
			mViewData = data;
			mDefaultRelationIndex = defaultRelationIndex;
		}

		public System.IO.MemoryStream MemoryStream
		{
			get
			{
				return mViewData;
			}
		}
		
		public int DefaultRelationIndex
		{
			get
			{
				return mDefaultRelationIndex;
			}
		}
	}

	public class ViewUtils
	{
		/// <summary>
		/// Field name that GetModuleKey compares against with exact, case-sensitive string
		/// equality.
		/// </summary>
		private const string ModuleKeyProperty = "UserView.ModuleKey";
		private ViewUtils() {}

		/// <summary>
		/// Marker written between a view's XML text and its relation index digits.
		/// </summary>
		private const string DefaultRelationSplitter = "DefaultRelationIndex";

		/// <summary>
		/// Splits each string at the first occurrence of the marker. For example,
		/// "&lt;v/&gt;DefaultRelationIndex3" gives a GridViewData with the XML "&lt;v/&gt;" and
		/// index 3. A suffix of -1, or no marker at all, gives a bare MemoryStream. Every element
		/// must be a string, and a suffix that is not an integer makes Int32.Parse throw
		/// FormatException.
		/// </summary>
		public static System.Collections.ArrayList GetGridDataList(System.Collections.ArrayList xmlStringsList)
		{
			System.Collections.ArrayList streamsList = new System.Collections.ArrayList();;
			foreach (string data in xmlStringsList)
			{
				int defaultRealtionIndex = -1;
				string xmlDataString = data;

				int temPos = data.IndexOf(DefaultRelationSplitter);
				if( temPos > -1)
				{
					xmlDataString = data.Substring(0, temPos);
					defaultRealtionIndex = Int32.Parse(data.Substring(temPos + DefaultRelationSplitter.Length));
				}
				// The writer is never disposed, so the stream stays open for the caller. AutoFlush
				// pushes each Write into the stream, and rewinding to 0 lets readers start at the
				// beginning.
				System.IO.MemoryStream viewO = new System.IO.MemoryStream();
				System.IO.StreamWriter sw = new System.IO.StreamWriter(viewO);
				sw.AutoFlush = true;
				sw.Write(xmlDataString);
				viewO.Position = 0;
				if(defaultRealtionIndex > -1)
				{
					streamsList.Add(new GridViewData(viewO, defaultRealtionIndex));
				}
				else
				{
					streamsList.Add(viewO);
				}
			}
			return streamsList;
		}

		/// <summary>
		/// The reverse of GetGridDataList: each element must be a MemoryStream or a GridViewData.
		/// The marker and index are always appended, with -1 for a bare stream, so the output
		/// round-trips back to the same stream-or-wrapper choice.
		/// </summary>
		public static System.Collections.ArrayList GetXmlStringsList(System.Collections.ArrayList streamsList)
		{
			System.Collections.ArrayList xmlStringsList = new System.Collections.ArrayList();
			
			foreach (object data in streamsList)
			{
				int defaultRealtionIndex = -1;
				System.IO.MemoryStream viewData;
				
				if(data is GridViewData)
				{
					GridViewData gData = (GridViewData)data;	
					viewData = gData.MemoryStream;
					defaultRealtionIndex = gData.DefaultRelationIndex;
				}
				else
				{
					viewData = (System.IO.MemoryStream)data;
				}

				// The stream is rewound before reading, so content already read by someone else is
				// still captured in full.
				viewData.Position = 0;

				// leaveOpen keeps the caller's stream usable after the reader is disposed.
				using (System.IO.StreamReader sr = new System.IO.StreamReader(viewData, System.Text.Encoding.UTF8, true, 1024, true))
				{
					xmlStringsList.Add(string.Format("{0}{1}{2}", sr.ReadToEnd(), DefaultRelationSplitter, defaultRealtionIndex));
				}
			}
			return xmlStringsList;
		}
				
		/// <summary>
		/// Turns the list into one XML document with XmlSerializer over ArrayList. A null or empty
		/// list gives an empty string, not an XML document, and DeserializeViewInfo maps that empty
		/// string to null.
		/// </summary>
		public static string SerializeViewInfo(System.Collections.ArrayList stringsList)
		{
			if (stringsList == null || stringsList.Count == 0) 
			{
				return string.Empty;
			}

			System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(System.Collections.ArrayList));
			using (System.IO.MemoryStream mem_stream = new System.IO.MemoryStream())
			{
				serializer.Serialize(mem_stream, stringsList);
				mem_stream.Position = 0;

				// StreamReader detects the encoding from any byte-order mark that the serializer
				// wrote, so the mark does not end up in the returned text.
				using (System.IO.StreamReader sr = new System.IO.StreamReader(mem_stream))
				{
					return sr.ReadToEnd();
				}
			}
		}

		/// <summary>
		/// Writes the text into a memory stream through a StreamWriter, rewinds it and deserializes
		/// an ArrayList from it. Null or empty input gives null, so an empty list saved by
		/// SerializeViewInfo comes back as null rather than an empty list.
		/// </summary>
		public static System.Collections.ArrayList DeserializeViewInfo(string viewXml)
		{
			if (viewXml == null || viewXml.Length == 0) 
			{
				return null;
			}

			System.Collections.ArrayList viewsXml = new System.Collections.ArrayList();
			using (System.IO.MemoryStream memStream = new System.IO.MemoryStream())
			{
				using (System.IO.StreamWriter sw = new System.IO.StreamWriter(memStream))
				{
					sw.AutoFlush = true;
					sw.Write(viewXml);
					memStream.Position = 0L;

					System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(System.Collections.ArrayList));
					viewsXml = (System.Collections.ArrayList)serializer.Deserialize(memStream);
				}
			}

			return viewsXml;
		}

		/// <summary>
		/// Only top-level conditions are searched, and nested compounds are not entered. The first
		/// matching simple condition's first value is cast to ModuleKey; an empty Values list or a
		/// value of another type throws. Without a match the result is ModuleKey.None.
		/// </summary>
		public static ModuleKey GetModuleKey(Condition condition)
		{
			if (condition is CompoundCondition)
			{
				CompoundCondition comp = condition as CompoundCondition;
				
				foreach(Condition con in comp)
				{
					SimpleCondition scon = con as SimpleCondition;
					if (scon != null && scon.FieldName == ModuleKeyProperty)
					{
						return (ModuleKey)scon.Values[0];
					}
				}
			}
			else if (condition is SimpleCondition)
			{
				SimpleCondition scon = condition as SimpleCondition;
				if (scon.FieldName == ModuleKeyProperty)
				{
					return (ModuleKey)scon.Values[0];
				}
			}

			return ModuleKey.None;
		}
	}

	/// <summary>
	/// Provides consistent event types for any object supporting web events
	/// </summary>
	public sealed class ChannelEventTypes
	{
		/// <summary>
		/// Event type strings shared by the event channels named below.
		/// </summary>
		public const string Added = "Added";
		public const string Updated = "Updated";
		public const string Deleted = "Deleted";
	}

	/// <summary>
	/// Provides access to all text identifiers for registered web event channels
	/// </summary>
	public sealed class ChannelNames
	{
		/// <summary>
		/// Each constant's value is the same as its name except IncidentSourceID and
		/// AuditNumberSequnce, so code that matches on the strings must use the values.
		/// </summary>
		public const string ActivityOutcome = "ActivityOutcome";
		public const string ActivityItemFolder = "ActivityItemFolder";
		public const string ActivityType = "ActivityType";
		public const string AnalysisFolder = "AnalysisFolder";
		public const string ApprovalTemplate = "ApprovalTemplate";
		public const string AssessmentBody = "AssessmentBody";
		public const string Audit = "Audit";
		public const string AuditCategory = "AuditCategory";
		public const string AuditChecklistTemplate = "AuditChecklistTemplate";
		public const string AuditFolder = "AuditFolder";
		public const string AuditIncident = "AuditIncident";
		public const string AuditNumberSequence = "AuditNumberSequence";
		public const string AuditStatus = "AuditStatus";
		public const string AuditUserDefinedField1 = "AuditUserDefinedField1";
		public const string AuditUserDefinedField2 = "AuditUserDefinedField2";
		public const string AreaOfStandard = "AreaOfStandard";
		public const string BankQuestion = "BankQuestion";
		public const string ChangeRequestFolder = "ChangeRequestFolder";
		public const string ChangeRequestSeverity = "ChangeRequestSeverity";

		public const string CompetencyLevel = "CompetencyLevel";
		public const string CompetencyStatus = "CompetencyStatus";
		public const string CompetencyTemplate = "CompetencyTemplate";
		public const string CopyholderTemplate = "CopyholderTemplate";
		public const string Country = "Country";
		public const string Currency = "Currency";
		public const string Customer = "Customer";
		public const string CustomerFolder = "CustomerFolder";
		public const string CustomerReference = "CustomerReference";
		public const string CustomerUserDefinedField1 = "CustomerUserDefinedField1";
		public const string CustomerUserDefinedField2 = "CustomerUserDefinedField2";
		public const string CustomerUserDefinedField3 = "CustomerUserDefinedField3";
		public const string CustomerUserDefinedField4 = "CustomerUserDefinedField4";
		public const string CustomerUserDefinedField5 = "CustomerUserDefinedField5";


		public const string Document = "Document";
		public const string DocumentCheckOut = "DocumentCheckOut";
		public const string DocumentReviewOutcome = "DocumentReviewOutcome";
		public const string DocumentType = "DocumentType";
		public const string DocumentUserDefinedField1 = "DocumentUserDefinedField1";
		public const string DocumentUserDefinedField2 = "DocumentUserDefinedField2";
		public const string DocumentUserDefinedField3 = "DocumentUserDefinedField3";
		public const string DocumentUserDefinedField4 = "DocumentUserDefinedField4";
		public const string DocumentUserDefinedField5 = "DocumentUserDefinedField5";
		public const string Department = "Department";
		public const string DocumentFolder = "DocumentFolder";

		public const string EquipmentItem = "EquipmentItem";
		public const string EquipmentItemFolder = "EquipmentItemFolder";
		public const string EquipmentItemLocation = "EquipmentItemLocation";
		public const string EquipmentItemType = "EquipmentItemType";

		public const string FaultCategory = "FaultCategory";
		public const string FolderCategory = "FolderCategory";
		public const string Group = "Group";


		public const string Incident = "Incident";
		public const string IncidentFolder = "IncidentFolder";
		public const string IncidentStageFolder = "IncidentStageFolder";
		public const string IncidentStageActionFolder = "IncidentStageActionFolder";
		public const string IncidentMandatoryFieldSet = "IncidentMandatoryFieldSet";
		public const string IncidentNonConformance = "IncidentNonConformance";
		public const string IncidentSourceType = "IncidentSourceType";
		public const string IncidentStageType = "IncidentStageType";
		public const string IncidentStatus = "IncidentStatus";
		public const string IncidentTemplate = "IncidentTemplate";
		public const string IncidentUserDefinedField1 = "IncidentUserDefinedField1";
		public const string IncidentUserDefinedField2 = "IncidentUserDefinedField2";
		public const string IncidentUserDefinedField3 = "IncidentUserDefinedField3";
		public const string IncidentUserDefinedField4 = "IncidentUserDefinedField4";
		public const string IncidentUserDefinedField5 = "IncidentUserDefinedField5";
		public const string IncidentVirtualFolder = "IncidentVirtualFolder";

		public const string Initiative = "Initiative";



		public const string JobRole = "JobRole";

		public const string Location = "Location";

		public const string Manufacturer = "Manufacturer";

		public const string OccurrenceAnalysisFolder = "OccurrenceAnalysisFolder";
		public const string OtherSubject = "OtherSubject";

		public const string PeopleFolder = "PeopleFolder";
		public const string Person = "Person";
		public const string PersonReviewType = "PersonReviewType";
		public const string PersonUserDefinedField1 = "PersonUserDefinedField1";
		public const string PersonUserDefinedField2 = "PersonUserDefinedField2";
		public const string Process = "Process";
		public const string ProductService = "ProductService";
		
		public const string QuestionBankCategory = "QuestionBankCategory";

		public const string ReportItem = "ReportItem";
		public const string Resolution = "Resolution";
		public const string Revision = "Revision";
		public const string RiskAssessmentMatrix = "RiskAssessmentMatrix";
		public const string RootCause = "RootCause";
		public const string Route = "Route";
		public const string Severity = "Severity";
		
		public const string StandardItem = "StandardItem";
		public const string StaticRole = "StaticRole";
		public const string Supplier = "Supplier";
		public const string SupplierApprovalBasis = "SupplierApprovalBasis";
		public const string SupplierApprovalStatus = "SupplierApprovalStatus";
		public const string SupplierCategory = "SupplierCategory";
		public const string SupplierFolder = "SupplierFolder";
		public const string SupplierStandardType = "SupplierStandardType";
		public const string SupplierUserDefinedField1 = "SupplierUserDefinedField1";
		public const string SupplierUserDefinedField2 = "SupplierUserDefinedField2";
		public const string SupplierUserDefinedField8 = "SupplierUserDefinedField8";
		public const string SupplierUserDefinedField9 = "SupplierUserDefinedField9";

		public const string Title = "Title";


		public const string TrainingEvent = "TrainingEvent";
		public const string TrainingEventCategory = "TrainingEventCategory";
		public const string TrainingEventTemplate = "TrainingEventTemplate";
		public const string TrainingUserDefinedField5 = "TrainingUserDefinedField5";
		public const string TrainingUserDefinedField6 = "TrainingUserDefinedField6";
		
		public const string UnavailableReason = "UnavailableReason";
		public const string UserAccount = "UserAccount";
		public const string UserView = "UserView";
		
		public const string WizardTemplate = "WizardTemplate";

		public const string WorkOrderNumber = "WorkOrderNumber";
		public const string DocumentNumberSequence = "DocumentNumberSequence";
		public const string IncidentNumberSequence = "IncidentNumberSequence";
		/// <summary>
		/// Holds the same string as AuditNumberSequence, so both constants refer to one channel.
		/// </summary>
		public const string AuditNumberSequnce = "AuditNumberSequence";
		public const string CustomFieldInfo = "CustomFieldInfo";

		public const string TrainingEventLocation = "TrainingEventLocation";

		public const string TrainingEventFolder = "TrainingEventFolder";

		public const string BankAuditorAction = "BankAuditorAction";  
		public const string AuditQuestionSecondaryAssessment = "AuditQuestionSecondaryAssessment";

        public const string UserSync = "UserSync";
	}

    public sealed class SimpleEventNames
    {
        public const string ApprovalsInvalid = "ApprovalsInvalid";
        public const string ApproversCountInvalid = "ApproversCountInvalid";
        public const string AttachmentAdded = "AttachmentAdded";
        public const string AttachmentRemoved = "AttachmentRemoved";
        public const string CopyHoldersInvalid= "CopyHoldersInvalid";
        public const string EndUpdate = "EndUpdate";
        public const string EquipmentIncidentsCountInvalid = "EquipmentIncidentsCountInvalid";
        public const string IsDirty = "IsDirty";
        public const string LastCycleStatusInvalid = "LastCycleStatusInvalid";
        public const string RequirementRemoved = "RequirementRemoved";
        public const string ScopeItemCountInvalid = "ScopeItemCountInvalid";
        public const string MainScopeItemInvalid = "MainScopeItemInvalid";
        public const string LeadAuditorInvalid = "LeadAuditorInvalid";
        public const string FindingsCountInvalid = "FindingsCountInvalid";
        public const string CustomerIncidentSummaryCountInvalid = "CustomerIncidentSummaryCountInvalid";
        public const string SuppliersIncidentSummaryCountInvalid = "SuppliersIncidentSummaryCountInvalid"; 
        public const string CanCloseInvalid = "CanCloseInvalid";
        public const string StageCanStart = "StageCanStart";
    }

    public sealed class DocumentRevisionStatusField
    {
        public const string CanViewFile = "CanViewFile";
        public const string ActiveRevisionID = "ActiveRevisionID";
		public const string CurrentRevisionReference = "CurrentRevisionReference";
    }


    public sealed class NewIncidentDataField
    {
        public const string IncidentSource = "IncidentSource";
        public const string TemplateID = "TemplateID";
        public const string AuditID = "AuditID";
        public const string AuditDescription = "AuditDescription";
        public const string AuditNumber = "AuditNumber";
		public const string OccurrenceIncidentStageID = "OccurrenceIncidentStageID"; 
		public const string RaisedDate = "RaisedDate";
		public const string RaisingPersonID = "RaisingPersonID"; 
		public const string IncidentDetails = "IncidentDetails";
		public const string DocumentPrimaryScopeItem = "DocumentPrimaryScopeItem";
		public const string ProcessPrimaryScopeItem = "ProcessPrimaryScopeItem";
		public const string AreaOfStandardPrimaryScopeItem = "AreaOfStandardPrimaryScopeItem";
		public const string DepartmentPrimaryScopeItem = "DepartmentPrimaryScopeItem";
		public const string SupplierPrimaryScopeItem = "SupplierPrimaryScopeItem";
		public const string ProductServicePrimaryScopeItem = "ProductServicePrimaryScopeItem";
		public const string ExistingIncidentID = "ExistingIncidentID";
		public const string RaisingCustomerID = "RaisingCustomerID";
		public const string RaisingCustomerPath = "RaisingCustomerPath";
		public const string RaisedAgainstSupplierID = "RaisedAgainstSupplierID";
		public const string RaisedAgainstSupplierPath = "RaisedAgainstSupplierPath";
		public const string RaisedAgainstRevisionTitle = "RaisedAgainstRevisionTitle";
		public const string ViewObjectSecurableCommandID = "ViewObjectSecurableCommandID";	
		public const string AreaOfStandardID = "AreaOfStandardID";
		public const string SeverityID = "SeverityID";
		/// <summary>
		/// The value ends in "TypeID" and differs from the constant's name; data stored under this
		/// key uses the value.
		/// </summary>
		public const string IncidentSourceID = "IncidentSourceTypeID";
        public const string IncidentStatus = "IncidentStatus";
		public const string AuditQuestionID = "AuditQuestionID";
		public const string RelatedStandards = "RelatedStandards";
    }

    /// <summary>
    /// Provides standard tags for relationship elements of xml output streams
    /// </summary>
 	/// <remarks>
    /// This is needed to ensure that business objects can find the correct data
    /// element within the xml stream they are using for initialisation.  
    /// If this is not observed, then there is a risk that the wrong element of
    /// the stream may be read.  
    /// </remarks>
    public sealed class ScopeRelationshipTag
    {
        /// <summary>
        /// Tag names that business objects look for to find their relationship element in an XML
        /// stream, as the remarks above explain.
        /// </summary>
        public const string Document = "Document";
        public const string Department = "Department";
        public const string AreaOfStandard = "AreaOfStandard";
        public const string Process = "Process";
        public const string ProductService = "ProductService";
        public const string Supplier = "Supplier";
        public const string OtherSubject = "OtherSubject";
        public const string Person = "Person";
        public const string EquipmentItem = "EquipmentItem";
        public const string Customer = "Customer";

		public const string HazardRegister = "HazardRegister";
		public const string AssetRegister = "AssetRegister";
		public const string Risk = "Risk";
	}

    public sealed class ConcurrencyConstants
    {
        /// <summary>
        /// Two string keys, one for a single object and one for a collection.
        /// </summary>
        public const string ObjectConcurrency = "ObjectConcurrency";
        public const string CollectionConcurrency = "CollectionConcurrency";
    }
	
	public sealed class NumberDefinitionDefaults
	{
		public const int ID = 1;
	}
	
	public class PathUtils
	{
		private PathUtils() {}
		
		/// <summary>
		/// Joins names[0] through names[index] inclusive with backslashes. For example,
		/// {"A","B","C"} with index 1 builds "A\B\" and then removes the trailing separator to give
		/// "A\B". An index past the array end throws IndexOutOfRangeException, and a negative index
		/// leaves the builder empty, so Remove throws.
		/// </summary>
		public static string GetPathFromStringArray(string[] names, int index)
		{
			System.Text.StringBuilder rtnValue = new System.Text.StringBuilder();
			for (int i=0; i<=index; i++)
			{
				rtnValue.AppendFormat("{0}\\", names[i]);
			}
			rtnValue.Remove(rtnValue.Length-1,1);
			
			return rtnValue.ToString();
		}
	}

	public class CodeLocations
	{
		private const string Client = "Client";
		private const string Location = "Location";

		private CodeLocations() {}
		
		/// <summary>
		/// True only when the "Location" app setting is exactly "Client" under case-sensitive
		/// comparison. A missing setting reads as null and gives false.
		/// </summary>
		public static bool OnClient
		{
			get
			{
				if (ConfigurationSettings.AppSettings[Location] == Client)
				{
					return true;
				}
				return false;
			}
		}
	}

	public class DateFormat
	{
		/// <summary>
		/// Dates with a time of day after midnight get the general "g" pattern, with date and time.
		/// Dates at exactly midnight get the short-date "d" pattern. Empty dates keep their format
		/// string.
		/// </summary>
		public static void ApplyFormat(SmartDate dateValue)
		{
			if (!dateValue.IsEmpty)
			{
				if (dateValue.Date.TimeOfDay > new TimeSpan(0))
				{
					dateValue.FormatString = "{0:g}";
				}
				else
				{
					dateValue.FormatString = "{0:d}";
				}
			}
		}
	}

	public class ConcurrencyUtils
    {
        /// <summary>
        /// Hashes, in collection order, each item's int ID read by reflection from an "ID"
        /// property, then one more int for the flagged item. For example, IDs 3 and 7 with 7
        /// flagged write 3, 7, -7 and hash those bytes. The same IDs in another order give a
        /// different checksum. An empty collection returns an empty string.
        /// </summary>
        public static string GenerateMD5Checksum(System.Collections.IList coll, string flagProperty)
		{
			string checksum = String.Empty;

			if(coll.Count > 0)
			{
                int flagObjectID = 0;

				using (System.IO.MemoryStream memstream = new System.IO.MemoryStream())
				{
					System.IO.BinaryWriter writer = new System.IO.BinaryWriter(memstream);
                    
                    try
                    {
						foreach (object item in coll)
						{
                            System.Reflection.PropertyInfo idProperty = item.GetType().GetProperty("ID");
                            int objectID = (int) idProperty.GetValue(item, null);
                            
                            writer.Write(objectID);

                            // Determine whether we have the flag object
                   
                            System.Reflection.PropertyInfo flagProp = item.GetType().GetProperty(flagProperty);
                            // Items without the flag property are skipped for flagging. When
                            // several items are flagged, the last one wins, and the property value
                            // must be a bool or the cast throws.
                            if (flagProp != null) 
                            {
                                if ((bool) flagProp.GetValue(item, null) == true) 
                                {
                                    flagObjectID = objectID;
                                }
                            }
						}

                        // Convert flag object flag to a negative number

                        writer.Write((flagObjectID > 0 ? -flagObjectID : flagObjectID));
                      
						// Flush pushes the writer's buffered bytes into the stream, and the seek
						// is needed because ComputeHash(Stream) reads from the current position to
						// the end. Without it the hash would cover no bytes.
						writer.Flush();
						memstream.Seek(0, System.IO.SeekOrigin.Begin);

						MD5 md5 = new MD5CryptoServiceProvider();
						// The 16-byte MD5 digest is Base64-encoded into a 24-character string.
						checksum = Convert.ToBase64String(md5.ComputeHash(memstream));
                    }
                    finally
                    {
                       // Closing the writer also closes the memory stream, so the using block that
                       // follows disposes a stream that is already closed.
                       writer.Close();
                    }
				}
			}

			return checksum;
		}
	}

    /// <summary>
    /// Define consistent messages for  displaying on the UI when processing signature requests.
    /// </summary>
    public sealed class SignatureConstants 
    {
        public const string SignatureRequired = "Signature Required";
        public const string SignatureFailed = "Signature Failed";
        public const string SignatureFailedUserLoggedOut = "Signature Fail - User Logout";
        public const string SignatureFailedInvalidSSOAccessToken = "Signature Failed - Invalid SSO Access Token";
    }

    public sealed class PasswordConstants
    {
        public const int PasswordHashVersion = 2;
    }

    /// <summary>
    /// Define consistent properties for use with SupplierListCriteria built criteria objects
    /// </summary>
    public sealed class SupplierListCriteriaConstants
    {
        public const string DisableLoadCalculatedField = "DisableLoadCalculatedField";
    }

    /// <summary>
    /// Define consistent properties for use with object get built criteria objects
    /// </summary>
    public sealed class CommonConstants
    {
		/// <summary>
		/// Same string as SupplierListCriteriaConstants.DisableLoadCalculatedField, so criteria
		/// built with either constant use one key.
		/// </summary>
		public const string DisableLoadCalculatedField = "DisableLoadCalculatedField";
    }

	/// <summary>
	/// Decides whether two stored view lists match. Both null counts as equal, one null or
	/// different counts as unequal, and then the last entry and each earlier entry are compared in
	/// turn.
	/// </summary>
	public class ViewInfoComparer : IComparison
	{
		public bool AreEqual(object oldState, object newState)
		{
			System.Collections.ArrayList oldgrids = oldState as System.Collections.ArrayList;
			System.Collections.ArrayList newgrids = newState as System.Collections.ArrayList;
			
			if (oldgrids == null && newgrids == null)
			{
				return true;
			}
		
			if (oldgrids == null || newgrids == null)
			{
				return false;
			}

			if (oldgrids.Count != newgrids.Count)
			{
				return false;
			}

         // Comparison fails only if view information is changed
         // Column defaults in views can be updated by user
         // but should not invalidate a workitem

         if (!oldgrids[oldgrids.Count-1].ToString().Equals(newgrids[newgrids.Count-1]))
            return false;

			// Earlier entries are compared with Equals by position, so for string entries any
			// difference in content or order counts as a change.
			for (int i = 0; i < oldgrids.Count - 1; i++)
			{
				if (! oldgrids[i].Equals(newgrids[i]))
				{
					return false;
				}
			}

			return true;
		}

	}
}
