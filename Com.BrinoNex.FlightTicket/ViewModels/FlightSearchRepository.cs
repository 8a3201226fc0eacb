/*
 * Fetches flight search results from FlightSearchAPI as JSON, deserializes them, and stores the
 * error value and total count in the public fields ErrMsg and TotleCount. The calendar daily query
 * also writes its raw JSON to a local file. The two FUNGetCalendarDailyQueryForFile overloads read
 * back whatever the last such call wrote. They filter it in place, by departure-time range or by
 * validating carrier, and set TotleCount to the filtered size.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BelneTec.Components.Util;
using Newtonsoft.Json;
using Com.BrinoNex.FlightTicket.Model;

namespace Com.BrinoNex.FlightTicket.ViewModels
{
    public class FlightSearchRepository
    {
        public int TotleCount = 0;

        public FlightSearchRepository()
        {
        }
       

        public async Task<List<FlightSegment>> FUNGetCalendarDailyQueryForXml(string carr, string act1, string tCity, string act2, string fCity, string noTrans, string fDate, string tDate, string rtow, string cls, string tkType3, int Page, string cultureID)
        {
            // The page size is fixed here, so callers choose only the page number.
            int PageCap = 1000;
            ResultList<FlightSegment> results = new ResultList<FlightSegment>();
            string strJsonData = await FlightSearchAPI.FUNGetCalendarDailyQueryForXml(carr, act1, tCity, act2, fCity, noTrans, fDate, tDate, rtow, cls, tkType3, Page, PageCap, cultureID);

            results = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultList<FlightSegment>>(strJsonData);
            
            ErrMsg = results.errorDesc;
            TotleCount = results.totalCount;

            // The unfiltered JSON is saved, so each file-based filter starts again from the full
            // page rather than from an earlier filter's output.
            FileIO.writeFile(CalendarDailyQueryFile, strJsonData);
            
            return results.result;

        }

        public string CalendarDailyQueryFile = "calendardailyquery.json";
       


        public async Task<List<FlightSegment>> FUNGetCalendarDailyQueryForFile(int pSearchModelIndex)
        {

            string  strJsonData = FileIO.readFile(CalendarDailyQueryFile);
            ResultList<FlightSegment> results = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultList<FlightSegment>>(strJsonData);

            SearchModel _SearchModel = new SearchModel();
            // The selected filter entry is expected as "start-end". If splitting on '-' gives
            // anything other than two parts, no filtering happens. An index outside
            // TicketFilter_Time throws.
            string[] pTimeRange12 = _SearchModel.TicketFilter_Time[pSearchModelIndex].Split('-');
          
            if (pTimeRange12.Length == 2)
            {

                // The loop walks backwards so that RemoveAt never shifts an item that has not yet
                // been checked.
                for (int foor = results.result.Count - 1; foor >= 0; foor--)
                {
                    // Times are compared as text, with both bounds inclusive. For the range
                    // "06:00-12:00", a departure of "05:45" sorts before "06:00" and is removed,
                    // while "12:00" is kept.
                    string pTime =results.result[foor].FlightSegInfo.GoDepTime;
                    //空運起降時間  特殊處理
                    if (string.Compare(pTime, pTimeRange12[0]) < 0 || string.Compare(pTime, pTimeRange12[1]) > 0)
                    {
                        results.result.RemoveAt(foor);
                    }

                }
            }

            // This is the count left after filtering, not the server's total.
            TotleCount = results.result.Count;
            return results.result;


        }

        public async Task<List<FlightSegment>> FUNGetCalendarDailyQueryForFile(string pCarr)
        {
            string strJsonData = FileIO.readFile(CalendarDailyQueryFile);
            ResultList<FlightSegment> results = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultList<FlightSegment>>(strJsonData);

            // A null or blank carrier returns every cached flight.
            if (! String.IsNullOrWhiteSpace(pCarr))
            {

                for (int foor = results.result.Count - 1; foor >= 0; foor--)
                {
                    string carr = results.result[foor].ValidatingCarrier;
                    // Only flights whose validating carrier equals pCarr exactly survive.
                    if (string.Compare(carr, pCarr) != 0)
                    {
                        results.result.RemoveAt(foor);
                    }

                }

            }

            TotleCount = results.result.Count;
            return results.result;


        }

        public async Task<List<List<Segment>>> FUNGetSegment(string tCity, string fCity, string noTrans, string fDate, string carr, int Page, int PageCap,string cultureId)
        {

            string strJsonData = await FlightSearchAPI.FUNGetSegment(tCity, fCity, noTrans, fDate, carr, Page, PageCap, cultureId);


            ResultList<List<Segment>> results = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultList<List<Segment>>>(strJsonData);

            // Unlike the calendar query, this call stores errorCode in ErrMsg.
            ErrMsg = results.errorCode;
            TotleCount = results.totalCount;
            return results.result;
        }

        public string ErrMsg = "";
    }

}
