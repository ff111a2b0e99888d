/*
 * Turns a server reply into activity models. When the status is success, each returned activity is
 * paired with the protocol entry whose p_number equals its protocol value. The resulting list is
 * handed back through the request's event arguments.
 */
using TallaNorDemoConfig;
using System;
using System.Collections.Generic;

namespace RendaFen
{
    internal partial class ActivityHandler
    {
        private static void AllActivitiesCallback(object sender, ServerRespondedArgs e)
        {
            // The numeric status is cast to the enum without a range check, and any value other
            // than Success skips parsing entirely.
            ServerReturnStatus status = (ServerReturnStatus)e.Result.status.Value;

            // Created before the status check, so a failed reply still yields an empty list rather
            // than null.
            List<ActivityModel> allActivities = new List<ActivityModel>();
            List<ProtocolModel> allProtoModel = new List<ProtocolModel>();
            ProtocolModel firstmodel = null;

            if (status == ServerReturnStatus.Success)
            {

                for (int d = 0; d < e.Result.arr.Count; d++)
                {
                    // An activity whose protocol matches no p_number gets none.
                    firstmodel = null;
                    for (int x = 0; x < e.Result.NFProtocol.Count; x++)
                    {
                        // Linear search per activity: for 10 activities and 5 protocols this makes
                        // up to 50 comparisons.
                        if (e.Result.arr[d].protocol.Value.Equals(e.Result.NFProtocol[x].p_number.Value))
                        {
                            string protocol = e.Result.arr[d].protocol.Value;
                            var nfprotocol = e.Result.NFProtocol[x];

                            firstmodel = new ProtocolModel(
                                int.Parse(nfprotocol.id.Value),
                                nfprotocol.name.Value,
                                nfprotocol.p_number.Value,
                                nfprotocol.description.Value,
                                nfprotocol.first_protocol.Value,
                                nfprotocol.first_trend.Value,
                                nfprotocol.first_bands.Value,
                                nfprotocol.first_filters.Value,
                                nfprotocol.second_protocol.Value,
                                nfprotocol.second_trend.Value,
                                nfprotocol.second_bands.Value,
                                nfprotocol.second_filters.Value);
                            // Stops at the first match, so if two protocols share a p_number, the
                            // earlier one in NFProtocol is used.
                            break;
                        }
                    }

                    var activity = e.Result.arr[d];

                    // int.Parse throws FormatException on a non-numeric id or question count,
                    // which aborts the whole callback before AllActivities is set.
                    allActivities.Add(new ActivityModel(
                        int.Parse(activity.id.Value),
                        activity.name.Value,
                        activity.type.Value,
                        activity.description.Value,
                        activity.difficulty_level.Value,
                        int.Parse(activity.number_of_questions.Value),
                        firstmodel));
                }

                for (int p = 0; p < e.Result.NFProtocol.Count; p++)
                {
                    var nfprotocol = e.Result.NFProtocol[p];

                    allProtoModel.Add(new ProtocolModel(
                        int.Parse(nfprotocol.id.Value),
                        nfprotocol.name.Value,
                        nfprotocol.p_number.Value,
                        nfprotocol.description.Value,
                        nfprotocol.first_protocol.Value,
                        nfprotocol.first_trend.Value,
                        nfprotocol.first_bands.Value,
                        nfprotocol.first_filters.Value,
                        nfprotocol.second_protocol.Value,
                        nfprotocol.second_trend.Value,
                        nfprotocol.second_bands.Value,
                        nfprotocol.second_filters.Value));
                }
            }

            // If AdditionalInfo is null or of another type, the parsed list is dropped and nothing
            // reaches the caller.
            var data = e.AdditionalInfo as RequestActivitiesEventArgs;
            if(data != null)
            {
                // On a non-success status, this still assigns the list, so the caller gets an
                // empty list.
                data.AllActivities = allActivities;
            }
        }
    }
}
