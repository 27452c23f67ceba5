/*
 * Builds one list of possible message recipients from three queries: dynamic recipients for a
 * module and state, all groups, and people who are not archived. Each query opens its own
 * XpoClientSession and reads an XPView with only the columns it needs. ToRecipient turns every
 * ViewRecord into an XPMessageRecipient and leaves columns the view lacks at -1, empty string or
 * false. Each view sorts by DisplayName, so the result is sorted within each block only, in the
 * order dynamic, groups, people.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities;
using OblaVo.Bacchus.Xpo.Common;
using OblaVo.Utilities;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Common.Lists
{
    public class PossibleMessageRecipientsList
    {
        /// <summary>
        /// Nothing is sorted or removed across the three blocks, so a caller gets dynamic
        /// recipients first, then groups, then people.
        /// </summary>
        public static IEnumerable<IRecipientBO> GetList(int module, XpoMessageDataState state)
        {
            var ret = new List<IRecipientBO>();

            ret.AddRange(GetDynamicRecipients(module, state));

            ret.AddRange(GetGroups());

            ret.AddRange(GetPeople());

            return ret;
        }

        /// <summary>
        /// A flat record that serves all three kinds of recipient; in each row only the id fields
        /// of its own kind are filled. ToRecipient never sets StaticRoleID from any shown view, so
        /// it stays -1. DispatchAddress, FriendlyName and PersonIsArchived are never set and keep
        /// their defaults.
        /// </summary>
        public class XPMessageRecipient : IRecipientBO
        {
            public int ID
            {
                get;
                set;
            }

            public int GroupID
            {
                get;
                set;
            }

            public int PersonID
            {
                get;
                set;
            }

            public int StaticRoleID
            {
                get;
                set;
            }

            public int DynamicRoleID
            {
                get;
                set;
            }

            public string Data
            {
                get;
                set;
            }

            public bool IsManagerRecipient
            {
                get;
                set;
            }

            public string DispatchAddress
            {
                get;
                set;
            }

            public string DisplayName
            {
                get;
                set;
            }

            public bool PersonIsArchived
            {
                get;
                set;
            }

            public string FriendlyName
            {
                get;
                set;
            }

            public string EMail1
            {
                get;
                set;
            }

            public string EMail2
            {
                get;
                set;
            }

            public string EMail3
            {
                get;
                set;
            }

            public int DefaultEmailIndex
            {
                get;
                set;
            }
        }

        /// <summary>
        /// The criteria require ModuleID to equal module and use a bitwise test on ApplyTo. For
        /// example, with state 2, ApplyTo 6 passes because 6 &amp; 2 = 2 &gt; 0, while ApplyTo 5
        /// fails because 5 &amp; 2 = 0.
        /// </summary>
        private static IEnumerable<IRecipientBO> GetDynamicRecipients(int module, XpoMessageDataState state)
        {
            using (var session = XpoClientSession.CreateSession())
            {
                var view = new XPView(session, typeof(DynamicRecipient))
                {
                    Criteria = new GroupOperator(new BinaryOperator("ModuleID", module), CriteriaOperator.Parse(string.Format("[ApplyTo] & {0} > 0", (int)state)))
                };
                // ID and DynamicRoleID both read the same [ID] column, and DisplayName comes from
                // Name, sorted ascending.
                view.Properties.AddRange(new[]
                {
                    new ViewProperty("ID", SortDirection.None, "[ID]", false, true),
                    new ViewProperty("DynamicRoleID", SortDirection.None, "[ID]", false, true),
                    new ViewProperty("DisplayName", SortDirection.Ascending, "[Name]", false, true),
                    new ViewProperty("IsManagerRecipient", SortDirection.None, "[IsManagerRecipient]", false, true),
                });
                // ToList runs the query while the session is still open. A lazy Select would
                // enumerate only after the using block had disposed the session.
                return view.Cast<ViewRecord>().Select(ToRecipient).ToList();
            }
        }

        private static IEnumerable<IRecipientBO> GetGroups()
        {
            using (var session = XpoClientSession.CreateSession())
            {
                // The view has no criteria, so every group is returned.
                var view = new XPView(session, typeof(Entities.Group));
                view.Properties.AddRange(new[]
                {
                    new ViewProperty("ID", SortDirection.None, "[ID]", false, true),
                    new ViewProperty("GroupID", SortDirection.None, "[ID]", false, true),
                    new ViewProperty("DisplayName", SortDirection.Ascending, "[Name]", false, true),
                });
                return view.Cast<ViewRecord>().Select(ToRecipient).ToList();
            }
        }
        
        private static IEnumerable<IRecipientBO> GetPeople()
        {
            using (var session = XpoClientSession.CreateSession())
            {
                // Archived people are filtered out in the query itself.
                var view = new XPView(session, typeof(Person))
                {
                    Criteria = new BinaryOperator("IsArchived", false)
                };
                // Data takes the department name through the Department.Name path. The three
                // e-mail columns and DefaultEmailIndex are read only for people.
                view.Properties.AddRange(new[]
                {
                    new ViewProperty("ID", SortDirection.None, "[ID]", false, true),
                    new ViewProperty("PersonID", SortDirection.None, "[ID]", false, true),
                    new ViewProperty("DisplayName", SortDirection.Ascending, "[FullName]", false, true),
                    new ViewProperty("Data", SortDirection.None, "[Department.Name]", false, true),
                    new ViewProperty("EMail1", SortDirection.None, "[EMail1]", false, true),
                    new ViewProperty("EMail2", SortDirection.None, "[EMail2]", false, true),
                    new ViewProperty("EMail3", SortDirection.None, "[EMail3]", false, true),
                    new ViewProperty("DefaultEmailIndex", SortDirection.None, "[DefaultEmailIndex]", false, true),
                });
                return view.Cast<ViewRecord>().Select(ToRecipient).ToList();
            }
        }

        /// <summary>
        /// The views request different columns, so each field is read only when its name is among
        /// the view's properties and its value is not null. Otherwise the field gets -1, an empty
        /// string or false. For example, a group record with [ID] 7 yields ID 7, GroupID 7,
        /// PersonID -1 and DynamicRoleID -1. Numbers are parsed from ToString, so a value that is
        /// not an integer throws FormatException.
        /// </summary>
        private static XPMessageRecipient ToRecipient(ViewRecord r)
        {
            // Rebuilt for every record; it lists the column names of the view this record came
            // from.
            var properties = r.View.Properties.OfType<ViewProperty>().Select(p => p.Name).ToList();

            return new XPMessageRecipient
            {
                ID = properties.Contains("ID") && r["ID"] != null ? int.Parse(r["ID"].ToString()) : -1,
                PersonID = properties.Contains("PersonID") && r["PersonID"] != null ? int.Parse(r["PersonID"].ToString()) : -1,
                StaticRoleID = properties.Contains("StaticRoleID") && r["StaticRoleID"] != null ? int.Parse(r["StaticRoleID"].ToString()) : -1,
                DynamicRoleID = properties.Contains("DynamicRoleID") && r["DynamicRoleID"] != null ? int.Parse(r["DynamicRoleID"].ToString()) : -1,
                GroupID = properties.Contains("GroupID") && r["GroupID"] != null ? int.Parse(r["GroupID"].ToString()) : -1,
                DisplayName = properties.Contains("DisplayName") && r["DisplayName"] != null ? r["DisplayName"].ToString() : string.Empty,
                Data = properties.Contains("Data") && r["Data"] != null ? r["Data"].ToString() : string.Empty,
                IsManagerRecipient = properties.Contains("IsManagerRecipient") && r["IsManagerRecipient"] != null && bool.Parse(r["IsManagerRecipient"].ToString()),
                EMail1 = properties.Contains("EMail1") && r["EMail1"] != null ? r["EMail1"].ToString() : string.Empty,
                EMail2 = properties.Contains("EMail2") && r["EMail2"] != null ? r["EMail2"].ToString() : string.Empty,
                EMail3 = properties.Contains("EMail3") && r["EMail3"] != null ? r["EMail3"].ToString() : string.Empty,
                DefaultEmailIndex = properties.Contains("DefaultEmailIndex") && r["DefaultEmailIndex"] != null ? int.Parse(r["DefaultEmailIndex"].ToString()) : -1,
            };
        }
    }
}
