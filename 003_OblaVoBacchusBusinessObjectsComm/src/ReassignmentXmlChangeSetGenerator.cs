using System.IO;
using System.Xml;
using OblaVo.Bacchus.Traceability;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Writes the change set of one reassigned record: the owner field named by the action's
	/// metadata path going from the action's FromValue to its ToValue, and the reason given.
	/// </summary>
	public class ReassignmentXmlChangeSetGenerator : XmlChangeSetGenerator
	{
		private readonly IReassignAction mAction;
		private readonly int mRecordID;

		public ReassignmentXmlChangeSetGenerator(IReassignAction action, int recordID)
		{
			mAction = action;
			mRecordID = recordID;
		}

		public string GenerateChangeSet(string reason)
		{
			mXmlDoc = new XmlDocument();

			XmlElement changes = mXmlDoc.CreateElement("changes");
			changes.SetAttribute("typeName", mAction.MetaDataPath.Split('.')[0]);
			changes.SetAttribute("name", mAction.GetRecordLeftFriendlyName(mRecordID));
			changes.SetAttribute("id", mRecordID.ToString());
			changes.AppendChild(CreatePropertyChange(mAction.MetaDataPath, mAction.FromValue, mAction.ToValue));
			changes.AppendChild(CreatePropertyChange("Reason", string.Empty, reason));
			mXmlDoc.AppendChild(changes);

			using (StringWriter sw = new StringWriter())
			{
				mXmlDoc.Save(sw);
				return sw.ToString();
			}
		}

		private XmlElement CreatePropertyChange(string name, string from, string to)
		{
			XmlElement change = mXmlDoc.CreateElement("propertyChange");
			change.SetAttribute("name", name);
			change.SetAttribute("typeName", typeof(string).FullName);
			change.AppendChild(mXmlDoc.CreateElement("from")).InnerText = from ?? string.Empty;
			change.AppendChild(mXmlDoc.CreateElement("to")).InnerText = to ?? string.Empty;
			return change;
		}
	}
}
