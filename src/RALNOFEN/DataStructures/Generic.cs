using System;
using System.Collections;
using System.Collections.Generic;

namespace RALNOFEN.DataStructures.Generic
{
    /// <summary>
    /// A bag drawn from at random without replacement. Reset puts every added item back; with
    /// AutoRefill an empty bag refills itself on the next draw.
    /// </summary>
    public class DepletableBag<T> : IEnumerable<T>
    {
        private static readonly System.Random sharedRandom = new System.Random();

        private readonly List<T> items = new List<T>();
        private readonly List<T> remaining = new List<T>();
        private readonly System.Random random;

        public bool AutoRefill { get; set; }

        /// <summary>The number of items left to draw.</summary>
        public int Count => remaining.Count;

        public DepletableBag(System.Random random = null)
        {
            this.random = random ?? sharedRandom;
        }

        public DepletableBag(IEnumerable<T> values, bool autoRefill = false, System.Random random = null)
            : this(random)
        {
            AutoRefill = autoRefill;
            foreach (T value in values)
            {
                Add(value);
            }
        }

        /// <summary>Adds an item to the bag's contents and to what is left to draw.</summary>
        public void Add(T value)
        {
            items.Add(value);
            remaining.Add(value);
        }

        /// <summary>Puts a drawn item back among those left to draw.</summary>
        public void ReplenishValue(T value)
        {
            remaining.Add(value);
        }

        public void Reset()
        {
            remaining.Clear();
            remaining.AddRange(items);
        }

        public T PopNext()
        {
            if (remaining.Count == 0)
            {
                if (!AutoRefill || items.Count == 0)
                {
                    throw new InvalidOperationException("DepletableBag is empty.");
                }

                Reset();
            }

            int index = random.Next(remaining.Count);
            T value = remaining[index];
            remaining[index] = remaining[remaining.Count - 1];
            remaining.RemoveAt(remaining.Count - 1);
            return value;
        }

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The last Capacity items added; index 0 (Head) is the newest.</summary>
    public class RingBuffer<T> : IEnumerable<T>
    {
        private readonly T[] values;
        private int head = -1;

        public int Capacity => values.Length;
        public int Count { get; private set; }

        public RingBuffer(int capacity)
        {
            values = new T[Math.Max(1, capacity)];
        }

        public void Add(T value)
        {
            head = (head + 1) % values.Length;
            values[head] = value;
            Count = Math.Min(Count + 1, values.Length);
        }

        public T Head => this[0];

        public T this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(index));
                }

                return values[(head - index + values.Length) % values.Length];
            }
        }

        public void Clear()
        {
            Count = 0;
            head = -1;
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
