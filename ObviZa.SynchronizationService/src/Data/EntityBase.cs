using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ObviZa.SynchronizationService.Data
{
    /// <summary>
    /// Base of the catalog entities. A new entity starts Synchronized, so only what the getSync
    /// reply marks is sent by the modify pass. The hash code is an MD5 of the fields each entity
    /// lists in GetHashString, so it is the same in every run for the same values.
    /// </summary>
    public abstract class EntityBase<T> : IEntity
    {
        public string Id { get; set; }
        public int? ObviZaId { get; set; }
        public EntityState State { get; set; } = EntityState.Synchronized;

        public new string GetHashCode()
        {
            using (MD5 md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(GetHashString()))).Replace("-", "");
        }

        protected abstract string GetHashString();

        protected string GetHashString(params object[] values)
        {
            return string.Join("|", values.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)));
        }
    }
}
