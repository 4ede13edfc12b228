/*
 * Flags naming which catalog sections to synchronize; values combine with bitwise OR, and All
 * covers every section.
 */
using System;

namespace ObviZa.SynchronizationService.Data
{
    [Flags ]
    public enum CatalogContents
    {
        Categories = 2,
        Manufacturers = 4,
        ProductClasses = 8,
        ProductClassAttributes = 16,
        ProductClassAttributeValues = 32,
        Products = 64,
        ProductsAttributesValues = 128,
        All = 255
    }
}
