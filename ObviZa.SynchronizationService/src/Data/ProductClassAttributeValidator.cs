/*
 * Validation rule for attribute values: none, or numeric.
 */
namespace ObviZa.SynchronizationService.Data
{
    public enum ProductClassAttributeValidator
    {
        None = 0,
        Number = 1
    }
}
