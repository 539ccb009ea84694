using System;
using Model.Databases;
using XF.QuickCount.Model.DataModels;

namespace XF.QuickCount.Databases
{
    /// <summary>
    /// The device user's own data: the preferred printer of each printing scenario.
    /// </summary>
    public class EmployeeDb : BaseDB
    {
        public override string DBFileName => "EmployeeDB.db";

        protected override Type[] TableTypes => new[] { typeof(PreferredPrinter) };
    }
}
