using System.Linq;
using Microsoft.Extensions.DependencyInjection;

namespace Sellerix.DIExtensions;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Registers, scoped, every concrete class of TInterface's assembly that implements TInterface, under each of
    /// its interfaces that derive from TInterface.
    /// </summary>
    public static void RegisterAllByInterface<TInterface>(this IServiceCollection services)
    {
        foreach (var implementation in typeof(TInterface).Assembly.GetTypes().Where(type => type.IsClass && !type.IsAbstract && typeof(TInterface).IsAssignableFrom(type)))
        {
            foreach (var service in implementation.GetInterfaces().Where(type => type != typeof(TInterface) && typeof(TInterface).IsAssignableFrom(type)))
            {
                services.AddScoped(service, implementation);
            }
        }
    }
}
