/*
 * Ties the generic repository library to the Npgsql Entity Framework context and to
 * ISignalRRepository, and gives the base class this assembly's types.
 */
using Sellerix.SignalR.DAL.Repository.Base;
using System;
using System.Reflection;
using Sellerix.DAL.Repositories;
using Sellerix.SignalR.DAL.Repository.NpgsqlEF.DBHelpers;

namespace Sellerix.SignalR.DAL.Repository.NpgsqlEF.Repositories
{
	public class SignalRRepositoryLibrary : RepositoryLibrary<NpgsqlEFContext, Sellerix.DAL.IRepositories.IBaseDbContext, ISignalRRepository>, ISignalRRepositoryLibrary
	{
		public SignalRRepositoryLibrary() : base() { }

		public SignalRRepositoryLibrary(NpgsqlEFContext context) : base(context) { }

		protected override System.Type[] GetTypes<TRepository>()
		{
			// Returns every type in this assembly whatever TRepository is.
			return Assembly.GetAssembly(typeof(SignalRRepositoryLibrary)).GetTypes();
		}

	}
}
