/*
 * Wraps one BreakNotice for a view, mapped as an Object. With no constructor, BreakNoticeData is
 * null until assigned.
 */
using System;
using com.brinoNex.Mobile.Util.Data;
using com.brinoNex.Mobile.Util.Data.Attribute;
using Com.BrinoNex.FlightTicket.Model;

namespace Com.BrinoNex.FlightTicket.ViewModels
{
    public class BreakNoticeModel
    {
        [ModelProperty(Type = ModelProperty.ModelPropertyType.Object)]
        public BreakNotice BreakNoticeData { get; set; }
    }
}
