/*
 * Imports one feed folder into the CRM database in a fixed order: offices from agencies.json, then
 * representatives from users.json, then estates from properties.json. It then recomputes the
 * estates' derived display status and parking counts and prints every stored estate. Offices and
 * representatives are handled one at a time: an id that is already stored is updated, and any
 * other id is added. Estates are split against the ids stored before the estate step into a create
 * batch, an update batch and a delete list, so each id lands in exactly one of them. Everything is
 * resolved from one DI scope.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using TELRATEC.Application;
using TELRATEC.Application.Contracts;
using TELRATEC.Application.Models;
using TELRATEC.Core.Data;
using TELRATEC.Core.Entities;
using TELRATEC.ExternalAPI.APIMO.Models;

namespace Backend.Example
{
    /// <summary>
    /// Imports a feed folder (agencies.json, users.json, properties.json) for a CRM id into the
    /// database that BACKEND_CONNECTION_STRING names. Run it from src/, where Storage/ lies.
    /// </summary>
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            // The same string goes to UseMySql and to ServerVersion.AutoDetect, which opens a
            // connection to read the server version.
            var connectionString = Environment.GetEnvironmentVariable("BACKEND_CONNECTION_STRING");
            var services = new ServiceCollection();
            services.AddDbContext<CrmContext>(o => o.UseMySql(connectionString, ServerVersion.AutoDetect(connectionString)));
            services.ConfigureApplication();
            // The scope owns the scoped CrmContext, and disposing the scope at the end of Main
            // disposes the context with it.
            using var scope = services.BuildServiceProvider().CreateScope();
            var provider = scope.ServiceProvider;
            // EnsureCreated builds the schema and its seeded countries and repair states only when
            // the database does not exist yet; it does not change an existing one.
            provider.GetRequiredService<CrmContext>().Database.EnsureCreated();

            // args[0] is the feed folder and args[1] the CRM id; with fewer than two arguments
            // this indexing throws IndexOutOfRangeException.
            var agencies = Read<ApimoAgency>(args[0], "agencies.json");
            var users = Read<ApimoUser>(args[0], "users.json");
            var properties = Read<ApimoProperty>(args[0], "properties.json");

            var officeService = provider.GetRequiredService<ICrmOfficeService>();
            // The snapshot is taken once, before the loop, and is not refreshed as offices are
            // added.
            var officeIds = await officeService.GetCrmofficesIds();
            // Every mapped office gets the CRM id parsed from args[1]; ulong.Parse throws on text
            // that is not an unsigned number.
            foreach (var office in await officeService.MapCrmofficesFromApimoAgencies(agencies, ulong.Parse(args[1])))
            {
                // Membership in the pre-loop snapshot alone decides between updating and adding.
                if (officeIds.Contains(office.CrmOfficeId))
                {
                    await officeService.UpdateCrmoffice(office);
                    Console.WriteLine($"office {office.CrmOfficeId} updated: {office.Name}");
                }
                else
                {
                    // The printed id is the value AddCrmoffice returns, which is the office's own
                    // id because office ids are not generated.
                    Console.WriteLine($"office {await officeService.AddCrmoffice(office)} added: {office.Name}");
                }
            }

            var representativeService = provider.GetRequiredService<IRepresentativeService>();
            var representativeIds = await representativeService.GetRepresentativesIds();
            foreach (var representative in await representativeService.MapRepresentativesFromApimoUsers(users))
            {
                if (representativeIds.Contains(representative.RepresentativeId))
                {
                    await representativeService.UpdateRepresentative(representative);
                    Console.WriteLine($"representative {representative.RepresentativeId} updated: {representative.FirstName} {representative.LastName}");
                }
                else
                {
                    Console.WriteLine($"representative {await representativeService.AddRepresentative(representative)} added: {representative.FirstName} {representative.LastName}");
                }
            }

            var estateService = provider.GetRequiredService<IEstateService>();
            // All three estate sets below are judged against this one snapshot, taken before any
            // estate is written.
            var estateIds = await estateService.GetExistEstatesIds();
            // Creation gets a freshly read list of representative ids, so it includes the
            // representatives added above. Example: stored {1, 2} and feed {2, 3} give 3 created,
            // 2 updated and 1 deleted.
            Print("added", await estateService.MapAndCreateEstatesByApimoProperties(
                properties.Where(x => !estateIds.Contains((ulong)x.id)).ToList(), await representativeService.GetRepresentativesIds()));
            Print("updated", await estateService.MapAndUpdateEstatesByApimoProperties(properties.Where(x => estateIds.Contains((ulong)x.id)).ToList()));

            // Stored ids that no feed property carries are deleted. Each check scans the whole
            // feed, so the cost is the stored count times the feed count.
            var gone = estateIds.Where(x => !properties.Any(p => (ulong)p.id == x)).ToList();
            await estateService.DeleteProperties(gone);
            Console.WriteLine($"estates deleted: {string.Join(", ", gone)}");

            // This runs after every add, update and delete, so parent links and child counts are
            // taken from the final set of estates.
            await estateService.UpdateDisplayStatusAndPariking();
            foreach (var id in await estateService.GetExistEstatesIds())
            {
                // AsNoTracking reads the database values without attaching more entities to the
                // context; FirstAsync throws if no row has the id.
                var estate = await provider.GetRequiredService<CrmContext>().Estates.AsNoTracking().FirstAsync(x => x.EstateId == id);
                Console.WriteLine($"estate {id}: {estate.Name}, parent {estate.ParentId}, display status {estate.DisplayStatusId}, parking {estate.Parking}");
            }
        }

        private static List<T> Read<T>(string folder, string file)
        {
            // The path is folder joined with file name. A missing file throws
            // FileNotFoundException, and a file holding JSON null gives a null list.
            return JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(Path.Combine(folder, file)));
        }

        private static void Print(string step, OperationResult<IList<Estate>> result)
        {
            // A null Data prints an empty list instead of throwing. Each failure is then printed
            // on its own line by its Key.
            Console.WriteLine($"estates {step}: {string.Join(", ", (result.Data ?? new List<Estate>()).Select(x => x.EstateId))}");
            foreach (var message in result.Messages)
            {
                Console.WriteLine($"estate {message.Key} failed: {message.Message}");
            }
        }
    }
}
