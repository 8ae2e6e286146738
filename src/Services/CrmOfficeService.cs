/*
 * Turns APIMO agency records into Crmoffice entities and otherwise passes office reads and writes
 * through to the repository. Mapping copies fields through AutoMapper, then looks up each agency's
 * country code in Storage/Country.json under the application root. The matching country is then
 * fetched from the country repository and attached together with the CRM id. The JSON file is read
 * again on every mapping call.
 */
using AutoMapper;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TELRATEC.Application.Contracts;
using TELRATEC.Application.Models;
using TELRATEC.Core.Contracts;
using TELRATEC.Core.Entities;
using TELRATEC.ExternalAPI.APIMO.Models;

namespace TELRATEC.Application.Services
{
    public class CrmOfficeService : ICrmOfficeService
    {
        private readonly ICrmOfficeRepository crmOfficeRepository;
        private readonly ICountryRepository countryRepository;
        private readonly IMapper imapper;

        public CrmOfficeService(ICrmOfficeRepository crmOfficeRepository, ICountryRepository countryRepository, IMapper imapper)
        {
            this.crmOfficeRepository = crmOfficeRepository;
            this.countryRepository = countryRepository;
            this.imapper = imapper;
        }
        public async Task<IList<Crmoffice>> GetCrmoffices()
        {
            return await crmOfficeRepository.GetAllCrmoffices();
        }
        public async Task<IList<ulong>> GetCrmofficesIds()
        {
            // All offices are loaded, and only their CrmOfficeId values are returned.
            return (await crmOfficeRepository.GetAllCrmoffices()).Select(x => x.CrmOfficeId).ToList();
        }

        public async Task<IList<Crmoffice>> MapCrmofficesFromApimoAgencies(IList<ApimoAgency> apimoAgencies, ulong crmId)
        {
            // The loop below pairs each mapped office with its source agency by comparing
            // CrmOfficeId against the agency id converted to a number.
            var offices = imapper.Map<IList<Crmoffice>>(apimoAgencies);

            var path = Path.Combine(GetApplicationRoot(), "Storage", "Country.json");
            List<CountryVm> resultCountry = new List<CountryVm>();
            using (StreamReader r = new StreamReader(path))
            {
                string json = r.ReadToEnd();
                resultCountry = JsonConvert.DeserializeObject<List<CountryVm>>(json);
            }
            foreach(var item in offices)
            {
                // Convert.ToUInt32 throws if an agency id is not numeric text.
                var agency = apimoAgencies.FirstOrDefault(x => Convert.ToUInt32(x.id) == item.CrmOfficeId);
                // An agency whose country code is absent from Country.json yields null, and its
                // office is left without a country (id 0).
                var country = resultCountry.FirstOrDefault(x => x.Code == agency.country);
                item.CountryId = Convert.ToUInt64(country?.CountryID);
                // The id is narrowed to int for the repository lookup, so an office without a
                // country is looked up with id 0.
                item.Country = await countryRepository.GetCountryById((int)item.CountryId);
                item.CrmId = crmId;
            }

            return offices;
        }  

        public async Task<Crmoffice> GetCrmofficeById(int Id)
        {
            return await crmOfficeRepository.GetCrmofficeById(Id);
        }

        public async Task<ulong> AddCrmoffice(Crmoffice inputMdl)
        {
            return await crmOfficeRepository.AddCrmoffice(inputMdl);
        }

        public async Task UpdateCrmoffice(Crmoffice inputMdl)
        {
            // The timestamp is set in UTC before saving, so the stored row shows when this update
            // happened.
            inputMdl.UpdateDateTime = DateTime.UtcNow;

            await crmOfficeRepository.UpdateAsync(inputMdl, inputMdl.CrmOfficeId, false);
        }
        
        public async Task DeleteCrmoffice(int Id)
        {
            await crmOfficeRepository.DeleteCrmoffice(Id);
        }
        private static string GetApplicationRoot()
        {
            var exePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase);
            // From a CodeBase directory such as file:\C:\proj\bin\Debug, this matches C:\proj. The
            // lookbehind stops a match from starting at the "e:\" inside "file:\", and the lazy
            // match ends at the first \bin. With no drive letter or bin folder, the result is an
            // empty string.
            Regex appPathMatcher = new Regex(@"(?<!fil)[A-Za-z]:\\+[\S\s]*?(?=\\+bin)");
            var appRoot = appPathMatcher.Match(exePath).Value;
            return appRoot;
        }

    }
}
