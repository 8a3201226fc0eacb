/*
 * Data shape for one recommended mobile app entry, with no logic. Every property carries an
 * explicit ModelPropertyType of Int32, String or Boolean, so the data layer maps each one with a
 * fixed type. The other models here often use a bare ModelProperty() instead.
 */
using System;
using com.brinoNex.Mobile.Util;
using com.brinoNex.Mobile.Util.Data;
using com.brinoNex.Mobile.Util.Data.Attribute;
using Com.BrinoNex.FlightTicket.Model;

namespace Com.BrinoNex.FlightTicket.Model
{
    /// <summary>
    /// MobileRecommandApp
    /// </summary>
    [ModelData(Be = "MobileRecommandApp", As = "MobileRecommandApp")]
    public class MobileRecommandApp
    {
        [ModelProperty(Type = ModelProperty.ModelPropertyType.Int32)]
        public Int32 AppID { get; set; }
        [ModelProperty(Type = ModelProperty.ModelPropertyType.String)]
        public string ChineseName { get; set; }
        /// <summary>
        /// Plateform is a raw Int32 code with no enum mapping, so any comparison uses plain
        /// numbers.
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.Int32)]
        public Int32 Plateform { get; set; }
        [ModelProperty(Type = ModelProperty.ModelPropertyType.String)]
        public string VersionNo { get; set; }
        /// <summary>
        /// VersionList is mapped as one String, not as a List type, even though VersionNo sits
        /// beside it.
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.String)]
        public string VersionList { get; set; }
        [ModelProperty(Type = ModelProperty.ModelPropertyType.String)]
        public string ProductNumber { get; set; }
        [ModelProperty(Type = ModelProperty.ModelPropertyType.String)]
        public string AppStoreURL { get; set; }
        [ModelProperty(Type = ModelProperty.ModelPropertyType.String)]
        public string CommentURL { get; set; }
        [ModelProperty(Type = ModelProperty.ModelPropertyType.String)]
        public string IconURL { get; set; }
        /// <summary>
        /// IsShare and IsStaple are false on a new instance until mapped data sets them.
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.Boolean)]
        public bool IsShare { get; set; }
        [ModelProperty(Type = ModelProperty.ModelPropertyType.Boolean)]
        public bool IsStaple { get; set; }
        /// <summary>
        /// ProductID and SuggestAppsID are separate Int32 keys, apart from the AppID key of the app
        /// itself.
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.Int32)]
        public Int32 ProductID { get; set; }
        [ModelProperty(Type = ModelProperty.ModelPropertyType.Int32)]
        public Int32 SuggestAppsID { get; set; }

    }
}
