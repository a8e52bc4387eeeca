/*
 * Carries a matricula in and a list of Banner models back when banners are requested.
 */
using SelbeMex.Models;
using System.Collections.Generic;

namespace SelbeMex.Arguments
{
    public class BannerRequest
    {
        public string matricula { get; set; }
    }

    public class BannerResponse
    {
        public List<Banner> Banners { get; set; }
    }
}
