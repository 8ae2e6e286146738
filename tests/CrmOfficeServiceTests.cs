/*
 * Exercises the office service end to end against the shared database. It maps three feed
 * agencies, adds two of them, lists and reads them, updates one and deletes the other. Each step
 * runs in its own DI scope, so later checks read what was really written.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using TELRATEC.Application.Contracts;
using TELRATEC.ExternalAPI.APIMO.Models;
using Xunit;

namespace Backend.Tests
{
    public class CrmOfficeServiceTests
    {
        [Fact]
        public async Task OfficesAreMappedAddedListedUpdatedAndDeleted()
        {
            var agencies = new List<ApimoAgency>
            {
                new ApimoAgency { id = 101, active = true, name = "North", address = "Rue 1", address_more = "Bte 2", city = new ApimoCity { name = "Namur" }, phone = "081", url = "https://north.test", fax = "082", email = "north@test", country = "BE" },
                new ApimoAgency { id = 102, active = false, name = "South", city = new ApimoCity { name = "Lille" }, country = "FR" },
                new ApimoAgency { id = 103, name = "Madrid", city = new ApimoCity { name = "Madrid" }, country = "ES" }
            };
            // Each scope resolves its own context, so the next scope cannot see entities still
            // tracked by this one.
            using (var scope = Database.Scope())
            {
                var service = scope.ServiceProvider.GetRequiredService<ICrmOfficeService>();
                // The second argument, 7, is expected back as the office's CrmId.
                var offices = await service.MapCrmofficesFromApimoAgencies(agencies, 7);

                var north = offices[0];
                // An active agency maps to StatusId 1. The feed id becomes the office id, and
                // phone becomes Mobile.
                Assert.Equal((101UL, 1, "North", "Rue 1", "Bte 2", "Namur"), (north.CrmOfficeId, north.StatusId, north.Name, north.Address1, north.Address2, north.City));
                Assert.Equal(("081", "https://north.test", "082", "north@test"), (north.Mobile, north.Website, north.Fax, north.Email));
                // Country BE maps to id 1 and also fills the Country navigation.
                Assert.Equal((1UL, 1UL, 7UL), (north.CountryId, north.Country.CountryId, north.CrmId));
                // An inactive agency maps to StatusId 3, and FR maps to country 2.
                Assert.Equal((3, 2UL, 2UL), (offices[1].StatusId, offices[1].CountryId, offices[1].Country.CountryId));
                // ES has no match, so the office keeps CountryId 0 and a null Country.
                Assert.Equal(0UL, offices[2].CountryId);
                Assert.Null(offices[2].Country);

                // The feed id is returned as the new key, 101 rather than a generated one.
                Assert.Equal(101UL, await service.AddCrmoffice(north));
                Assert.Equal(102UL, await service.AddCrmoffice(offices[1]));
            }
            using (var scope = Database.Scope())
            {
                var service = scope.ServiceProvider.GetRequiredService<ICrmOfficeService>();
                Assert.Contains(await service.GetCrmoffices(), x => x.CrmOfficeId == 102 && x.Name == "South");
                Assert.Equal("Namur", (await service.GetCrmofficeById(101)).City);

                agencies[0].name = "North-East";
                // Remapping the edited feed gives a new office object with id 101, which the
                // update writes over the stored row.
                await service.UpdateCrmoffice((await service.MapCrmofficesFromApimoAgencies(agencies, 7))[0]);
                await service.DeleteCrmoffice(102);
            }
            using (var scope = Database.Scope())
            {
                var service = scope.ServiceProvider.GetRequiredService<ICrmOfficeService>();
                var stored = await service.GetCrmofficeById(101);
                Assert.Equal("North-East", stored.Name);
                // The update is expected to set UpdateDateTime on the stored row.
                Assert.NotNull(stored.UpdateDateTime);
                Assert.Contains(101UL, await service.GetCrmofficesIds());
                Assert.DoesNotContain(102UL, await service.GetCrmofficesIds());
            }
        }
    }
}
