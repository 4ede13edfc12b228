/*
 * Members every catalog entity exposes: local Id, nullable ObviZaId, sync State, string hash.
 */
namespace ObviZa.SynchronizationService.Data
{
    public interface IEntity
    {
        string GetHashCode();
        string Id { get; set; }
        int? ObviZaId { get; set; }
        EntityState State { get; set; }
    }
}
