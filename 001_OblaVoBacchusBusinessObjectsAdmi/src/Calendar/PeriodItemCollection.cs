#if !SILVERLIGHT
using System;
using System.Data;
using System.ComponentModel;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Administration.Calendar
{
    [Serializable()]
    public class PeriodItemCollection : BacchusBusinessCollectionBase
    {
        #region Factory Methods 

        public void ReplacePeriod(int period, DateTime startDateTime, DateTime endDateTime)
        {
            var periodItem = this
                .Cast<PeriodItem>()
                .SingleOrDefault(p => p.Period == period);

            if (periodItem == null)
            {
                List.Add(PeriodItem.NewPeriodItem(period, new SmartDate(startDateTime, true), new SmartDate(endDateTime, true)));
                this.ReplacePeriod(period, startDateTime, endDateTime);           
            }
            else
            {
                periodItem.StartDateTime = new SmartDate (startDateTime, true);
                periodItem.EndDateTime = new SmartDate (endDateTime, true);
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, List.IndexOf(periodItem)));
            }
        }

        internal static PeriodItemCollection GetPeriodItemCollection(PeriodYear parent)
        {
            PeriodItemCollection returnValue = new PeriodItemCollection();
            returnValue.Fetch(parent);
            return returnValue;
        }


        private void Fetch(PeriodYear parent)
        {
            using(IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using(SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection,
                                                                                          "SelectPeriodItemsByPeriodYear",
                                                                                          parent.ID)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                List.Add(PeriodItem.GetPeriodItem(reader));
                            }
                        }
                        finally
                        {
                            reader.Close();
                        }
                    }
                }
                finally
                {
                    connection.Close();
                }
            } 
        }
      
        #endregion Factory Methods

        public PeriodItem this[int index]
        {
            get { return List[index] as PeriodItem; }
        }

        public PeriodItem GetPeriod(int i)
        {
            return this
                .Cast<PeriodItem>()
                .SingleOrDefault(p => p.Period == i);
        }

    }
}
#endif
