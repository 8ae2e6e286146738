/*
 * Wires the application layer into the dependency-injection container: it registers AutoMapper
 * profiles, a generic repository, and the concrete repositories and services for offices,
 * representatives, estates and their localized lookup data. Every registration is transient, so
 * each resolution gets a fresh instance. Registration order does not matter, because dependencies
 * are resolved only when a service is requested.
 */
using Microsoft.Extensions.DependencyInjection;
using TELRATEC.Application.Contracts;
using TELRATEC.Application.Mapper;
using TELRATEC.Application.Services;
using TELRATEC.Core.Contracts;
using TELRATEC.Core.Repositories;
using TELRATEC.Core.Repositories.Base;

namespace TELRATEC.Application
{
    public static class ApplicationServiceCollectionExtensions
    {
        public static IServiceCollection ConfigureApplication(this IServiceCollection services)
        {
            // AutoMapper registers every profile found in the assembly that contains APIProfile,
            // so profiles added there are picked up without listing them here.
            services.AddAutoMapper(typeof(APIProfile));
            // This open-generic registration lets any IRepository<T> resolve to Repository<T>
            // without a separate line for each entity type.
            services.AddTransient(typeof(IRepository<>), typeof(Repository<>));
            
            services.AddTransient<IRepresentativeRepository, RepresentativeRepository>();
            services.AddTransient<IRepresentativeService, RepresentativeService>();
            services.AddTransient<ICrmOfficeRepository, CrmOfficeRepository>();
            services.AddTransient<ICrmOfficeService, CrmOfficeService>();

            services.AddTransient<ICountryRepository, CountryRepository>();

            services.AddTransient<IPurposelanguageRepository, PurposelanguageRepository>();

            services.AddTransient<ISubcategorylanguageRepository, SubcategorylanguageRepository>();
            
            services.AddTransient<ISubdetaillanguageRepository, SubdetaillanguageRepository>();
            
            services.AddTransient<ISubdetailvaluelanguageRepository, SubdetailvaluelanguageRepository>();

            services.AddTransient<ISubdetailvalueRepository, SubdetailvalueRepository>();
            
            services.AddTransient<IStatelanguageRepository, StatelanguageRepository>();

            services.AddTransient<IPictureRepository, PictureRepository>();

            services.AddTransient<ICitylanguageRepository, CitylanguageRepository>();
            services.AddTransient<ICityRepository, CityRepository>();

            services.AddTransient<IRegionlanguageRepository, RegionlanguageRepository>();
            services.AddTransient<IRegionRepository, RegionRepository>();

            services.AddTransient<IDisplayStatusRepository, DisplayStatusRepository>();

            // EstateService may be listed before its repositories, since the container resolves
            // them only when EstateService is requested.
            services.AddTransient<IEstateService, EstateService>();
            services.AddTransient<IEstateRepository, EstateRepository>();
            services.AddTransient<IEstateDescriptionRepository, EstateDescriptionRepository>();
            services.AddTransient<IEstatePictureRepository, EstatePictureRepository>();

            // Returning the same collection lets callers chain this call with other registrations.
            return services;
        }
    }
}
