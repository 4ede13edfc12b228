/*
 * Contract for a source that returns one DbDataReader per catalog section, one for each section
 * named in CatalogContents; the connection string is settable.
 */
using System.Data.Common;

namespace ObviZa.SynchronizationService.Data
{
    public interface IDataProvider
    {
        DbDataReader GetCategories();
        DbDataReader GetManufacturers();
        DbDataReader GetProductClasses();
        DbDataReader GetProductClassesAttributes();
        DbDataReader GetProductClassesAttributesValues();
        DbDataReader GetProducts();
        DbDataReader GetProductsAttributesValues();

        string ConnectionString { get; set; }
    }
}
