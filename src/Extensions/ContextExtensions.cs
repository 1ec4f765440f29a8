/*
 * Registers the SignalR data layer for dependency injection: the PostgreSQL context under the
 * SignalREntities connection string name, its unit-of-work interface and the repositories.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Npgsql;
using Npgsql.EntityFrameworkCore.PostgreSQL.Infrastructure;
using Sellerix.DAL.Extensions;
using Sellerix.DIExtensions;
using Sellerix.SignalR.DAL.Repository.NpgsqlEF.DBHelpers;

namespace Sellerix.SignalR.DAL.Repository.NpgsqlEF.Extensions;

public static class ContextExtensions
{
    public const string SignalRConnectionStringName = "SignalREntities";

    public static void AddSignalRDal(this IServiceCollection services, IConfiguration configuration)
    {
        // ISignalRUnitOfWork resolves through the NpgsqlEFContext registration rather than
        // building its own context.
        services.AddNpgSqlDbContext<NpgsqlEFContext>(configuration, SignalRConnectionStringName, ser => { ser.AddScoped<ISignalRUnitOfWork>(p => p.GetRequiredService<NpgsqlEFContext>()); }, "__EFMigrationsHistory", "dbo");

        services.RegisterAllByInterface<ISignalRRepository>();
    }
}
