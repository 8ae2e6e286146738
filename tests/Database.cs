/*
 * Builds one service provider for the whole test run, with a MySQL-backed context and the
 * application's own registrations, and recreates the schema before first use. Tests call Scope for
 * each unit of work.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using TELRATEC.Application;
using TELRATEC.Core.Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Backend.Tests
{
    /// <summary>
    /// The services as a caller builds them, over a database created anew for each test run.
    /// </summary>
    internal static class Database
    {
        /// <summary>
        /// The static readonly initializer runs once per run, on the first use of Database.
        /// </summary>
        private static readonly ServiceProvider provider = Create();

        private static ServiceProvider Create()
        {
            // Must name a reachable MySQL server. AutoDetect connects to it to read the server
            // version.
            var connectionString = Environment.GetEnvironmentVariable("BACKEND_CONNECTION_STRING");
            var services = new ServiceCollection();
            services.AddDbContext<CrmContext>(o => o.UseMySql(connectionString, ServerVersion.AutoDetect(connectionString)));
            services.ConfigureApplication();
            var provider = services.BuildServiceProvider();
            using (var scope = provider.CreateScope())
            {
                var context = scope.ServiceProvider.GetRequiredService<CrmContext>();
                // Drops any existing database and creates the schema again, so every run starts
                // from empty tables.
                context.Database.EnsureDeleted();
                context.Database.EnsureCreated();
            }
            return provider;
        }

        /// <summary>
        /// Each call gives a new scope with its own scoped services and context, and the caller
        /// must dispose it.
        /// </summary>
        public static IServiceScope Scope()
        {
            return provider.CreateScope();
        }
    }
}
