using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Sellerix.DAL.IRepositories;

namespace Sellerix.DAL.Repositories.Core.DbHelper;

/// <summary>
/// An Entity Framework context that also runs raw SQL commands.
/// </summary>
public interface IEFDbContext : IBaseDbContext
{
    /// <summary>
    /// Runs a SQL command whose named parameters take the given values, and returns the number of rows it affected.
    /// </summary>
    Task<Int32> ExecuteSqlAsync(String sql, Dictionary<String, Object> parameters, CancellationToken cancellationToken);
}
