/*
 * An estate row: identity and ownership keys, listing values, and a collection of detail values
 * that is filled only when a query includes it.
 */
using System.Collections.Generic;

namespace TELRATEC.Core.Entities
{
    /// <summary>
    /// An estate, imported from a feed listing under the listing's id.
    /// </summary>
    public class Estate
    {
        /// <summary>
        /// Not generated by the database; the importer supplies the feed listing's id, as set by
        /// ValueGeneratedNever in CrmContext.
        /// </summary>
        public ulong EstateId { get; set; }
        public ulong CrmClientId { get; set; }
        public int StatusId { get; set; }
        public string ReferenceNumber { get; set; }
        public ulong CrmOfficeId { get; set; }
        public ulong RepresentativeId { get; set; }
        /// <summary>
        /// When this names another stored estate, UpdateDisplayStatusIdForEstates copies that
        /// estate's DisplayStatusId here, and UpdateParkingForEstates counts this estate as one of
        /// its children.
        /// </summary>
        public ulong ParentId { get; set; }
        public ulong PurposeStatusId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// UpdateParkingForEstates overwrites this with the number of estates whose ParentId equals
        /// this EstateId. For example, three children give 3 and none gives 0.
        /// </summary>
        public int Parking { get; set; }
        public int DisplayStatusId { get; set; }
        public string EnergyClass { get; set; }
        public string EnergyValue { get; set; }
        public ulong SubCategoryId { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public bool? DisplayAddress { get; set; }
        public double? Area { get; set; }
        public double? GroundArea { get; set; }
        public int? Rooms { get; set; }
        public double? Price { get; set; }
        public string Currency { get; set; }
        public bool? DisplayPrice { get; set; }
        public double? SoldPrice { get; set; }
        public int? Floor { get; set; }
        public int? Stages { get; set; }
        public ulong StateId { get; set; }
        public int? Fronts { get; set; }
        public ulong CountryId { get; set; }
        public ulong RegionId { get; set; }
        public string City { get; set; }
        public string Zip { get; set; }
        /// <summary>
        /// Starts as an empty list so that a new estate can take detail values without a null
        /// check; GetEstateById fills it from the database.
        /// </summary>
        public ICollection<Subdetailvalue> Subdetailvalues { get; set; } = new List<Subdetailvalue>();
    }
}
