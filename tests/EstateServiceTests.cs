/*
 * Imports feed listings through the estate service against the shared database and checks the
 * stored rows. The Listing helper builds a complete listing owned by user 31, and each test
 * changes only the fields it needs. Create imports listings in a scope of its own, with 31 as the
 * only known user. Each test uses its own id range and agencies, because every test writes to one
 * database that is never cleared between tests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using TELRATEC.Application.Contracts;
using TELRATEC.Core.Data;
using TELRATEC.ExternalAPI.APIMO.Models;
using Xunit;

namespace Backend.Tests
{
    public class EstateServiceTests
    {
        /// <summary>
        /// The defaults give a listing that imports without error: user 31, agency 301, no parent,
        /// one tag, a price, pictures and one nl comment.
        /// </summary>
        private static ApimoProperty Listing(int id, long userId = 31, int agency = 301, int? parent = null)
        {
            return new ApimoProperty
            {
                id = id, reference = "R" + id, Agency = agency, user = new ApimoUser { id = userId }, parent = parent, category = 2,
                name = "House " + id, step = 1, tags = { 1 }, subtype = 2, country = "BE", condition = "2", facades = 3,
                regulations = { new ApimoRegulation { type = 62, value = "B" }, new ApimoRegulation { type = 59, value = "150" } },
                price = new ApimoPrice { value = 250000, currency = "EUR", hide = false }, area = { value = 120, total = 400 },
                region = new ApimoRegion { name = "Brabant" }, city = new ApimoCity { name = "Wavre", zipcode = "1300" },
                pictures = { new ApimoPicture { url = $"https://img.test/{id}/1.jpg", rank = 1 } },
                longitude = "4.6", latitude = "50.7", construction = { construction_year = 1990 }, water = { hot_device = "3" },
                comments = { new ApimoComment { language = "nl", title = "Huis", comment = "Mooi huis" } }
            };
        }

        /// <summary>
        /// Fails the test when any listing ends up in DataFaild, so later steps can rely on every
        /// listing being stored.
        /// </summary>
        private static async Task Create(params ApimoProperty[] properties)
        {
            using (var scope = Database.Scope())
            {
                // The list holds the known representative ids. Listings owned by other users are
                // not imported.
                var result = await scope.ServiceProvider.GetRequiredService<IEstateService>().MapAndCreateEstatesByApimoProperties(properties, new List<ulong> { 31 });
                Assert.Null(result.DataFaild);
            }
        }

        [Fact]
        public async Task CreateImportsListedUsersListingsAndRollsBackAFailedOne()
        {
            // The child has no tags and no price, so the test can check what the mapping does when
            // these are missing.
            var second = Listing(3002, parent: 3001);
            second.tags.Clear();
            second.price = null;
            var failing = Listing(3004);
            // A null comment language makes this listing fail during import.
            failing.comments[0].language = null;
            using (var scope = Database.Scope())
            {
                var service = scope.ServiceProvider.GetRequiredService<IEstateService>();
                var result = await service.MapAndCreateEstatesByApimoProperties(
                    new List<ApimoProperty> { Listing(3001), second, Listing(3003, userId: 99), failing }, new List<ulong> { 31, 32 });

                // Results keep input order. 3003 is missing because user 99 is not in the list,
                // and it has no message either.
                Assert.Equal(new[] { 3001UL, 3002UL }, result.Data.Select(x => x.EstateId));
                // Only the failed listing is reported, with its id as the message key.
                Assert.Equal(3004UL, Assert.Single(result.DataFaild).EstateId);
                Assert.Equal(3004, Assert.Single(result.Messages).Key);

                var estate = result.Data[0];
                // Category 2 becomes PurposeStatusId 2, a null parent becomes ParentId 0, and this
                // listing gets DisplayStatusId 3.
                Assert.Equal(("R3001", 301UL, 31UL, 0UL, 2UL, "House 3001", 3), (estate.ReferenceNumber, estate.CrmOfficeId, estate.RepresentativeId, estate.ParentId, estate.PurposeStatusId, estate.Name, estate.DisplayStatusId));
                // Subtype 2 becomes SubCategoryId 2, condition 2 becomes StateId 2, facades become
                // Fronts, and BE becomes country 1.
                Assert.Equal(("B", "150", 2UL, 2UL, 3, 1UL), (estate.EnergyClass, estate.EnergyValue, estate.SubCategoryId, estate.StateId, estate.Fronts, estate.CountryId));
                // hide false turns into DisplayPrice true. The area value and total become Area
                // and GroundArea.
                Assert.Equal((250000d, "EUR", true, 120d, 400d, "Wavre", "1300"), (estate.Price, estate.Currency, estate.DisplayPrice, estate.Area, estate.GroundArea, estate.City, estate.Zip));
                var child = result.Data[1];
                // With no price, the child gets a null Price and DisplayPrice and an empty
                // Currency, and DisplayStatusId 2.
                Assert.Equal((3001UL, 2, null, "", null), (child.ParentId, child.DisplayStatusId, child.Price, child.Currency, child.DisplayPrice));
                // Both listings name Brabant and end up with one shared region. A check further
                // down confirms that only one language row with that name exists.
                Assert.Equal(result.Data[0].RegionId, result.Data[1].RegionId);
                // Each detail value here carries exactly one language row, so Single picks its
                // text.
                var details = estate.Subdetailvalues.ToDictionary(x => x.SubDetailId, x => x.Subdetailvaluelanguages.Single());
                // Five details come from one listing: 1 is the construction year, 99 the
                // longitude, 107 the comment title and 1003 the water heating.
                Assert.Equal(new[] { 1UL, 99UL, 100UL, 107UL, 1003UL }, details.Keys.OrderBy(x => x));
                Assert.Equal(("4.6", "fr-BE", "1990", "3"), (details[99].TextValue, details[99].LanguageId, details[1].TextValue, details[1003].TextValue));
                // The nl code on the comment is stored as nl-NL.
                Assert.Equal(("Huis", "nl-NL"), (details[107].TextValue, details[107].LanguageId));
            }
            using (var scope = Database.Scope())
            {
                var context = scope.ServiceProvider.GetRequiredService<CrmContext>();
                // Each of the two listings stores its one picture link.
                Assert.Equal(2, context.Estatepictures.Count(x => x.EstateId == 3001 || x.EstateId == 3002));
                // The comment body becomes the estate's nl-NL description.
                Assert.Equal("Mooi huis", context.Estatelanguages.Single(x => x.EstateId == 3001 && x.LanguageId == "nl-NL").Description);
                Assert.Equal(1, context.Regionlanguages.Count(x => x.Name == "Brabant"));
                // Neither the skipped listing nor the failed one leaves an estate row.
                Assert.False(context.Estates.Any(x => x.EstateId == 3003 || x.EstateId == 3004));
                // The failed listing leaves no detail values, picture links or pictures behind, so
                // its partial writes were undone.
                Assert.False(context.Subdetailvalues.Any(x => x.EstateId == 3004) || context.Estatepictures.Any(x => x.EstateId == 3004));
                Assert.False(context.Pictures.Any(x => x.Url.Contains("/3004/")));
            }
        }

        [Fact]
        public async Task UpdateRewritesFieldsDetailsPicturesAndTitles()
        {
            await Create(Listing(3101));
            // The id of the longitude value row is kept so the test can later check that the row
            // was updated in place.
            ulong longitudeId;
            using (var scope = Database.Scope())
            {
                longitudeId = scope.ServiceProvider.GetRequiredService<CrmContext>().Subdetailvalues.Single(x => x.EstateId == 3101 && x.SubDetailId == 99).SubDetailValueId;
            }
            var changed = Listing(3101);
            changed.name = "Villa";
            changed.step = 2;
            changed.longitude = "4.7";
            // Without a city, both City and Zip are expected to become empty strings rather than
            // keep Wavre and 1300.
            changed.city = null;
            changed.pictures = new List<ApimoPicture> { new ApimoPicture { url = "https://img.test/3101/a.jpg", rank = 1 }, new ApimoPicture { url = "https://img.test/3101/b.jpg", rank = 2 } };
            changed.comments[0].title = "Villa";
            using (var scope = Database.Scope())
            {
                var result = await scope.ServiceProvider.GetRequiredService<IEstateService>().MapAndUpdateEstatesByApimoProperties(new List<ApimoProperty> { changed });
                // A successful update leaves no error message on its first entry.
                Assert.Null(result.Messages.FirstOrDefault()?.Message);
            }
            using (var scope = Database.Scope())
            {
                var context = scope.ServiceProvider.GetRequiredService<CrmContext>();
                var estate = context.Estates.Single(x => x.EstateId == 3101);
                // With step 2 this listing gets DisplayStatusId 1.
                Assert.Equal(("Villa", 1, "", ""), (estate.Name, estate.DisplayStatusId, estate.City, estate.Zip));
                // The existing longitude value keeps its id and gets the new text 4.7.
                Assert.Equal("4.7", context.Subdetailvaluelanguages.Single(x => x.SubDetailValueId == longitudeId).TextValue);
                // Exactly one longitude value exists after the update, so no extra one was added.
                Assert.Equal(1, context.Subdetailvalues.Count(x => x.EstateId == 3101 && x.SubDetailId == 99));
                var pictureIds = context.Estatepictures.Where(x => x.EstateId == 3101).Select(x => x.PictureId).ToList();
                // The picture links now point to exactly a and b, ordered by their rank.
                Assert.Equal(new[] { "https://img.test/3101/a.jpg", "https://img.test/3101/b.jpg" }, context.Pictures.Where(x => pictureIds.Contains(x.PictureId)).OrderBy(x => x.Order).Select(x => x.Url));
                // The old picture 1.jpg is removed from the picture table itself, not only
                // unlinked.
                Assert.False(context.Pictures.Any(x => x.Url == "https://img.test/3101/1.jpg"));
                var titles = context.Subdetailvalues.Where(x => x.EstateId == 3101 && x.SubDetailId == 107).Select(x => x.SubDetailValueId).ToList();
                // The title detail now reads Villa.
                Assert.Equal("Villa", context.Subdetailvaluelanguages.Single(x => titles.Contains(x.SubDetailValueId)).TextValue);
                // Exactly one language row exists for the estate after the update.
                Assert.Equal(1, context.Estatelanguages.Count(x => x.EstateId == 3101));
            }
        }

        [Fact]
        public async Task IdsAreListedAllAndByOffice()
        {
            // Agencies 321 and 322 are used by no other test, so the per-office result is exact.
            await Create(Listing(3201, agency: 321), Listing(3202, agency: 322));
            using (var scope = Database.Scope())
            {
                var service = scope.ServiceProvider.GetRequiredService<IEstateService>();
                // Only the listing under office 321 is returned.
                Assert.Equal(new[] { 3201UL }, await service.GetExistEstatesByOfficeIds(321));
                Assert.Contains(3202UL, await service.GetExistEstatesIds());
            }
        }

        [Fact]
        public async Task DeleteRemovesEstatesWithTheirRows()
        {
            await Create(Listing(3301), Listing(3302));
            List<ulong> valueIds;
            using (var scope = Database.Scope())
            {
                // The value ids are read before the delete, so the test can later check that their
                // language rows are gone.
                valueIds = scope.ServiceProvider.GetRequiredService<CrmContext>().Subdetailvalues.Where(x => x.EstateId == 3301).Select(x => x.SubDetailValueId).ToList();
                await scope.ServiceProvider.GetRequiredService<IEstateService>().DeleteProperties(new List<ulong> { 3301 });
            }
            using (var scope = Database.Scope())
            {
                var context = scope.ServiceProvider.GetRequiredService<CrmContext>();
                // Only 3301 is deleted. Its sibling 3302 stays.
                Assert.Equal(new[] { 3302UL }, context.Estates.Where(x => x.EstateId == 3301 || x.EstateId == 3302).Select(x => x.EstateId));
                Assert.False(context.Estatepictures.Any(x => x.EstateId == 3301) || context.Estatelanguages.Any(x => x.EstateId == 3301));
                // The detail values of the deleted estate go together with their language rows.
                Assert.False(context.Subdetailvalues.Any(x => x.EstateId == 3301) || context.Subdetailvaluelanguages.Any(x => valueIds.Contains(x.SubDetailValueId)));
                // The remaining estate still has its 5 detail values, the same count the import
                // creates for a full listing.
                Assert.Equal(5, context.Subdetailvalues.Count(x => x.EstateId == 3302));
            }
        }

        [Fact]
        public async Task RefreshGivesChildrenTheParentsDisplayStatusAndCountsThemAsParking()
        {
            // Step 2 would give the child a different display status at import, which the refresh
            // is expected to overwrite.
            var child = Listing(3402, parent: 3401);
            child.step = 2;
            await Create(Listing(3401), child, Listing(3403, parent: 3401));
            using (var scope = Database.Scope())
            {
                // Runs after the import, against rows that are already stored.
                await scope.ServiceProvider.GetRequiredService<IEstateService>().UpdateDisplayStatusAndPariking();
            }
            using (var scope = Database.Scope())
            {
                var estates = scope.ServiceProvider.GetRequiredService<CrmContext>().Estates.Where(x => x.EstateId >= 3401 && x.EstateId <= 3403).OrderBy(x => x.EstateId).ToList();
                // Both children take the parent's status 3. The parent's Parking counts its 2
                // children, and the children get 0.
                Assert.Equal(new[] { (3, 2), (3, 0), (3, 0) }, estates.Select(x => (x.DisplayStatusId, x.Parking)));
            }
        }
    }
}
