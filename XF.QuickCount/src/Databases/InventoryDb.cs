using System;
using Model.Databases;
using XF.QuickCount.Model.DataModels;

namespace XF.QuickCount.Databases
{
    /// <summary>
    /// The WMS locations database; the sync replaces its file with the one kept in cloud storage.
    /// </summary>
    public class InventoryDb : BaseDB
    {
        public override string DBFileName => Model.Constants.Constants.InventoryServerFileName;

        protected override Type[] TableTypes => new[] { typeof(locationdimcontainer) };
    }
}
