/*
 * Keeps at most a fixed number of items, dropping the oldest ones first when new items push the
 * count past the limit.
 */
using System.Collections.Concurrent;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.Slider.Model
{
    internal class FixedSizedQueue<T>
    {
        private int Limit;
        private ConcurrentQueue<T> queue = new ConcurrentQueue<T>();

        public FixedSizedQueue(int sizeLimit)
        {
            Limit = sizeLimit;
        }

        public void Enqueue(T obj)
        {
            queue.Enqueue(obj);
            lock (this)
            {
                T overflow;
                // With Limit 10, an eleventh Enqueue removes the first item that was queued.
                while (queue.Count > Limit && queue.TryDequeue(out overflow)) { }
            }
        }

        public bool TryDequeue(out T obj)
        {
            lock (this)
            {
                return queue.TryDequeue(out obj);
            }
        }
    }
}
