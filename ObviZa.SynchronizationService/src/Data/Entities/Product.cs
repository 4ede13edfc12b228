/*
 * Represents a product entity that refers to its class, category and manufacturer by id and
 * carries a code, localized texts, price, weight, stock, activity and entry date. GetHashString
 * passes all fifteen of these properties to the base helper, so a change to any of them changes
 * the helper's input.
 */
using System;

namespace ObviZa.SynchronizationService.Data.Entities
{
    public class Product : EntityBase<Product>
    {
        public Product()
        {
        }
    
        public string ProductClassId { get; set; }
        public string CategoryId { get; set; }
        public string ManufacturerId { get; set; }
        public string Code { get; set; }
        public LocalizableString Name { get; set; }
        public LocalizableString Description { get; set; }
        public LocalizableString DetailedDescription { get; set; }
        /// <summary>
        /// Price, weight, quantity, activity and entry date are nullable, so each can stay unset
        /// instead of holding zero, false or a default date.
        /// </summary>
        public decimal? Price { get; set; }
        public decimal? Weight { get; set; }
        public int? Quantity { get; set; }
        public bool? IsActive { get; set; }
        public LocalizableString PageTitle { get; set; }
        public LocalizableString MetaKeywords { get; set; }
        public LocalizableString MetaDescription { get; set; }
        public DateTime? EntryDate { get; set; }
        
        protected override string GetHashString()
        {
            return GetHashString(ProductClassId, 
                CategoryId,
                ManufacturerId,
                Code,
                Name,
                Description,
                DetailedDescription,
                Price,
                Weight,
                Quantity,
                IsActive,
                PageTitle,
                MetaKeywords,
                MetaDescription,
                EntryDate);
        }
    }
}
