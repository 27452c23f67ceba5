// Stands in for the configuration classes of the Exception Management Application Block: the handler of the
// app config section exceptionManagement and the settings it returns, e.g.
//   <section name="exceptionManagement" type="Microsoft.ApplicationBlocks.ExceptionManagement.ExceptionManagerSectionHandler, Microsoft.ApplicationBlocks.ExceptionManagement" />
//   <exceptionManagement mode="on"><publisher mode="on" assembly="..." type="..." anyOtherAttribute="..." /></exceptionManagement>
// A publisher without assembly/type is the block's DefaultPublisher (event log).
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Configuration;
using System.Xml;

namespace Microsoft.ApplicationBlocks.ExceptionManagement
{
	public class ExceptionManagerSectionHandler : IConfigurationSectionHandler
	{
		public object Create(object parent, object configContext, XmlNode section)
		{
			ExceptionManagementSettings settings = new ExceptionManagementSettings();
			settings.Mode = !IsOff(section.Attributes["mode"]);
			foreach (XmlNode node in section.SelectNodes("publisher"))
			{
				PublisherSettings publisher = new PublisherSettings();
				foreach (XmlAttribute attribute in node.Attributes)
				{
					switch (attribute.Name)
					{
						case "mode": publisher.Mode = !IsOff(attribute); break;
						case "assembly": publisher.AssemblyName = attribute.Value; break;
						case "type": publisher.TypeName = attribute.Value; break;
						default: publisher.OtherAttributes.Add(attribute.Name, attribute.Value); break;
					}
				}
				settings.Publishers.Add(publisher);
			}
			return settings;
		}

		private static bool IsOff(XmlAttribute attribute)
		{
			return attribute != null && string.Equals(attribute.Value, "off", StringComparison.OrdinalIgnoreCase);
		}
	}

	public class ExceptionManagementSettings
	{
		public bool Mode = true;
		public ArrayList Publishers = new ArrayList();
	}

	public class PublisherSettings
	{
		public bool Mode = true;
		public string AssemblyName;
		public string TypeName;
		public NameValueCollection OtherAttributes = new NameValueCollection();
	}
}
