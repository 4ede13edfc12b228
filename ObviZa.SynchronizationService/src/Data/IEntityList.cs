/*
 * Contracts for an entity collection that can be searched by local Id or ObviZaId. Delete takes
 * both keys, and three array views select entities by their synchronization state.
 */
namespace ObviZa.SynchronizationService.Data
{
    public interface IEntityList
    {
        bool HasUpdates { get; }
        void Delete(string Id, int obviZaId);
    }

    public interface IEntityList<T> : IEntityList, System.Collections.Generic.IEnumerable<T>
        where T: class, IEntity, new()
    {
        T FindById(string Id);
        T FindByObviZaId(int obviZaId);
        T[] NewOrModified { get; }
        T[] Deleted { get; }
        T[] NotSynchronized { get; }

    }
}
