/*
 * Exercises the representative service end to end. It maps two feed users, adds them, reads them
 * in full, by office and by id, updates one and deletes the other. Offices 201 and 202 are added
 * first, matching each user's agency. Separate scopes make each step read what the previous one
 * stored.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using TELRATEC.Application.Contracts;
using TELRATEC.Core.Entities;
using TELRATEC.ExternalAPI.APIMO.Models;
using Xunit;

namespace Backend.Tests
{
    public class RepresentativeServiceTests
    {
        [Fact]
        public async Task RepresentativesAreMappedAddedListedUpdatedAndDeleted()
        {
            var users = new List<ApimoUser>
            {
                new ApimoUser { id = 2001, active = true, agency = 201, firstname = "Ann", lastname = "Peeters", email = "ann@test", mobile = "", phone = "010", picture = "https://img.test/ann.jpg" },
                new ApimoUser { id = 2002, active = false, agency = 202, firstname = "Bart", lastname = "Claes", mobile = "0470", phone = "011" }
            };
            using (var scope = Database.Scope())
            {
                var offices = scope.ServiceProvider.GetRequiredService<ICrmOfficeService>();
                await offices.AddCrmoffice(new Crmoffice { CrmOfficeId = 201, CountryId = 1 });
                await offices.AddCrmoffice(new Crmoffice { CrmOfficeId = 202, CountryId = 1 });

                var service = scope.ServiceProvider.GetRequiredService<IRepresentativeService>();
                // Maps only. Nothing is stored until AddRepresentative is called.
                var representatives = await service.MapRepresentativesFromApimoUsers(users);

                var ann = representatives[0];
                // Ann is active, so StatusId is 1. Her mobile is empty, so Directline falls back
                // to phone 010.
                Assert.Equal((2001UL, 1, 201UL, "Ann", "Peeters", "ann@test", "010"), (ann.RepresentativeId, ann.StatusId, ann.CrmOfficeId, ann.FirstName, ann.LastName, ann.Email, ann.Directline));
                // The picture URL becomes a Picture linked to the user's office, 201.
                Assert.Equal(("https://img.test/ann.jpg", 201UL), (ann.Picture.Url, ann.Picture.CrmOfficeId));
                // Bart is inactive, so StatusId is 3. His mobile 0470 is set, so it wins over
                // phone 011.
                Assert.Equal((3, "0470"), (representatives[1].StatusId, representatives[1].Directline));
                // A user with no picture URL gets no Picture object.
                Assert.Null(representatives[1].Picture);

                // The feed id is returned as the key, 2001 rather than a generated one.
                Assert.Equal(2001UL, await service.AddRepresentative(ann));
                Assert.Equal(2002UL, await service.AddRepresentative(representatives[1]));
            }
            using (var scope = Database.Scope())
            {
                var service = scope.ServiceProvider.GetRequiredService<IRepresentativeService>();
                Assert.Contains(await service.GetRepresentatives(), x => x.RepresentativeId == 2002 && x.FirstName == "Bart");
                // Only Ann belongs to office 201.
                Assert.Equal(new[] { 2001UL }, (await service.GetRepresentativesByOfficeIds(201)).Select(x => x.RepresentativeId));
                Assert.Equal("Peeters", (await service.GetRepresentativeById(2001)).LastName);

                users[0].lastname = "Janssens";
                // Remapping the edited user gives id 2001 again, so the update overwrites the
                // stored last name.
                await service.UpdateRepresentative((await service.MapRepresentativesFromApimoUsers(users))[0]);
                await service.DeleteRepresentative(2002);
            }
            using (var scope = Database.Scope())
            {
                var service = scope.ServiceProvider.GetRequiredService<IRepresentativeService>();
                Assert.Equal("Janssens", (await service.GetRepresentativeById(2001)).LastName);
                Assert.Contains(2001UL, await service.GetRepresentativesIds());
                // After the delete, 2002 no longer appears among the ids.
                Assert.DoesNotContain(2002UL, await service.GetRepresentativesIds());
            }
        }
    }
}
