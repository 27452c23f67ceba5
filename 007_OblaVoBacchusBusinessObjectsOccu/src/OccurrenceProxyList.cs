/*
 * Holds OccurrenceProxy wrappers for occurrences and keeps the list in step with published events.
 * Proxies are added one per occurrence from an OccurrencesCollection and can be found by the
 * wrapped occurrence's ID. On an "Occurrence" channel "Deleted" event, the matching proxy is
 * dropped. On an "OccurrenceIncident" channel "Updated" event, proxies of occurrences no longer in
 * that incident's collection are dropped without deleting the occurrences. Data-binding columns
 * come from the descriptors given to the constructor, and the list name is the runtime type name.
 */
using System;
using System.Collections.Generic;
using Csla;
using System.Collections;
using System.ComponentModel;
using Csla.Data;

using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Observer;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    [OblaVo.ActiveObjects.Subscribe("OccurrenceIncident,Occurrence")]
    [OblaVo.ActiveObjects.RegisterAttribute("___ALL_EVENTS___")]
    public class OccurrenceProxyList : OblaVo.ActiveObjects.ActiveRootListBase<OccurrenceProxyList, OccurrenceProxy>, System.ComponentModel.ITypedList, OblaVo.Observer.ISubscriber
    {
        /// <summary>
        /// Descriptors returned by GetItemProperties regardless of the accessors passed in; only
        /// set by the descriptor-taking constructor.
        /// </summary>
        private readonly PropertyDescriptor[] mPropertyDescriptors;

        public OccurrenceProxyList()
        {
            // Runs for both constructors, since the descriptor constructor chains here, so every
            // instance takes part in the subscribed channels.
            this.RegisterAndSubscribe();
        }

        public OccurrenceProxyList(PropertyDescriptor[] defaultProperties) : this()
        {
            mPropertyDescriptors = defaultProperties;
        }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return new PropertyDescriptorCollection(mPropertyDescriptors);
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return this.GetType().Name;
        }

        public void AddOccurrences(OccurrencesCollection occurrenceList)
        {
            foreach (Occurrence occurrence in occurrenceList)
            {
                // Each occurrence gets its own new proxy, with no check for one already wrapping
                // the same ID.
                this.Add(new OccurrenceProxy(occurrence));
            }
        }

        /// <summary>
        /// Linear scan that returns the first proxy whose occurrence has the given ID, or null when
        /// none matches.
        /// </summary>
        public OccurrenceProxy ItemByOccurrenceID(int ID)
        {
            foreach (OccurrenceProxy op in this)
            {
                if (op.Occurrence.ID == ID)
                    return op;
            }

            return null;
        }

        /// <summary>
        /// Removes the proxy of a deleted occurrence, and removes the proxies of
        /// occurrences that were disassociated from an updated incident.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="channelName"></param>
        /// <param name="e"></param>
        protected override void OnChannelNotification(IPublisher sender, string channelName, ObserverEventArgs e)
        {
            if(e.Name.Equals("Deleted") && channelName == "Occurrence")
            {
                // The event value is the deleted Occurrence; its ID picks the proxy to remove.
                this.Remove(ItemByOccurrenceID(((Occurrence)e.Value).ID));
                return;
            }
            if(channelName == "OccurrenceIncident" && e.Name.Equals("Updated"))
            {
                OccurrenceIncident occurrenceIncident = sender as OccurrenceIncident;
                if(occurrenceIncident != null && occurrenceIncident.Occurrences != null)
                {
                    //remove disassociated occurrences without deleting them
                    ArrayList disassociatedList = new ArrayList();
                    // Matches are gathered first and removed in a second loop, because removing
                    // from the list while enumerating it would invalidate the enumerator.
                    foreach (OccurrenceProxy op in this)
                    {
                        // A proxy is stale when its occurrence still points at this incident but
                        // the incident's own Occurrences no longer holds that occurrence's ID.
                        if (op.Occurrence.IncidentID == occurrenceIncident.ID 
                            && occurrenceIncident.Occurrences.ItemByID(op.Occurrence.ID)==null)
                        {
                            disassociatedList.Add(op);
                        }
                    }
                    //now remove the actual items
                    foreach (OccurrenceProxy op in disassociatedList)
                    {
                        this.Remove(op);
                    }
                }
            }
        }

    }
}
