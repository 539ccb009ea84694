/*
 * Collects every IQueue implementation found in the loaded assemblies, loads their items into one
 * list and uploads or deletes them. The constructor discovers the queue types and resolves
 * instances from the Autofac container. GetQueueAsync merges all queues' items by DateAdded, and
 * UploadQueue reloads that list before uploading. An item is routed to the queue whose current
 * items include one with the same QueueItemType and DateAdded. Failures are mostly returned as
 * Exception values, while DeleteQueuedItem throws them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Autofac;
using System.Linq;

using Model.Tools;
using Model.Interfaces;
using Model.Print;
using Shell.PCL.Components;
using PCLStorage;
using System.Reflection;
using Model.Types;
using AppDomain.Abstractions;

namespace Model.Se
{
	public class QueueUploadService : PropertyChangedBase
	{
		private IAssemblyWrapper _appDomainWrapper;

		/// <summary>
		/// Filled once in the constructor; every lookup of an item's owning queue searches this
		/// array.
		/// </summary>
		public IQueue[] Queues { get; }

		/// <summary>
		/// Merged items of all queues, ordered by DateAdded and replaced on each GetQueueAsync
		/// call.
		/// </summary>
		public List<IQueueItem> QueueItems { get; set; }

		public event SyncMessageExt UploadingItem;
		public event SyncMessageExt Finished;
		/// <summary>
		/// Carries the running count of items uploaded so far by UploadQueue.
		/// </summary>
		public event EventHandler<int> ReportProgress;

		private static string[] _excludeAssemblyStrings = { "xamarin", "system" };

		public QueueUploadService()
		{
			_appDomainWrapper = DependencyService.Get<IAssemblyWrapper>();
			
			// Dynamic assemblies are skipped and interfaces are excluded, so only concrete
			// IQueue-assignable exported types remain.
			var queueTypes = _appDomainWrapper.GetCurrentAssemblies()
				.Where(a => !_appDomainWrapper.IsDynamic(a))
				.SelectMany(s => s.ExportedTypes)
				.Where(p => typeof(IQueue).IsAssignableFrom(p) && !_appDomainWrapper.IsInterface(p))
				.ToArray();
			var queueList = new List<IQueue>();
			foreach (var t in queueTypes)
			{
				// Each discovered type must be registered in the Autofac container, otherwise
				// Resolve throws and construction fails.
				var queue = (IQueue)ComponentsContainer.Context.Resolve(t);
				queueList.Add(queue);
			}
			Queues = queueList.ToArray();
		}

		public void AnnounceChanges()
		{
			OnPropertyChanged(nameof(QueueItems));
		}

		public async Task<Exception> GetQueueAsync()
		{
			// Task.WhenAll loads all queues concurrently. An exception from any Load propagates
			// out of this method instead of being returned, so the method returns null whenever it
			// completes.
			QueueItems = 
				(await Task.WhenAll(Queues.Select(i => i.Load()))).SelectMany(i => i)
				.OrderBy(i => i.DateAdded).ToList();
			AnnounceChanges();
			return null;
		}

		public async Task DeleteQueuedItem(IQueueItem item)
		{
			// An item held by no queue is silently ignored.
			var queue = Queues.FirstOrDefault(i => i.QueueItems.Any(j => j.QueueItemType == item.QueueItemType && j.DateAdded == item.DateAdded));
			if (queue != null)
			{
				var error = await queue.DeleteQueueItem(item);
				if (error != null)
				{
					throw error;
				}
			}
		}

		public async Task<Exception> DeleteQueuedItems(string queueType)
		{
			// Queue types are compared case-insensitively; an unknown type or an empty queue
			// returns null.
			var queue = Queues.FirstOrDefault(i => i.QueueType.Equals(queueType, StringComparison.CurrentCultureIgnoreCase));
			if (queue?.QueueItems?.Count() > 0)
			{
				var exceptions = new List<Exception>();

				var items = queue.QueueItems;
				// Walking backwards keeps unvisited indices stable if DeleteQueueItem removes
				// entries from this same list. A failed delete does not stop the remaining ones.
				for (int i = (items.Count - 1); i >= 0; i--)
				{
					var item = items[i];
					Exception exception = await queue.DeleteQueueItem(item);
					if (exception != null)
					{
						exceptions.Add(exception);
					}
				}

				if (exceptions?.Count > 0)
				{
					return new AggregateException(exceptions);
				}
			}
			return null;
		}

		public async Task<Exception> UploadQueue()
        {
			// When offline, Finished reports failure but the method returns null rather than an
			// exception.
			if (!Util.IsOnline(true))
			{
				Finished?.Invoke("Device is offline", false);
				return null;
			}

			try
			{
				await GetQueueAsync();

				var itemsUploadedCounter = 0;
				// ToList takes a snapshot, and items whose Upload flag is false are neither
				// uploaded nor counted; with three flagged items, ReportProgress fires with 1, 2
				// and 3.
				foreach (var q in QueueItems.Where(i => i.Upload).ToList())
				{
					var queue = Queues.FirstOrDefault(i => i.QueueItems.Any(j => j.QueueItemType == q.QueueItemType && j.DateAdded == q.DateAdded));
					if (queue == null)
					{
						throw new Exception("Could not resolve queue " + q.QueueItemType);
					}
					var result = await queue.UploadQueueItem(q);
					if (result != null)
					{
						// The first failure ends the loop, so later items are not attempted; the
						// catch reports it through Finished and returns it.
						throw result;
					}
					itemsUploadedCounter++;
					ReportProgress?.Invoke(this, itemsUploadedCounter);
				}
				Finished?.Invoke("Success", true);
			}
			catch (Exception ex)
			{
				Finished?.Invoke("One or more queued items could not be uploaded. See log for details.", false);
				return ex;
			}
			return null;
		}

		/// <summary>
		/// Reports the start, then either the failure or the completion through UploadingItem, and
		/// returns any error instead of throwing it.
		/// </summary>
		private async Task<Exception> UploadQueueItem(IQueueItem q, string uploadStartedText = "Upload started", string uploadFailedText = "Upload failed", string uploadCompletedText = "Upload completed")
		{
			var queue = Queues.FirstOrDefault(i => i.QueueItems.Any(j => j.QueueItemType == q.QueueItemType && j.DateAdded == q.DateAdded));
			if (queue == null)
			{
				return new Exception("Could not resolve queue " + q.QueueItemType);
			}
			UploadingItem?.Invoke(uploadStartedText, true);
			var result = await queue.UploadQueueItem(q);
			if (result != null)
			{
				UploadingItem?.Invoke(uploadFailedText, false);
				return result;
			}
			UploadingItem?.Invoke(uploadCompletedText, true);
			return null;
		}
	}
}
