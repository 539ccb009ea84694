using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using SOLRIFEN;
using SOLRIFEN.Model.Enums;
using Model.Interfaces;
using Model.Tools;
using Shell.PCL.Components;

namespace Model.Se
{
    /// <summary>
    /// Runs the registered sync units one after another. A unit that fails (returns or throws an
    /// exception) is logged and the next one still runs; Finished tells whether all succeeded.
    /// </summary>
    public class SynchronizeService
    {
        public delegate void FinishedDelegate(bool success);
        public delegate void SyncProgressChangedDelegate(double progress, string status);

        public List<SyncUnit> SyncUnits { get; } = new List<SyncUnit>();

        public bool IsSyncing { get; private set; }

        /// <summary>
        /// True when a registered queue holds an item waiting for upload.
        /// </summary>
        public bool IsAnyItemPendingUpload =>
            ComponentsContainer.Context.Resolve<IEnumerable<IQueue>>().Any(q => q.Load().Result.Any(i => i.Upload));

        public event EventHandler Started;
        public event SyncProgressChangedDelegate OnSyncProgressChanged;
        public event FinishedDelegate Finished;

        /// <summary>
        /// Blocks until every unit has run; callers start it on a worker thread.
        /// </summary>
        public void StartPartialSync()
        {
            lock (SyncUnits)
            {
                if (IsSyncing) return;
                IsSyncing = true;
            }
            var success = true;
            try
            {
                Started?.Invoke(this, EventArgs.Empty);
                var units = SyncUnits.ToList();
                for (var i = 0; i < units.Count; i++)
                {
                    var unit = units[i];
                    OnSyncProgressChanged?.Invoke((double)i / units.Count, unit.Name);
                    Exception error;
                    try
                    {
                        error = unit.ActionToExecute?.Invoke(unit.IgnoreDate).GetAwaiter().GetResult();
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    if (error != null)
                    {
                        success = false;
                        Solrifen.Log($"Sync unit failed: {unit.Name}", error, type: DeviceLogLevel.Error);
                    }
                }
                OnSyncProgressChanged?.Invoke(1, "Sync finished");
            }
            finally
            {
                IsSyncing = false;
            }
            Finished?.Invoke(success);
        }
    }
}
