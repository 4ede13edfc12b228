/*
 * Builds an in-memory Catalog from the local database by reading one result set per kind of entity
 * and turning each row into an entity through the entity factory. LoadCatalog fills categories and
 * manufacturers first, then product classes, their attributes and attribute values, then products
 * and product attribute values. The order matters because each product attribute value is matched
 * against the class attributes already in the catalog. Each reader from the data provider is
 * disposed once its rows are read. Manufacturers are renumbered by English name after loading, and
 * product attribute rows are merged or dropped per product and attribute.
 */
using System;
using System.Data.Common;
using System.Linq;
using NLog;
using ObviZa.SynchronizationService.Data;
using ObviZa.SynchronizationService.Data.Entities;

namespace Warehouse.ObviZaSynchronization.Data.Adapters
{
  /// <summary>
  /// The parameterless constructor supplies the warehouse factory and provider. Either can be
  /// replaced through the other constructor or the public properties, which every fill step reads
  /// again when it runs.
  /// </summary>
  public class WarehouseDataAdapter : IDataAdapter
  {
    private static readonly Logger Log = LogManager.GetCurrentClassLogger();

    private IEntityFactory m_entityFactory;
    private IDataProvider m_dataProvider;

    public WarehouseDataAdapter() : this(new WarehouseEntityFactory(), new WarehouseDataProvider())
    {
    }

    /// <summary>
    /// Both values are stored through the properties without checks, so a null only surfaces when
    /// LoadCatalog calls into it.
    /// </summary>
    public WarehouseDataAdapter(IEntityFactory dataFactory, IDataProvider dataProvider)
    {
      EntityFactory = dataFactory;
      DataProvider = dataProvider;
    }

    /// <summary>
    /// Returns a new Catalog on every call; nothing is cached or reused between calls.
    /// </summary>
    public Catalog LoadCatalog()
    {
      Catalog catalog = new Catalog();

      FillCategories(catalog);
      FillManufacturers(catalog);

      FillProductClasses(catalog);
      FillProductClassAttributes(catalog);
      FillProductClassAttributeValues(catalog);

      FillProducts(catalog);
      // Must follow FillProductClassAttributes, because each row's attribute is looked up in
      // catalog.ProductClassAttributes and rows without a match are dropped.
      FillProductAttributeValues(catalog);

      return catalog;
    }

    public IEntityFactory EntityFactory
    {
      get => m_entityFactory;
      set => m_entityFactory = value;
    }

    public IDataProvider DataProvider
    {
      get => m_dataProvider;
      set => m_dataProvider = value;
    }

    private void FillCategories(Catalog catalog)
    {
      using (DbDataReader reader = DataProvider.GetCategories())
      {
        while (reader.Read())
        {
          Category category = EntityFactory.CreateCategory(reader);

          catalog.Categories.Add(category);
        }
      }
    }

    private void FillManufacturers(Catalog catalog)
    {
      using (DbDataReader reader = DataProvider.GetManufacturers())
      {
        while (reader.Read())
        {
          Manufacturer manufacturer = EntityFactory.CreateManufacturer(reader);

          catalog.Manufacturers.Add(manufacturer);
        }
      }

      // Sorts with string.CompareTo, which is culture-sensitive, then overwrites the SortIndex
      // read from the database with a 1-based position: names B, A, C end as A=1, B=2, C=3.
      catalog.Manufacturers.Sort((src, dst) => src.Name["EN"].CompareTo(dst.Name["EN"]));
      for (int i = 0; i < catalog.Manufacturers.Count; i++) catalog.Manufacturers[i].SortIndex = i + 1;
    }

    private void FillProductClasses(Catalog catalog)
    {
      using (DbDataReader reader = DataProvider.GetProductClasses())
      {
        while (reader.Read())
        {
          ProductClass productClass = EntityFactory.CreateProductClass(reader);

          catalog.ProductClasses.Add(productClass);
        }
      }
    }

    private void FillProductClassAttributes(Catalog catalog)
    {
      using (DbDataReader reader = DataProvider.GetProductClassesAttributes())
      {
        while (reader.Read())
        {
          ProductClassAttribute attribute = EntityFactory.CreateProductClassAttribute(reader);

          catalog.ProductClassAttributes.Add(attribute);
        }
      }
    }

    private void FillProductClassAttributeValues(Catalog catalog)
    {
      using (DbDataReader reader = DataProvider.GetProductClassesAttributesValues())
      {
        while (reader.Read())
        {
          ProductClassAttributeValue value = EntityFactory.CreateProductClassAttributeValue(reader);

          catalog.ProductClassAttributeValues.Add(value);
        }
      }
    }

    private void FillProducts(Catalog catalog)
    {
      using (DbDataReader reader = DataProvider.GetProducts())
      {
        while (reader.Read())
        {
          Product product = EntityFactory.CreateProduct(reader);

          catalog.Products.Add(product);
        }
      }
    }

    private void FillProductAttributeValues(Catalog catalog)
    {
      using (DbDataReader reader = DataProvider.GetProductsAttributesValues())
      {
        while (reader.Read())
        {
          ProductAttributeValue productAttributeValue = EntityFactory.CreateProductAttributeValue(reader);
          // Every row adds its own ValueId first, so a kept entry already holds one value and
          // merged rows append to it. For example, rows with ValueId 7 and 9 for the same product
          // and attribute end as one entry whose MultiValues are 7 and 9.
          productAttributeValue.MultiValues.Add(productAttributeValue.ValueId);

          // A row whose attribute is not in the catalog is logged and skipped, and nothing is
          // added for it.
          ProductClassAttribute productClassAttribute = catalog.ProductClassAttributes.FirstOrDefault(p => p.Id == productAttributeValue.ProductClassAttributeId);
          if (productClassAttribute == null)
          {
            Log.Error("ProductClassAttribute with Id='{0}' not found for ProductAttributeValue with Id='{1}'", productAttributeValue.ProductClassAttributeId, productAttributeValue.Id);
            continue;
          }

          // Only one entry is kept per product and attribute pair. For a MultipleSelect attribute,
          // later rows add their ValueId to that entry; for any other type the later rows are
          // logged and dropped. The linear searches make this quadratic in the number of rows.
          ProductAttributeValue existingAttribute = catalog.ProductsAttributesValues.FirstOrDefault(e => e.ProductId == productAttributeValue.ProductId && e.ProductClassAttributeId == productAttributeValue.ProductClassAttributeId);
          if (existingAttribute == null)
          {
            catalog.ProductsAttributesValues.Add(productAttributeValue);
            continue;
          }
          else if (productClassAttribute.Type.Value != ProductClassAttributeType.MultipleSelect)
          {
            // The row read first wins, so the provider's row order decides which value survives.
            Log.Error("Attribute with Id='{0}' is of type {1}, but two different values for the attribute are set for product with Id='{2}': one ProductAttributeValue with Id='{3}' and another ProductAttributeValue with Id='{4}'.", productClassAttribute.Id, productClassAttribute.Type, productAttributeValue.ProductId, existingAttribute.Id, productAttributeValue.Id);
            continue;
          }
          else
          {
            existingAttribute.MultiValues.Add(productAttributeValue.ValueId);
            continue;
          }
        }
      }
    }
  }
}
