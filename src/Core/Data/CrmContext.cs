/*
 * The EF Core context that every repository shares, with one DbSet per entity, key settings and
 * seed rows. Offices, representatives, estates and countries take their keys from the caller
 * instead of the database. Inserting one without setting its id stores 0. HasData seeds countries
 * 1 to 4 and the fr-BE repair states 1 to 5, and EnsureCreated writes these rows when it creates
 * the database. The language tables get their composite keys from the [PrimaryKey] attributes on
 * their entities.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using TELRATEC.Core.Entities;

namespace TELRATEC.Core.Data
{
    /// <summary>
    /// The CRM's database. Its model is the schema, with the reference rows the imports read.
    /// </summary>
    public class CrmContext : DbContext
    {
        /// <summary>
        /// The options, including the database provider, come from whoever registers or builds the
        /// context.
        /// </summary>
        public CrmContext(DbContextOptions<CrmContext> options) : base(options)
        {
        }

        public DbSet<Crmoffice> Crmoffices { get; set; }
        public DbSet<Country> Countries { get; set; }
        public DbSet<Representative> Representatives { get; set; }
        public DbSet<Picture> Pictures { get; set; }
        public DbSet<Estate> Estates { get; set; }
        public DbSet<Subdetailvalue> Subdetailvalues { get; set; }
        public DbSet<Subdetailvaluelanguage> Subdetailvaluelanguages { get; set; }
        public DbSet<Estatelanguage> Estatelanguages { get; set; }
        public DbSet<Estatepicture> Estatepictures { get; set; }
        public DbSet<Region> Regions { get; set; }
        public DbSet<Regionlanguage> Regionlanguages { get; set; }
        public DbSet<City> Cities { get; set; }
        public DbSet<Citylanguage> Citylanguages { get; set; }
        public DbSet<Statelanguage> Statelanguages { get; set; }
        public DbSet<Purposelanguage> Purposelanguages { get; set; }
        public DbSet<Subcategorylanguage> Subcategorylanguages { get; set; }
        public DbSet<Subdetaillanguage> Subdetaillanguages { get; set; }
        public DbSet<DisplayStatus> DisplayStatuses { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Offices, representatives and estates keep the feed's ids; countries those of
            // Storage/Country.json.
            modelBuilder.Entity<Crmoffice>().Property(x => x.CrmOfficeId).ValueGeneratedNever();
            modelBuilder.Entity<Representative>().Property(x => x.RepresentativeId).ValueGeneratedNever();
            modelBuilder.Entity<Estate>().Property(x => x.EstateId).ValueGeneratedNever();
            modelBuilder.Entity<Country>().Property(x => x.CountryId).ValueGeneratedNever();

            // Seeds four countries with ids 1, 2, 3 and 4 and no other values. HasData needs
            // explicit key values, and these rows supply them.
            modelBuilder.Entity<Country>().HasData(Enumerable.Range(1, 4).Select(x => new Country { CountryId = (ulong)x }));
            // The feed's condition codes 1 to 5.
            modelBuilder.Entity<Statelanguage>().HasData(Enumerable.Range(1, 5).Select(x => new Statelanguage { StateId = (ulong)x, LanguageId = "fr-BE" }));
        }
    }
}
