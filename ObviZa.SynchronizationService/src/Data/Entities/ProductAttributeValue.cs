using System.Collections.Generic;

namespace ObviZa.SynchronizationService.Data.Entities
{
    public class ProductAttributeValue : EntityBase<ProductAttributeValue>
    {
        public ProductAttributeValue()
        {
        }

        public string ProductId { get; set; }
        public string ProductClassAttributeId { get; set; }
        public string ValueId { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// The chosen option ids of a MultipleSelect attribute.
        /// </summary>
        public List<string> MultiValues { get; } = new List<string>();

        protected override string GetHashString()
        {
            // MultiValues are joined in list order, so ["a","b"] gives "a,b" and ["b","a"] gives
            // "b,a". Their hashes differ although the same options are chosen.
            return GetHashString(ProductId, ProductClassAttributeId, ValueId, Value, string.Join(",", MultiValues));
        }
    }
}
