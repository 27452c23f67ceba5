/*
 * Builds the fixed name-value list used to pick an occurrence status. "Any" with value -1 comes
 * first, then Rejected, Accepted and New with their enum values. The list is read-only once
 * filled.
 */
using System;
using Csla;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
	public class OccurrenceStatusList : NameValueListBase<string, int>
	{
        public static OccurrenceStatusList GetOccurrenceStatusList()
        {
            OccurrenceStatusList list = new OccurrenceStatusList();
            list.Fetch();
            return list;
        }

        private void Fetch()
        {
            // Change notifications are held back while filling, so bound controls see no event for
            // each of the four adds.
            this.RaiseListChangedEvents = false;
            // Unlocked just long enough to add the entries, then locked again at the end.
            this.IsReadOnly = false;

            this.Add(new NameValuePair("Any", -1));
            this.Add(new NameValuePair("Rejected", (int)OccurrenceStatus.Rejected));
            this.Add(new NameValuePair("Accepted", (int)OccurrenceStatus.Accepted));
            this.Add(new NameValuePair("New", (int)OccurrenceStatus.New));

            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }
	}
}
