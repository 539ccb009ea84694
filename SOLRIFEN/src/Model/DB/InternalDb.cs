/*
 * Declares the internal application database: its file name and the record types for device logs,
 * database files, queue items, device users and settings, which BaseDB creates as tables when an
 * instance is constructed.
 */
using SOLRIFEN.Model.DB;
using SOLRIFEN.Model.DeviceManagementService;
using SOLRIFEN.Model.Internal;
using System;

namespace SOLRIFEN.Model.DB
{
    class InternalDb : BaseDB
    {
        public override string DBFileName
        {
            get
            {
                return "_internal_.solrifen.db";
            }
        }

        public override Type[] TableTypes
        {
            get
            {
                return new Type[] {
                    typeof(DeviceLog),
                    typeof(DeviceDbFile),
                    typeof(DeviceQueueItem),
                    typeof(DeviceLog),
                    typeof(DeviceUser),
                    typeof(Setting)
                };
            }
        }
    }
}
