using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Sellerix.DAL.Extensions;

public static class DbContextServiceCollectionExtensions
{
    /// <summary>
    /// Registers TContext on PostgreSQL with the named connection string and its migrations history table,
    /// then lets registerServices add what stands on the context.
    /// </summary>
    public static void AddNpgSqlDbContext<TContext>(this IServiceCollection services, IConfiguration configuration, String connectionStringName, Action<IServiceCollection> registerServices, String migrationsHistoryTable, String migrationsHistorySchema)
        where TContext : DbContext
    {
        services.AddDbContext<TContext>(options => options.UseNpgsql(
            configuration.GetConnectionString(connectionStringName),
            npgsql => npgsql.MigrationsHistoryTable(migrationsHistoryTable, migrationsHistorySchema)));

        registerServices(services);
    }
}
