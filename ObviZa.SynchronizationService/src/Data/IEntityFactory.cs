/*
 * Contract that turns the current row of a DbDataReader into one catalog entity. There is one
 * Create method per section, and each pairs with the IDataProvider reader for the same section.
 */
using System.Data.Common;
using ObviZa.SynchronizationService.Data.Entities;

namespace ObviZa.SynchronizationService.Data
{
    public interface IEntityFactory
    {
        Category            CreateCategory(DbDataReader reader);
        Manufacturer        CreateManufacturer(DbDataReader reader);  
        Product             CreateProduct(DbDataReader reader);
        ProductAttributeValue CreateProductAttributeValue(DbDataReader reader);        
        ProductClass        CreateProductClass(DbDataReader reader);
        ProductClassAttribute CreateProductClassAttribute(DbDataReader reader);
        ProductClassAttributeValue CreateProductClassAttributeValue(DbDataReader reader);

    }
}
