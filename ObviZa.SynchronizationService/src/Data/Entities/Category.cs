/*
 * Represents a category entity whose change hash covers its parent id, name and sort index.
 */
namespace ObviZa.SynchronizationService.Data.Entities
{
    public class Category : EntityBase<Category>
    {
        public Category()
        {
        }

        public string ParentCategoryId { get; set; }
        public LocalizableString Name { get; set; }
        public LocalizableString Description { get; set; }
        public int? SortIndex { get; set; }
    
        protected override string GetHashString()
        {
            // Description is not passed in, so a change to the description alone leaves this
            // string unchanged.
            return GetHashString(ParentCategoryId, Name, SortIndex);
        }
    }
}
