using System;

namespace SOLRIFEN.Model.Interafces
{
    /// <summary>
    /// The signed-in user stored on the device; SOLRIFEN does not keep the password in it.
    /// </summary>
    public interface IDeviceUser
    {
        string EmployeeId { get; set; }
        string EmployeeName { get; set; }
        DateTime? LoginDate { get; set; }
        string Password { get; set; }
        string UserName { get; set; }
    }
}
