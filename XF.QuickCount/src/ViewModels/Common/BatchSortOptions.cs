/*
 * Four sort orders, date or alphabetical, each ascending or descending, numbered from one.
 */
namespace XF.QuickCount.ViewModels.Common
{
    public enum BatchSortOptions
    {
        By_DATE_ASC = 1,
        By_DATE_DSC,
        By_ALPH_ASC,
        By_ALPH_DSC
    }
}
