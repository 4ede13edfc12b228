/*
 * Local attribute input kinds: free text, single select, or multiple select.
 */
namespace ObviZa.SynchronizationService.Data
{
    public enum ProductClassAttributeType
    {
        Text = 0,
        Select = 1,
        MultipleSelect = 2
    }
}
