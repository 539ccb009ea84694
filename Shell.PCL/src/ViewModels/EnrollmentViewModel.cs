using Model.ViewModels;

namespace Shell.PCL.ViewModels
{
    /// <summary>
    /// View model of the enrollment screen: the view model manager shows it on EnrollmentPage (there
    /// is no EnrollmentView), whose code-behind runs the enrollment.
    /// </summary>
    public class EnrollmentViewModel : EnrollLoginViewModel
    {
    }
}
