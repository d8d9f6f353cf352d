/*
 * Observable collection that can add many items while raising one change notification instead of
 * one per item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CYVIVEX.Library;

namespace CYVIVEX.Library
{
    public class RangeObservableCollection<T> : ObservableCollection<T>, INotifyCollectionChangedExt
    {
        public RangeObservableCollection()
        {
            Deinitialized = false;
        }

        public void AddRange(IEnumerable<T> items)
        {
            this.CheckReentrancy();
            foreach (var item in items)
            {
                this.Items.Add(item);
            }
            // Adding through Items skips per-item events, so one Reset tells listeners to reread
            // the list; it fires even for empty input.
            this.OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        }

        public bool Deinitialized { get; set; }
    }
}
