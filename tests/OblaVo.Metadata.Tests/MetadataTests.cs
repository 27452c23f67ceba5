using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using OblaVo.Metadata;
using Xunit;

namespace OblaVo.Metadata.Tests
{
	public class MetadataTests
	{
		/// <summary>
		/// Defaults to a plain string member; a non-empty refType names the class the member points
		/// to, which is what the path walks below follow.
		/// </summary>
		static MemberInfo Member(string name, string table, string column, string refType = "", DataType type = DataType.String)
		{
			return new MemberInfo { Name = name, DbTable = table, DbColumn = column, ReferenceType = refType, DataType = type };
		}

		// The store is loaded as the client loads it: XML text handed to MetadataStore.Metadata.
		static MetadataStore LoadedStore()
		{
			ClassInfo person = new ClassInfo("Person", "People", "PersonID");
			person.AddMember(Member("Name", "People", "FullName"));
			ClassInfo occurrence = new ClassInfo("Occurrence", "Occurrences", "OccurrenceID");
			occurrence.AddMember(Member("Owner", "Occurrences", "OwnerID", "Person"));
			occurrence.AddMember(Member("Reporter", "Occurrences", "ReporterID", "Person"));
			occurrence.AddMember(Member("Title", "Occurrences", "Title"));
			occurrence.AddMember(Member("Details", "Occurrences", "Details", "", DataType.Xml));
			ClassInfo action = new ClassInfo("OccurrenceAction", "OccurrenceActions", "ActionID");
			action.AddMember(Member("Description", "OccurrenceActions", "Description"));
			action.AddMember(Member("AssignedTo", "OccurrenceActions", "AssignedToID", "Person"));
			// OccurrenceAction is nested under Occurrence, not added to the store, yet the lookups
			// below still find it by its bare name.
			occurrence.AddClassInfo(action);
			MetadataStore source = new MetadataStore();
			source.AddClassInfo(person);
			source.AddClassInfo(occurrence);

			MemoryStream xml = new MemoryStream();
			// ClassInfo and MemberInfo are passed as extra types so the serializer knows them
			// wherever the store holds them.
			new XmlSerializer(typeof(MetadataStore), new Type[] { typeof(ClassInfo), typeof(MemberInfo) }).Serialize(xml, source);
			MetadataStore store = new MetadataStore();
			store.Metadata = Encoding.ASCII.GetString(xml.ToArray());
			// The second text must not replace the first: every test resolves paths against the
			// data set just above.
			store.Metadata = "not read: the store already has data";
			return store;
		}

		[Fact]
		public void PathsResolveThroughLoadedStore()
		{
			MetadataStore store = LoadedStore();

			Assert.Equal("FullName", MetadataHelper.GetMemberForProperty(store, "Occurrence.Owner.Name").DbColumn);
			// The part after the colon names the referenced class outright and gives the same
			// member as the untyped step.
			Assert.Equal("FullName", MetadataHelper.GetMemberForProperty(store, "Occurrence.Owner:Person.Name").DbColumn);
			Assert.Equal("FullName", MetadataHelper.GetMemberForProperty(store, "OccurrenceAction.AssignedTo.Name").DbColumn);
			Assert.Equal("Description", MetadataHelper.GetMemberForProperty(store, "Occurrence", "OccurrenceAction", "Description").DbColumn);

			// The path is cut back to the class the last reference leads to: Occurrence.Owner.Name
			// becomes Person.Name.
			Assert.Equal("Person.Name", MetadataHelper.GetBaseObjectCustomisationPath(store, null, "Occurrence.Owner.Name"));
			Assert.Equal("OccurrenceAction.Description", MetadataHelper.GetBaseObjectCustomisationPath(store, null, "Occurrence.OccurrenceAction.Description"));

			ArrayList columns = MetadataHelper.GetColumnsReferencingObject(store, "Person");
			columns.Sort();
			// Each entry is table:column:key column of a member referencing Person. Sorted so the
			// check does not depend on the order the store walks its classes.
			Assert.Equal(new object[] { "OccurrenceActions:AssignedToID:ActionID", "Occurrences:OwnerID:OccurrenceID", "Occurrences:ReporterID:OccurrenceID" }, columns.ToArray());
			// Of two members referencing the same type, the one declared first is taken.
			Assert.Equal("Owner", store.GetClassInfo("Occurrence").GetMemberReferencingType("Person").Name);
		}

