using System;
using Model.Tools;
using Model.Types;
using Model.Types.AppConfig;

namespace Model.Databases
{
    /// <summary>
    /// Device-wide database (settings, user preferences, enrollment keys, location cache, print
    /// reports). It sits directly in the platform's documents folder, so it is readable before an
    /// enrollment is known.
    /// </summary>
    public class PrivateDB : BaseDB
    {
        public override string DBFileName => Constants.PrivateDbFileName;

        protected override string DBFilePath => DBFileName;

        protected override Type[] TableTypes => new[]
        {
            typeof(Preference), typeof(EnrollmentKeyInfo), typeof(UserBoolPref), typeof(UserStringPref),
            typeof(UserLongPref), typeof(UserDecimalPref), typeof(LocationHolder), typeof(ReportInfo), typeof(ParmInfo)
        };
    }

    /// <summary>
    /// The logged-in employee's database (menu pins), in the enrollment's documents folder.
    /// </summary>
    public class PersonalDB : BaseDB
    {
        public override string DBFileName => string.Format(Constants.PersonalDbLocalFileName, Util.EmployeeNumber);

        protected override Type[] TableTypes => new[] { typeof(HomeMenuItem) };
    }
}
