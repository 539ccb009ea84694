using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Model.Interfaces
{
    /// <summary>
    /// Work kept on the device until it can be uploaded.
    /// </summary>
    public interface IQueue
    {
        string QueueType { get; }
        IList<IQueueItem> QueueItems { get; }
        Task<IEnumerable<IQueueItem>> Load();
        /// <summary>
        /// Returns the failure, or null.
        /// </summary>
        Task<Exception> DeleteQueueItem(IQueueItem item);
        Task<Exception> UploadQueueItem(IQueueItem item);
    }

    public interface IQueueItem
    {
        string QueueItemType { get; }
        DateTime DateAdded { get; }
        /// <summary>
        /// Only items with this flag are uploaded.
        /// </summary>
        bool Upload { get; }
    }
}
