/*
 * Maps the current row of a DbDataReader to one catalog entity per method, reading columns by
 * name. Names and display texts are wrapped as LocalizableString under the key "EN", which the
 * adapter's manufacturer sort reads back. GetString turns DBNull into null. The GetValue overloads
 * turn DBNull into a default, unwrap Nullable<T> so conversion targets the underlying type, and
 * build enums with Enum.ToObject from the stored integral value.
 */
using System;
using System.Data.Common;

using ObviZa.SynchronizationService.Data;
using ObviZa.SynchronizationService.Data.Entities;

namespace Warehouse.ObviZaSynchronization.Data.Adapters
{
  /// <summary>
  /// Creates catalog entities from the records of the local database.
  /// </summary>
  public class WarehouseEntityFactory : IEntityFactory
  {
    public Category CreateCategory(DbDataReader reader)
    {
      Category category = new Category();

      category.Id = GetString(reader, "Id");
      // Unlike GetString, a DBNull here becomes an empty string, since DBNull.ToString returns
      // String.Empty.
      category.ParentCategoryId = reader["ParentCategoryId"].ToString();
      category.Name = new LocalizableString("EN", GetString(reader, "Name"));
      category.SortIndex = GetValue<int?>(reader, "SortIndex");

      return category;
    }

    public Manufacturer CreateManufacturer(DbDataReader reader)
    {
      Manufacturer manufacturer = new Manufacturer();

      manufacturer.Id = GetString(reader, "Id");
      manufacturer.Name = new LocalizableString("EN", GetString(reader, "Name"));
      manufacturer.SortIndex = GetValue<int?>(reader, "SortIndex");

      return manufacturer;
    }

    public ProductClass CreateProductClass(DbDataReader reader)
    {
      ProductClass productClass = new ProductClass();

      productClass.Id = GetString(reader, "Id");
      productClass.Name = new LocalizableString("EN", GetString(reader, "Name"));
      productClass.SortIndex = GetValue<int?>(reader, "SortIndex");

      return productClass;
    }

    public ProductClassAttribute CreateProductClassAttribute(DbDataReader reader)
    {
      ProductClassAttribute attribute = new ProductClassAttribute();

      attribute.Id = GetString(reader, "Id");
      attribute.ProductClassId = GetString(reader, "ProductClassId");
      attribute.Name = new LocalizableString("EN", GetString(reader, "Name"));
      // Type and Validator go through the enum branch of GetValue; a NULL column leaves them null.
      attribute.Type = GetValue<ProductClassAttributeType?>(reader, "Type");
      attribute.Validator = GetValue<ProductClassAttributeValidator?>(reader, "Validator");
      attribute.SortIndex = GetValue<int?>(reader, "SortIndex");

      return attribute;
    }

    public ProductClassAttributeValue CreateProductClassAttributeValue(DbDataReader reader)
    {
      ProductClassAttributeValue value = new ProductClassAttributeValue();

      value.Id = GetString(reader, "Id");
      value.ProductClassAttributeId = GetString(reader, "ProductClassAttributeId");
      value.DisplayText = new LocalizableString("EN", GetString(reader, "DisplayText"));
      value.SortIndex = GetValue<int?>(reader, "SortIndex");

      return value;
    }

    public Product CreateProduct(DbDataReader reader)
    {
      Product product = new Product();

      product.Id = GetString(reader, "Id");
      product.ProductClassId = GetString(reader, "ProductClassId");
      product.Code = GetString(reader, "Code");
      product.Name = new LocalizableString("EN", GetString(reader, "Name"));
      product.CategoryId = GetString(reader, "CategoryId");
      product.ManufacturerId = GetString(reader, "ManufacturerId");
      product.IsActive = GetValue<bool?>(reader, "IsActive");
      product.Price = GetValue<decimal?>(reader, "Price");
      product.Weight = GetValue<decimal?>(reader, "Weight");
      product.Quantity = GetValue<int?>(reader, "Quantity");
      product.EntryDate = GetValue<DateTime?>(reader, "EntryDate");

      return product;
    }

    public ProductAttributeValue CreateProductAttributeValue(DbDataReader reader)
    {
      ProductAttributeValue value = new ProductAttributeValue();

      value.Id = GetString(reader, "Id");
      value.ProductId = GetString(reader, "ProductId");
      value.ProductClassAttributeId = GetString(reader, "ProductClassAttributeId");
      value.ValueId = GetString(reader, "ValueId");
      value.Value = GetString(reader, "Value");

      return value;
    }

    /// <summary>
    /// Any non-null column, numeric ones included, is returned as its ToString text.
    /// </summary>
    private string GetString(DbDataReader reader, string field)
    {
      object value = reader[field];

      return value == DBNull.Value ? null : value.ToString();
    }

    /// <summary>
    /// For a nullable T the default is null, so a NULL column reads as null rather than zero or
    /// false.
    /// </summary>
    private T GetValue<T>(DbDataReader reader, string field)
    {
      return GetValue<T>(reader, field, default(T));
    }

    /// <summary>
    /// A missing column throws from reader[field] before the try, so that error is not wrapped. For
    /// int?, a column holding long 5 is converted to int 5 and returned as int?. Any conversion
    /// failure, including a value that does not fit, is rethrown as an ArgumentException naming T,
    /// the field and the value, with the original as inner exception.
    /// </summary>
    private T GetValue<T>(DbDataReader reader, string field, T defaultValue)
    {
      object value = reader[field];
      Type type = GetUnderlyingType<T>();

      try
      {
        if (value == DBNull.Value)
        {
          return defaultValue;
        }

        if (type.IsEnum)
        {
          // Enum.ToObject does not check the number against the named members, so any integral
          // value becomes an enum value.
          return (T) Enum.ToObject(type, value);
        }

        // Convert.ChangeType needs an IConvertible value; otherwise it throws
        // InvalidCastException, which the catch below wraps.
        return (T) Convert.ChangeType(value, type);
      }
      catch (Exception e)
      {
        string message = string.Format("GetValue<{0}> failed for field {1} with value '{2}'.", typeof(T).ToString(), field, value);
        throw new ArgumentException(message, e);
      }
    }

    private Type GetUnderlyingType<T>()
    {
      Type type = typeof(T);

      // int? yields int, while int, string or an enum are returned unchanged.
      return type.IsGenericType && type.GetGenericTypeDefinition().Equals(typeof(Nullable<>))
        ? new System.ComponentModel.NullableConverter(type).UnderlyingType
        : type;
    }
  }
}
