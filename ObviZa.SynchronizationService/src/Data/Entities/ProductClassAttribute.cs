/*
 * Represents an attribute defined on a product class, linked by ProductClassId and described by
 * nullable type and validator enums. Every property it declares is passed to GetHashString.
 */
using System;

namespace ObviZa.SynchronizationService.Data.Entities
{
    public class ProductClassAttribute : EntityBase<ProductClassAttribute>
    {
        public ProductClassAttribute()
        {
        }

        public string ProductClassId { get; set; }
        public LocalizableString Name { get; set; }
        public ProductClassAttributeType? Type { get; set; }
        public ProductClassAttributeValidator? Validator { get; set; }
        public int? SortIndex { get; set; }

        protected override string GetHashString()
        {
            return GetHashString(ProductClassId, Name, Type, Validator, SortIndex);
        }
    }
}
