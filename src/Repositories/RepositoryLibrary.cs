/*
 * Specializes the shared repository library for NpgsqlEFContext and answers the base class's type
 * query with the types of this class's own assembly.
 */
using Sellerix.SignalR.DAL.Repository.NpgsqlEF.DBHelpers;
using System;
using System.Reflection;

namespace Sellerix.SignalR.DAL.Repository.NpgsqlEF.Repositories
{

    public class RepositoryLibrary : Sellerix.DAL.Repositories.RepositoryLibrary<NpgsqlEFContext>
    {
        public RepositoryLibrary() : base()
        {
        }

        public RepositoryLibrary(NpgsqlEFContext context) : base(context)
        {
        }

        /// <summary>
        /// TRepository is unused here, so every call returns the same full type list.
        /// </summary>
        protected override Type[] GetTypes<TRepository>()
        {
            return Assembly.GetAssembly(typeof(RepositoryLibrary)).GetTypes();
        }
    }
}
