/*
 * Extends ObservableCollection<T> with bulk operations. AddRange appends items straight to the
 * inner Items list, then raises a single Reset notification. Reset clears the list and refills it
 * through AddRange.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Model.Tools
{
  public class ObservableCollectionFast<T> : ObservableCollection<T>
  {
    public ObservableCollectionFast()
      : base()
    {
    }

    public ObservableCollectionFast(IEnumerable<T> collection)
      : base(collection)
    {
    }

    public ObservableCollectionFast(List<T> list)
      : base(list)
    {
    }

    public void AddRange(IEnumerable<T> range)
    {
      foreach (var item in range)
      {
        // Adding to Items skips the per-item change events, so listeners see only the one Reset
        // raised below.
        Items.Add(item);
      }
      this.OnPropertyChanged(new PropertyChangedEventArgs("Count"));
      this.OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
      // Raised even when range is empty, so Reset with an empty range still tells listeners that
      // the list was cleared.
      this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    public void Reset(IEnumerable<T> range)
    {
      Items.Clear();
      this.AddRange(range);
    }
  }
}
