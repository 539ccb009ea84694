/*
 * Holds one static, settable reference to the master-detail page.
 */
using Shell.PCL.Pages;

namespace Shell.PCL.Helpers
{
    public static class FormsConstants
    {
        public static MyMasterDetailPage MyMaster { get; set;}
    }
}
