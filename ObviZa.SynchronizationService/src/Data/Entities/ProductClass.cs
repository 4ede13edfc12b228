/*
 * Represents a product class entity holding only a localized name and a sort index, and both go
 * into its change hash.
 */
namespace ObviZa.SynchronizationService.Data.Entities
{
    public class ProductClass : EntityBase<ProductClass>
    {
        public ProductClass()
        {
        }

        public LocalizableString Name { get; set; }
        public int? SortIndex { get; set; }

        protected override string GetHashString()
        {
            return GetHashString(Name, SortIndex);
        }
    }
}
