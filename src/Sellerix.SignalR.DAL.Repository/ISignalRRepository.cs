namespace Sellerix.SignalR.DAL.Repository;

/// <summary>
/// Marks the repositories of the SignalR data access layer, by which they are registered and handed out.
/// </summary>
public interface ISignalRRepository
{
}