		[Fact]
		public void ChangesToLoadedMetadataAreRaisedToListeners()
		{
			MetadataStore store = LoadedStore();
			ArrayList seen = new ArrayList();
			// ParentClassInfo prints as ClassInfo/Occurrence for a nested class and as empty text
			// for a top-level one.
			store.MetadataClassInfoChanged += (s, e) => seen.Add(e.ChangeType + " " + e.ChangedClassInfo.TypeName + " in " + e.ParentClassInfo);
			store.MetadataMemberInfoChanged += (s, e) => seen.Add(e.ChangeType + " " + e.ChangedMemberInfo.Name);

			ClassInfo occurrence = store.GetClassInfo("Occurrence");
			occurrence.GetClassInfo("OccurrenceAction").GetMember("Description").Name = "Summary";
			occurrence.AddMember(Member("Site", "Occurrences", "SiteID"));
			occurrence.RemoveClassInfo(occurrence.GetClassInfo("OccurrenceAction"));
			store.AddClassInfo(new ClassInfo("Site", "Sites", "SiteID"));

			// Events arrive in the order of the changes, including the rename inside the nested
			// class.
			Assert.Equal(new object[] { "Changed Summary", "Added Site", "Removed OccurrenceAction in ClassInfo/Occurrence", "Added Site in " }, seen.ToArray());

			// A child added with members of its own brings them into the store with it.
			ClassInfo visit = new ClassInfo("Visit", "Visits", "VisitID");
			visit.AddMember(Member("Visitor", "Visits", "VisitorID"));
			occurrence.AddClassInfo(visit);
			visit.GetMember("Visitor").Name = "Guest";
			Assert.Equal("Changed Guest", seen[seen.Count - 1]);
		}

		[Fact]
		public void LookupsFollowMetadataAddedAndRemovedAfterThem()
		{
			MetadataStore store = LoadedStore();
			ClassInfo occurrence = store.GetClassInfo("Occurrence");
			// Looked up before the changes so an answer given earlier cannot stand in for the new
			// one.
			Assert.Null(store.GetClassInfo("Site"));
			Assert.Null(occurrence.GetMember("Site"));
			Assert.NotNull(occurrence.GetClassInfo("OccurrenceAction"));

			store.AddClassInfo(new ClassInfo("Site", "Sites", "SiteID"));
			occurrence.AddMember(Member("Site", "Occurrences", "SiteID"));
			occurrence.RemoveClassInfo(occurrence.GetClassInfo("OccurrenceAction"));

			Assert.Equal("Sites", store.GetClassInfo("Site").MappingTable);
			Assert.Equal("SiteID", occurrence.GetMember("Site").DbColumn);
			Assert.Null(occurrence.GetClassInfo("OccurrenceAction"));
		}

		[Fact]
		public void BrokenPathsFailAsTheHelperDefines()
		{
			// An empty store throws rather than returning null.
			Assert.Throws<InvalidOperationException>(() => MetadataHelper.GetMemberForProperty(new MetadataStore(), "Occurrence.Title"));

			MetadataStore store = LoadedStore();
			Assert.Null(MetadataHelper.GetMemberForProperty(store, "Occurrence.Missing"));
			// A plain property mid path ends the walk; an Xml one is handed back for the caller.
			Assert.Null(MetadataHelper.GetMemberForProperty(store, "Occurrence.Title.Length"));
			Assert.Equal("Details", MetadataHelper.GetMemberForProperty(store, "Occurrence.Details.Node").Name);
			// An unknown member with more path after it throws NullReferenceException instead of
			// returning null.
			Assert.Throws<NullReferenceException>(() => MetadataHelper.GetMemberForProperty(store, "Occurrence.Missing.Name"));

			// An unknown member still drops the leading class name; an unknown class leaves the
			// path as given.
			Assert.Equal("Missing.Name", MetadataHelper.GetBaseObjectCustomisationPath(store, null, "Occurrence.Missing.Name"));
			Assert.Equal("Unknown.Owner.Name", MetadataHelper.GetBaseObjectCustomisationPath(store, null, "Unknown.Owner.Name"));
		}
	}
}
