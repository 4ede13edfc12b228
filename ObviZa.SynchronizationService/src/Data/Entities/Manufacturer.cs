namespace ObviZa.SynchronizationService.Data.Entities
{
    public class Manufacturer : EntityBase<Manufacturer>
    {
        public Manufacturer()
        {
        }

        public LocalizableString Name { get; set; }
        public LocalizableString Description { get; set; }
        public int? SortIndex { get; set; }

        /// <summary>
        /// Only these three values feed the hash. A new property has to be added here before its
        /// changes count.
        /// </summary>
        protected override string GetHashString()
        {
            return GetHashString(Name, Description, SortIndex);
        }
    }
}
