/*
 * Represents one allowed value of a product class attribute, linked by ProductClassAttributeId.
 * Its localized display text and sort index also go into its change hash.
 */
namespace ObviZa.SynchronizationService.Data.Entities
{
    public class ProductClassAttributeValue : EntityBase<ProductClassAttributeValue>
    {
        public ProductClassAttributeValue()
        {
        }

        public string ProductClassAttributeId { get; set; }
        public LocalizableString DisplayText { get; set; }
        public int? SortIndex { get; set; }

        protected override string GetHashString()
        {
            return GetHashString(ProductClassAttributeId, DisplayText, SortIndex);
        }
    }
}
