/*
 * Event data that doubles as a notifier: assigning the activity list lets subscribers learn the
 * result has arrived.
 */
using System;
using System.Collections.Generic;

namespace RendaFen
{
    public class RequestActivitiesEventArgs : System.EventArgs
    {
        public event EventHandler ActivitiesReturned;
        public event EventHandler ProtocolsReturned;
        List<ActivityModel> m_AllActivites;
        List<ProtocolModel> m_AllProtocols;
        string m_GroupType;
        string m_Category;
        public List<ActivityModel> AllActivities
        {
            get { return this.m_AllActivites; }
            // Storing the list raises ActivitiesReturned and then ProtocolsReturned, each passing
            // this object as both sender and event data; an event with no subscribers is skipped
            // by its null check.
            set
            {
                this.m_AllActivites = value;
                if (this.ActivitiesReturned != null)
                    this.ActivitiesReturned(this, this);
                if (this.ProtocolsReturned != null)
                    this.ProtocolsReturned(this, this);
            }
        }
        public RequestActivitiesEventArgs()
        {

        }


    }
}
