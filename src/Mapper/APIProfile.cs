/*
 * Registers the AutoMapper conversions from the external agency and user models to office and
 * representative entities. A true active flag becomes a status id of 1, and anything else becomes
 * 3.
 */
using AutoMapper;
using TELRATEC.Core.Entities;
using TELRATEC.ExternalAPI.APIMO.Models;

namespace TELRATEC.Application.Mapper
{
    /// <summary>
    /// The constructor registers two mappings, and each is followed by ReverseMap so the
    /// entity-to-external direction is registered as well.
    /// </summary>
    public class APIProfile : Profile
    {
        /// <summary>
        /// Agency id, name, address lines, city name, url, fax and email fill the matching office
        /// fields, and phone goes to Mobile, while Country is ignored. User id becomes
        /// RepresentativeId, and agency becomes CrmOfficeId. Directline takes mobile unless it is
        /// null or empty, in which case phone is used, so mobile "" with phone "0123" yields
        /// "0123". Picture is ignored here and filled afterwards by RepresentativeService.
        /// </summary>
        public APIProfile()
        {
            /* map apimo Agency vs crmoffice*/
            CreateMap<ApimoAgency, Crmoffice>()
                .ForMember(des => des.CrmOfficeId, opt =>
                    opt.MapFrom(src => src.id))
                .ForMember(des => des.StatusId, opt =>
                    opt.MapFrom(src => src.active == true ? 1 : 3))
                .ForMember(des => des.Name, opt =>
                    opt.MapFrom(src => src.name))
                .ForMember(des => des.Address1, opt =>
                    opt.MapFrom(src => src.address))
                .ForMember(des => des.Address2, opt =>
                    opt.MapFrom(src => src.address_more))
                .ForMember(des => des.City, opt =>
                    opt.MapFrom(src => src.city.name))
                .ForMember(des => des.Mobile, opt =>
                    opt.MapFrom(src => src.phone))
                .ForMember(des => des.Website, opt =>
                    opt.MapFrom(src => src.url))
                .ForMember(des => des.Fax, opt =>
                    opt.MapFrom(src => src.fax))
                .ForMember(des => des.Email, opt =>
                    opt.MapFrom(src => src.email))
                .ForMember(des => des.Country, opt =>
                    opt.Ignore()
                    )
                .ReverseMap();

            /* map apimo Users vs Representative*/
            CreateMap<ApimoUser, Representative>()
                .ForMember(des => des.RepresentativeId, opt =>
                    opt.MapFrom(src => src.id))
                .ForMember(des => des.StatusId, opt =>
                    opt.MapFrom(src => src.active == true ? 1 : 3))
                .ForMember(des => des.CrmOfficeId, opt =>
                    opt.MapFrom(src => src.agency))
                .ForMember(des => des.FirstName, opt =>
                    opt.MapFrom(src => src.firstname))
                .ForMember(des => des.LastName, opt =>
                    opt.MapFrom(src => src.lastname))
                .ForMember(des => des.Email, opt =>
                    opt.MapFrom(src => src.email))
                .ForMember(des => des.Directline, opt =>
                    opt.MapFrom(src => string.IsNullOrEmpty(src.mobile) ? src.phone : src.mobile))
                .ForMember(des => des.Picture, opt =>
                    opt.Ignore()
                    )
                .ReverseMap();
        }
    }
}
