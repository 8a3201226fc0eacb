/*
 * Plain data holder for one banner, filled by JSON deserialization through its subclass
 * BannerModel in LionPromoteRespository.GetBanner. Time, order and ID fields are all kept as
 * strings, so nothing here parses or checks them.
 */
using System;

namespace Com.BrinoNex.FlightTicket.Model
{
    public class Banner
    {
        public int BannerID { get; set; }
        public string BannerName { get; set; }
        public BannerType Type { get; set; }
        public string OpenURL { get; set; }
        public string OpenAppScreen { get; set; }
        public string BannerImageURL { get; set; }
        public string OrderIndex { get; set; }
        public string DisplayStartTime { get; set; }
        public string DisplayEndTime { get; set; }
        public string ValidStartTime { get; set; }
        public string ValidEndTime { get; set; }
        public string ProductNo { get; set; }
        /// <summary>
        /// GetBanner copies BannerImageURL into this when it comes back null or empty, so it is
        /// normally set whenever BannerImageURL is.
        /// </summary>
        public string BannerTallImageURL { get; set; }
        public string CreateId { get; set; }
        public string CreateName { get; set; }
        public string CreateDate { get; set; }
        public string UpdateID { get; set; }
        public string UpdateName { get; set; }
        public string UpdateDate { get; set; }
        public string PromotionID { get; set; }
        public string BannerSizeID { get; set; }
        public string Status { get; set; }
        public string picFileName { get; set; }
    }
}
