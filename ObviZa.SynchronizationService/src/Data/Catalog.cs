/*
 * Groups the seven entity lists that make up a product catalog and reports whether any selected
 * list holds entities not yet synchronized. The constructor gives every list an empty instance, so
 * readers need not test for null unless a setter replaces one. HasUpdates takes a CatalogContents
 * flag set and consults only the lists whose flag is present.
 */
namespace ObviZa.SynchronizationService.Data
{
    public class Catalog
    {
        public Catalog()
        {
            Categories = new EntityList<Entities.Category>();
            Manufacturers = new EntityList<Entities.Manufacturer>();
            ProductClasses = new EntityList<Entities.ProductClass>();
            ProductClassAttributes = new EntityList<Entities.ProductClassAttribute>();
            ProductClassAttributeValues = new EntityList<Entities.ProductClassAttributeValue>();
            Products = new EntityList<Entities.Product>();
            ProductsAttributesValues = new EntityList<Entities.ProductAttributeValue>();
        }

        public EntityList<Entities.Category> Categories { get; set; }
        public EntityList<Entities.Manufacturer> Manufacturers { get; set; }
        public EntityList<Entities.ProductClass> ProductClasses { get; set; }
        public EntityList<Entities.ProductClassAttribute> ProductClassAttributes { get; set; }
        public EntityList<Entities.ProductClassAttributeValue> ProductClassAttributeValues { get; set; }
        public EntityList<Entities.Product> Products { get; set; }
        public EntityList<Entities.ProductAttributeValue> ProductsAttributesValues { get; set; }

        /// <summary>
        /// Checks run in declaration order and stop at the first match. For example, with contents
        /// = Categories | Products, only Categories.HasUpdates and Products.HasUpdates are read. A
        /// pending change in Manufacturers is then ignored, and the result is false unless one of
        /// those two lists reports an update.
        /// </summary>
        public bool HasUpdates(CatalogContents contents)
        {
            if ((contents & CatalogContents.Categories) > 0 && Categories.HasUpdates) 
                return true;
            if ((contents & CatalogContents.Manufacturers) > 0 && Manufacturers.HasUpdates) 
                return true;
            if ((contents & CatalogContents.ProductClasses) > 0 && ProductClasses.HasUpdates) 
                return true;
            if ((contents & CatalogContents.ProductClassAttributes) > 0 && ProductClassAttributes.HasUpdates) 
                return true;
            if ((contents & CatalogContents.ProductClassAttributeValues) > 0 && ProductClassAttributeValues.HasUpdates) 
                return true;
            if ((contents & CatalogContents.Products) > 0 && Products.HasUpdates) 
                return true;
            if ((contents & CatalogContents.ProductsAttributesValues) > 0 && ProductsAttributesValues.HasUpdates) 
                return true;
        
            // An empty flag set, value zero, selects no list and always ends here.
            return false;
        }
    }
}
