/*
 * Keeps the most recent entries in memory, up to Capacity, and exposes them as a read-only
 * collection that raises change notifications. It implements ILoggerEngine directly rather than
 * deriving from LoggerBase, so it has no Dispose and is not removed from LoggerFactory
 * automatically. One lock guards the queue, and notifications are raised while that lock is held.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Threading;

namespace Oblafen.Log
{
    public class QueueLogger : IReadOnlyCollection<LogEntry>, INotifyCollectionChanged, ILoggerEngine
    {
        private readonly Lock lockObject = new();
        private readonly Queue<LogEntry> queue = new();

        public QueueLogger(int capacity)
        {
            // A capacity below 1 throws, since every Log call enqueues before trimming.
            ArgumentOutOfRangeException.ThrowIfLessThan(capacity, 1);
            this.Capacity = capacity;
        }

        public event NotifyCollectionChangedEventHandler? CollectionChanged;

        public int Count
        {
            get
            {
                using (lockObject.EnterScope())
                {
                    return this.queue.Count;
                }
            }
        }

        public int Capacity { get; }

        public virtual IEnumerator<LogEntry> GetEnumerator()
        {
            using (lockObject.EnterScope())
            {
                // Enumeration walks a copy taken under the lock, so later Log or Clear calls do
                // not disturb an enumeration in progress.
                return new List<LogEntry>(this.queue).GetEnumerator();
            }
        }

        public void Clear()
        {
            using (lockObject.EnterScope())
            {
                queue.Clear();
                // Handlers run while the lock is held, so Log and Count calls on other threads
                // wait until the handlers return.
                this.CollectionChanged?.Invoke(this, new(NotifyCollectionChangedAction.Reset));
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public virtual void Log(Level level, string module, string message, object[] args)
        {
            using (lockObject.EnterScope())
            {
                // add a new log item.
                LogEntry logEntry = new() { TimeStamp = DateTime.Now, Level = level, Module = module, Message = message, Args = args };
                this.queue.Enqueue(logEntry);

                // dequeue as much items as needed
                while (this.queue.Count > this.Capacity)
                {
                    this.queue.Dequeue();
                }
                // Only an Add for the new entry is reported.
                this.CollectionChanged?.Invoke(this, new(NotifyCollectionChangedAction.Add, logEntry));
            }
        }
    }
}
