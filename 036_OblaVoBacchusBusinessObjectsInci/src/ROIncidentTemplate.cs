/*
 * Read-only snapshot of an incident template holding an ID, a name and a wizard template module.
 * It is filled either from a reader row whose columns GetSelectProperties names, or from an
 * editable IncidentTemplate. It reports itself as flat, with no hierarchy, no children and a
 * parent ID of -1. Equals, the == and != operators and GetHashCode all rest on ID alone, so two
 * snapshots of the same template compare equal even when their names differ.
 */
using System;
using System.Text;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils;
using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	[Serializable()]
	public class ROIncidentTemplate: BacchusReadOnlyBase, IReferenceItem
	{
		#region Member Variables
		private string mName = string.Empty;
		private IncidentWizardTemplateModule mTemplateModule;
		#endregion

		#region Constructors
		private ROIncidentTemplate()
		{
		}
		#endregion

		#region IReferenceItem Members

		public string Name
		{
			get{return mName;}
		}

		public string FullName
		{
			get{return mName;}
		}

		public bool IsHierarchical
		{
			get{return false;}
		}

		public int ParentID
		{
			get{return -1;}
		}

		public bool HasChildren
		{
			get{return false;}
		}

		/// <summary>
		/// Acts only when fromItem is an IncidentTemplate; any other item is ignored without error.
		/// It copies name and module, then calls NotifyEvent with EndUpdate and this object.
		/// </summary>
		public void ApplyValues(IReferenceItem fromItem)
		{
			if(fromItem is IncidentTemplate)
			{
				IncidentTemplate template = fromItem as IncidentTemplate;
				mName = template.Name;
				mTemplateModule = template.TemplateModule;
				NotifyEvent("EndUpdate", this);
			}
		}

		public IncidentWizardTemplateModule TemplateModule
		{
			get{return mTemplateModule;}
		}
		#endregion

		#region Equality Stuff
		public override string ToString ()
		{
			return "ROIncidentTemplate/"+this.ID;
		}

		public override bool Equals(object obj)
		{
			// The as-cast yields null for any other type, so objects of other types are never
			// equal to this one.
			if(obj == null || (obj as ROIncidentTemplate) == null)
			{
				return false;
			}
			else
			{
				return this.ID.Equals((obj as ROIncidentTemplate).ID);
			}
		}

		public static bool operator == (ROIncidentTemplate incidentTemplateA, ROIncidentTemplate incidentTemplateB)
		{
			// Object.Equals deals with either side being null before it calls the overridden
			// Equals, and Equals compares with object-typed ==, so this operator does not recurse
			// into itself.
			return Object.Equals(incidentTemplateA, incidentTemplateB);
		}

		public static bool operator != (ROIncidentTemplate incidentTemplateA, ROIncidentTemplate incidentTemplateB)
		{
			return !(incidentTemplateA == incidentTemplateB);
		}

		public override int GetHashCode()
		{
			// Hashes the same ID-based text as ToString, so objects that are equal by ID also hash
			// equally; for ID 12 the hashed text is ROIncidentTemplate/12.
			return ("ROIncidentTemplate/"+this.ID).GetHashCode();
		}
		#endregion

		#region Shared Stuff
		/// <summary>
		/// Copies only the name, so the template module keeps whatever value it already had; any
		/// argument that is not an ROIncidentTemplate leaves the object unchanged.
		/// </summary>
		public override void ApplyValues(BacchusReadOnlyBase roObject)
		{
			ROIncidentTemplate incidentTemplate = roObject as ROIncidentTemplate;
			if(incidentTemplate != null)
			{
				mName = incidentTemplate.Name;
			}
		}

		/// <summary>
		/// Field order matters, because the positional branch of Fetch reads ID at 0, Name at 1 and
		/// TemplateModule at 2.
		/// </summary>
		public static FieldCollection GetSelectProperties()
		{
			FieldCollection fields = new FieldCollection();
			fields = new FieldCollection();
			fields.Add("IncidentTemplate.ID");
			fields.Add("IncidentTemplate.Name");
			fields.Add("IncidentTemplate.TemplateModule");
			return fields;
		}

		internal static ROIncidentTemplate GetROIncidentTemplate(CSLA.Data.SafeDataReader reader, bool textBased)
		{
			ROIncidentTemplate incidentTemplate = new ROIncidentTemplate();
			incidentTemplate.Fetch(reader, textBased);
			return incidentTemplate;
		}

		/// <summary>
		/// Create a ROIncidentTemplate from a IncidentTemplate.
		/// </summary>
		/// <param name="template">IncidentTemplate</param>
		/// <returns></returns>
		internal static ROIncidentTemplate NewROIncidentTemplate(IncidentTemplate template)
		{
			// A null template throws NullReferenceException at the first member access, before
			// anything is returned.
			ROIncidentTemplate result = new ROIncidentTemplate();
			result.SetID(template.ID);
			result.mName = template.Name;
			result.mTemplateModule = template.TemplateModule;
			return result;
		}

		private void Fetch(CSLA.Data.SafeDataReader reader, bool textBased)
		{
			// When textBased is true, columns are read by name. Otherwise they are read by
			// position, in the order GetSelectProperties lists them.
			if (textBased)
			{
				this.SetID(reader.GetInt32("ID"));
				mName = reader.GetString("Name");
				// The stored integer is cast straight to the enum, so a value with no matching
				// member is kept as that number rather than rejected.
				this.mTemplateModule = (IncidentWizardTemplateModule)reader.GetInt32("TemplateModule");
			}
			else
			{
				this.SetID(reader.GetInt32(0));
				mName = reader.GetString(1);
				this.mTemplateModule = (IncidentWizardTemplateModule)reader.GetInt32(2);
			}
		}
		#endregion

		#region IReferenceItem Members


		/// <summary>
		/// Gives the same value as Name and FullName.
		/// </summary>
		public string FriendlyName
		{
			get
			{
				return this.FullName;
			}
		}

		#endregion
	}
}
