using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Sellerix.DAL.Repositories.Core.DbHelper;

/// <summary>
/// The base of the Entity Framework contexts: a DbContext that runs raw SQL with parameters made by its provider.
/// </summary>
public abstract class BaseEntityContext(DbContextOptions options, ILogger logger) : DbContext(options), IEFDbContext
{
    public async Task<Int32> ExecuteSqlAsync(String sql, Dictionary<String, Object> parameters, CancellationToken cancellationToken)
    {
        logger.LogDebug("Executing SQL {Sql} with parameters {Parameters}", sql, String.Join(", ", parameters.Keys));
        Int32 rows = await Database.ExecuteSqlRawAsync(sql, CreateParameters(parameters), cancellationToken);
        logger.LogDebug("SQL {Sql} affected {Rows} rows", sql, rows);
        return rows;
    }

    /// <summary>
    /// Turns named values into the provider's parameters.
    /// </summary>
    protected abstract Object[] CreateParameters(Dictionary<String, Object> dictionary);
}
