/*
 * View model that gathers one flight segment and lists of segments, segment info, ticket rules and
 * the AddAmt surcharge amounts for a ticket screen. Only TicketRuleData is created by the
 * constructor. Every other property stays null until assigned.
 */
using System;
using System.Collections.Generic;
using com.brinoNex.Mobile.Util.Data;
using com.brinoNex.Mobile.Util.Data.Attribute;
using Com.BrinoNex.FlightTicket.Model;

namespace Com.BrinoNex.FlightTicket.ViewModels
{
    public class FlightTicketModel
    {
        public FlightTicketModel()
        {
            TicketRuleData = new List<TicketRuleModel>();
        }
        /// <summary>
        /// FlightSegmentData holds a single segment and FlightSegmentList holds many. Neither is
        /// set by the constructor.
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.Object)]
        public FlightSegment FlightSegmentData { get; set; }
        [ModelProperty(Type = ModelProperty.ModelPropertyType.List, WrappedType = typeof(FlightSegment))]
        public List<FlightSegment> FlightSegmentList { get; set; }
        [ModelProperty(Type = ModelProperty.ModelPropertyType.List, WrappedType = typeof(FlightSegInfo))]
        public List<FlightSegInfo> FlightSegInfoList { get; set; }
        /// <summary>
        /// 規則
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.List, WrappedType = typeof(TicketRuleModel))]
        public List<TicketRuleModel> TicketRuleData { get; set; }
        [ModelProperty(Type = ModelProperty.ModelPropertyType.Object)]
        public AddAmt AddAmtData { get; set; }

        /// <summary>
        /// Each inner list is a group of Segment items. The attribute gives Segment as the wrapped
        /// type for the whole nested list.
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.List, WrappedType = typeof(Segment))]
        public List<List<Segment>> SegmentList { get; set; }
       
    }
    
}
