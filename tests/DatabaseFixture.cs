/*
 * Builds the services once for the whole collection, the same way the example host does:
 * configuration from environment variables, logging, then AddSignalRDal. The constructor then
 * migrates the database in a scope it disposes at once, so every test starts on the current
 * schema.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Sellerix.SignalR.DAL.Repository.NpgsqlEF.DBHelpers;
using Sellerix.SignalR.DAL.Repository.NpgsqlEF.Extensions;
using Xunit;

namespace Sellerix.SignalR.DAL.Repository.NpgsqlEF.Tests;

/// <summary>
/// The services as a host builds them, on the database that the program's own migrations bring up.
/// </summary>
public sealed class DatabaseFixture : IDisposable
{
    public DatabaseFixture()
    {
        IConfiguration configuration = new ConfigurationBuilder().AddEnvironmentVariables().Build();
        ServiceCollection services = new ServiceCollection();
        services.AddLogging();
        services.AddSignalRDal(configuration);
        Services = services.BuildServiceProvider();

        using IServiceScope scope = Services.CreateScope();
        scope.ServiceProvider.GetRequiredService<NpgsqlEFContext>().Database.Migrate();
    }

    public ServiceProvider Services { get; }

    public void Dispose()
    {
        // Disposes the root provider and the services it created.
        Services.Dispose();
    }
}
