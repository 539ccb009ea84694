/*
 * Describes a queued entry by a string id, a date, a queue type and a name.
 */
using System;

namespace SOLRIFEN.Model.Interafces
{
    public interface IDeviceQueueItem
    {
        string Id { get; set; }
        DateTime Date { get; set; }
        string QueueType { get; set; }
        string Name { get; set; }
    }
}
