using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Security
{
	/// <summary>
	/// The state definition of a dynamic role or conditional permission (the StateDef column): the
	/// conditions an object must meet, all of them, or any one when OrOperator is set. The text is
	/// this class in XML, e.g.
	/// &lt;DynamicStateDefinition&gt;&lt;ID&gt;21&lt;/ID&gt;&lt;MatchConditions&gt;&lt;MatchCondition&gt;
	/// &lt;PropertyName&gt;StatusID&lt;/PropertyName&gt;&lt;MatchValue&gt;3&lt;/MatchValue&gt;&lt;ValueType&gt;int&lt;/ValueType&gt;
	/// &lt;/MatchCondition&gt;&lt;/MatchConditions&gt;&lt;/DynamicStateDefinition&gt;
	/// </summary>
	[Serializable]
	public class DynamicStateDefinition {
		private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(DynamicStateDefinition));

		public DynamicStateDefinition() {
			this.MatchConditions = new List<MatchCondition>();
		}

		/// <summary>
		/// Reads the definition from its text; throws when the text is not a state definition.
		/// </summary>
		public DynamicStateDefinition(string stateDefinition) {
			DynamicStateDefinition read;
			using (StringReader reader = new StringReader(stateDefinition)) {
				read = (DynamicStateDefinition)Serializer.Deserialize(reader);
			}
			this.ID = read.ID;
			this.OrOperator = read.OrOperator;
			this.AppliedToSecurableCommand = read.AppliedToSecurableCommand;
			this.MatchConditions = read.MatchConditions;
		}

		public int ID { get; set; }

		public bool OrOperator { get; set; }

		/// <summary>
		/// The command a conditional permission grants when its conditions hold.
		/// </summary>
		public SecurableCommandID AppliedToSecurableCommand { get; set; }

		public List<MatchCondition> MatchConditions { get; set; }

		[Serializable]
		public class MatchCondition {
			public MatchCondition() {
				this.ValueType = "string";
				this.Operator = CompareMethod.Equal;
			}

			public string PropertyName { get; set; }

			public string MatchValue { get; set; }

			/// <summary>
			/// "string", "int" or "bool".
			/// </summary>
			public string ValueType { get; set; }

			public CompareMethod Operator { get; set; }

			/// <summary>
			/// The property holds a user ID to match with the user's own.
			/// </summary>
			public bool MatchUserID { get; set; }

			/// <summary>
			/// The property holds department IDs to match with the user's department.
			/// </summary>
			public bool MatchDepartmentID { get; set; }

			/// <summary>
			/// The property's item must lie at or below MatchValue in HierarchicalFieldSourceTable.
			/// </summary>
			public bool MatchHierarchicalField { get; set; }

			public string HierarchicalFieldSourceTable { get; set; }

			/// <summary>
			/// Paths must be equal rather than one below the other.
			/// </summary>
			public bool UseFullPath { get; set; }
		}
	}
}
