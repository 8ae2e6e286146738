/*
 * Mirrors one feed listing and its nested blocks: owner user, price, area, floor, location,
 * pictures, regulations, construction, water and per-language comments. The type only holds data.
 * The estate import reads it and spreads the values over estate rows, detail values, pictures and
 * language rows. Lists and several blocks are created empty, so a new instance can be filled with
 * collection initializers. User, price, region and city start as null.
 */
using System.Collections.Generic;

namespace TELRATEC.ExternalAPI.APIMO.Models
{
    /// <summary>
    /// A listing as the property feed writes it, with the blocks it nests below.
    /// </summary>
    public class ApimoProperty
    {
        public int id { get; set; }
        public string reference { get; set; }
        /// <summary>
        /// Unlike the other members, this name is capitalized. The estate tests expect this value
        /// as the estate's office id.
        /// </summary>
        public int Agency { get; set; }
        public ApimoUser user { get; set; }
        /// <summary>
        /// Null means the listing has no parent. The estate tests expect it stored as ParentId 0.
        /// </summary>
        public int? parent { get; set; }
        public int category { get; set; }
        public string name { get; set; }
        public int step { get; set; }
        /// <summary>
        /// These lists start non-null so that initializers such as tags = { 1 } can add to them. A
        /// deserializer or caller can still set them to null.
        /// </summary>
        public List<int> tags { get; set; } = new List<int>();
        /// <summary>
        /// Each entry pairs a type code with a text value. The estate tests expect type 62 to
        /// become the energy class and type 59 the energy value.
        /// </summary>
        public List<ApimoRegulation> regulations { get; set; } = new List<ApimoRegulation>();
        public int subtype { get; set; }
        public string address { get; set; }
        public string address_more { get; set; }
        public bool? publish_address { get; set; }
        public ApimoArea area { get; set; } = new ApimoArea();
        public int? rooms { get; set; }
        public ApimoPrice price { get; set; }
        public ApimoFloor floor { get; set; } = new ApimoFloor();
        public string condition { get; set; }
        public int? facades { get; set; }
        public string country { get; set; }
        public ApimoRegion region { get; set; }
        public ApimoCity city { get; set; }
        public List<ApimoPicture> pictures { get; set; } = new List<ApimoPicture>();
        /// <summary>
        /// Coordinates arrive as text. The estate tests expect longitude to be kept unchanged as
        /// the text of a detail value.
        /// </summary>
        public string longitude { get; set; }
        public string latitude { get; set; }
        public ApimoConstruction construction { get; set; } = new ApimoConstruction();
        public ApimoWater water { get; set; } = new ApimoWater();
        /// <summary>
        /// The language of each comment is a short code. The estate tests expect nl to be stored as
        /// nl-NL, and a null language to make the whole listing fail.
        /// </summary>
        public List<ApimoComment> comments { get; set; } = new List<ApimoComment>();
    }

    public class ApimoCity
    {
        public string name { get; set; }
        public string zipcode { get; set; }
    }

    public class ApimoRegion
    {
        public string name { get; set; }
    }

    public class ApimoRegulation
    {
        public int type { get; set; }
        public string value { get; set; }
    }

    public class ApimoArea
    {
        public double? value { get; set; }
        public double? total { get; set; }
    }

    public class ApimoPrice
    {
        public double? value { get; set; }
        public string currency { get; set; }
        public bool? hide { get; set; }
        public double? sold { get; set; }
    }

    public class ApimoFloor
    {
        public int? value { get; set; }
        public int? levels { get; set; }
    }

    public class ApimoPicture
    {
        public string url { get; set; }
        public int rank { get; set; }
    }

    public class ApimoConstruction
    {
        public int? construction_year { get; set; }
        public int? renovation_year { get; set; }
    }

    public class ApimoWater
    {
        public string hot_device { get; set; }
    }

    public class ApimoComment
    {
        public string language { get; set; }
        public string title { get; set; }
        public string comment { get; set; }
    }
}
