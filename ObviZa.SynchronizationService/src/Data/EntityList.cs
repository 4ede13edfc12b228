/*
 * Stores entities of one type in insertion order and indexes them by string Id and by nullable
 * ObviZaId, so lookups by either key go through a hashtable. State flags on each entity drive the
 * filtered views NewOrModified, Deleted, NotSynchronized and HasUpdates. Delete marks an existing
 * entity, or adds a placeholder that carries only the two ids, so a deletion stays in the list
 * instead of being removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ObviZa.SynchronizationService.Data
{
    public class EntityList<T> : IEntityList<T> where T : class, IEntity, new()
    {
        /// <summary>
        /// Values keeps the order and serves enumeration and indexing. The two hashtables serve
        /// only FindById and FindByObviZaId.
        /// </summary>
        private List<T> Values = new List<T>();
        private Hashtable IndexById = new Hashtable();
        private Hashtable IndexByObviZaId = new Hashtable();

        public EntityList()
        {
        }

        public void Add(T entity)
        {
            // A null entity is ignored without error.
            if (entity == null) return;
            // Hashtable.Add throws ArgumentException on a repeated key. A second entity with the
            // same Id, or the same ObviZaId, is rejected.
            if (!string.IsNullOrEmpty(entity.Id)) IndexById.Add(entity.Id, entity);
            // The nullable boxes as a plain int, so FindByObviZaId(int) matches it.
            if (entity.ObviZaId.HasValue) IndexByObviZaId.Add(entity.ObviZaId, entity);
            // An entity with neither id is still listed and enumerated, but neither Find method
            // can reach it.
            Values.Add(entity);
        }
    
        public T FindById(string id)
        {
            // A null or empty id returns null before the index is touched, because
            // Hashtable.Contains throws on a null key.
            if (!string.IsNullOrEmpty(id) && IndexById.Contains(id))
                return (T)IndexById[id];
            else
                return null;
        }

        public T FindByObviZaId(int obviZaId)
        {
            if (IndexByObviZaId.Contains(obviZaId))
                return (T)IndexByObviZaId[obviZaId];
            else
                return null;
        }
        
        public void Delete(string Id, int obviZaId)
        {
            // Id is tried first. The ObviZaId lookup runs only when Id finds nothing.
            T entity = FindById(Id) ?? FindByObviZaId(obviZaId);
            if (entity == null)
            {
                // Neither key is in an index here, so Add cannot hit a duplicate. The placeholder
                // then shows up in Deleted and NotSynchronized like any other entity.
                Add(new T() { Id = Id, ObviZaId = obviZaId, State = EntityState.Deleted });
            }
            else
            {
                entity.ObviZaId = obviZaId;
                // The indexer overwrites an existing key, whereas Add would throw if another
                // entity already held this ObviZaId.
                IndexByObviZaId[obviZaId] = entity;
                entity.State = EntityState.Deleted;
            }
        }

        /// <summary>
        /// Only the order of Values changes. The indexes map keys to the same objects, so lookups
        /// are unaffected.
        /// </summary>
        public void Sort(Comparison<T> comparison)
        {
            Values.Sort(comparison);
        }

        #region IEntityList<T> Members

        public T this[int index]
        {
            get { return Values[index]; }
        }

        public int Count
        {
            get { return Values.Count; }
        }

        public T[] NewOrModified
        {
            // Each view builds a new array on every read, in the current order of Values.
            get { return this.Where(e => e.State == EntityState.New || e.State == EntityState.Modified).ToArray(); }
        }

        public T[] Deleted
        {
            get { return this.Where(e => e.State == EntityState.Deleted).ToArray(); }
        }

        public T[] NotSynchronized
        {
            // State is a flag set. Any entity whose State lacks the Synchronized bit counts here,
            // whatever other bits it has.
            get { return this.Where(e => (e.State & EntityState.Synchronized) == 0 ).ToArray(); }
        }

        public bool HasUpdates
        {
            // Runs the same test as NotSynchronized but stops at the first match, without building
            // an array.
            get { return Values.Exists(e => ((e.State & EntityState.Synchronized) == 0)); }
        }

        #endregion

        #region IEnumerable<T> Members

        public IEnumerator<T> GetEnumerator()
        {
            return Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Values.GetEnumerator();
        }

        #endregion
    }
}
