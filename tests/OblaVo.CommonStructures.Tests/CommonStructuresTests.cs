using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using OblaVo.CommonStructures;
using Xunit;

namespace OblaVo.CommonStructures.Tests
{
	// Shaped like the incident source arguments that travel as XML in a source link.
	public class SourceArgs
	{
		public int SourceId { get; set; }
		/// <summary>
		/// A SerializableDictionary, since XmlSerializer cannot write an IDictionary.
		/// </summary>
		public SerializableDictionary<string, string> SourceInfo { get; set; }
	}

	public class Detail
	{
		public string Name { get; set; }
		public int Count { get; set; }
	}

	// A list typed only through its indexer, as the change detail lists are.
	public class DetailList : CollectionBase, ITypedList
	{
		/// <summary>
		/// The indexer's return type is what makes Detail the item type.
		/// </summary>
		public Detail this[int index] { get { return (Detail)List[index]; } }
		public string GetListName(PropertyDescriptor[] listAccessors) { return TypedList.GetListName(this, listAccessors); }
		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors) { return TypedList.GetItemProperties(this, listAccessors); }
	}

	public class CommonStructuresTests
	{
		[Fact]
		public void SourceInfoSurvivesTheXmlRoundTripAndTheWhitespaceStrippedRead()
		{
			var args = new SourceArgs { SourceId = 7, SourceInfo = new SerializableDictionary<string, string>() };
			args.SourceInfo["RaisedFromQuestionID"] = "12";
			args.SourceInfo["Title"] = "Fire door";

			var serializer = new XmlSerializer(typeof(SourceArgs));
			var writer = new StringWriter();
			serializer.Serialize(writer, args);
			string xml = writer.ToString();

			var back = (SourceArgs)serializer.Deserialize(new StringReader(xml));
			Assert.Equal(7, back.SourceId);
			Assert.Equal("Fire door", back.SourceInfo["Title"]);

			// As the audit finding reads a source link: whitespace removed, the block cut out.
			string stripped = Regex.Replace(xml, @"\s+", "");
			int start = stripped.IndexOf("<SourceInfo>") + "<SourceInfo>".Length;
			string block = stripped.Substring(start, stripped.IndexOf("</SourceInfo>") - start);
			var info = new SerializableDictionary<string, string>();
			// The items are wrapped in a single root element before they are read.
			info.ReadFromString(string.Format("<root>{0}</root>", block));
			Assert.Equal("12", info["RaisedFromQuestionID"]);
			Assert.Equal("Firedoor", info["Title"]);
		}

		[Fact]
		public void TypedListsDescribeTheirItemTypeEvenWhenEmpty()
		{
			// Sorted before comparing, since property order is not fixed. An empty list still
			// gives Detail's properties.
			Assert.Equal(new[] { "Count", "Name" }, new DetailList().GetItemProperties(null).Cast<PropertyDescriptor>().Select(p => p.Name).OrderBy(n => n));
			Assert.Equal("Detail", new DetailList().GetListName(null));

			// Built from a Type, a TypedList is itself a list, so items can be added.
			ITypedList list = new TypedList(typeof(Detail)) { new Detail() };
			Assert.Single((IList)list);
			Assert.NotNull(list.GetItemProperties(null)["Count"]);
		}
	}
}
