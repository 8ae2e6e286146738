/*
 * Pairs an integer sub-type reference with a ulong sub-category id.
 */
namespace TELRATEC.Application.Models
{
    public class SubType_SubCategory
    {
        public int subTypeRef { get; set; }
        public ulong SubCategoryId { get; set; }
    }
}
