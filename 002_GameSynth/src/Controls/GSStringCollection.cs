/*
 * Holds the combo box's item strings in a non-generic list. Typed string members do the work, and
 * the explicit IList, ICollection and IEnumerable members cast to or from object and forward to
 * them. Add, both AddRange overloads, Clear, Remove and RemoveAt raise ItemCountChanged after the
 * list has changed; the combo box uses that event to rebuild its drop-down menu. The typed
 * GetEnumerator wraps the backing list's enumerator, so foreach over this type yields strings.
 */
using System;
using System.Collections;

namespace GameSynth.Controls
{
    /// <summary>
    /// GameSynthComboBox の項目達を保存するクラス
    /// </summary>
    [Serializable]
    public class GSCBStringCollection : IList, ICollection
    {
        /// <summary>
        /// The sender is the collection whose contents just changed.
        /// </summary>
        public delegate void GSCBStringCollectionEventHandler(GSCBStringCollection sender);

        /// <summary>
        /// Raised synchronously after the backing list has changed, so handlers already see the new
        /// Count and items.
        /// </summary>
        public event GSCBStringCollectionEventHandler ItemCountChanged;

        /// <summary>
        /// ArrayList accepts any object, so the string element type is kept only by the typed
        /// members and by the casts in the explicit IList members.
        /// </summary>
        private System.Collections.ArrayList m_data = new System.Collections.ArrayList();

        #region Public Properties
        public string this[int index]
        {
            // An index outside 0..Count-1 throws ArgumentOutOfRangeException from the ArrayList.
            get { return (string)m_data[index]; }
            // Replacing an item keeps Count the same and raises no ItemCountChanged.
            set { m_data[index] = value; }
        }

        public int Count { get { return m_data.Count; } }
        #endregion

        #region ICollection Interface Members
        public bool IsReadOnly { get { return false; } }

        public bool IsSynchronized { get { return false; } }

        /// <summary>
        /// IsSynchronized is false, so callers sharing the collection across threads must lock on
        /// this object themselves.
        /// </summary>
        public object SyncRoot { get { return m_data.SyncRoot; } }
        #endregion

        #region IList Interface Members
        bool IList.IsReadOnly { get { return false; } }

        bool IList.IsFixedSize { get { return false; } }

        object IList.this[int index]
        {
            get { return this[index]; }
            // The cast throws InvalidCastException for a non-string object, while null passes
            // through.
            set { this[index] = (string)value; }
        }
        #endregion

        #region Public Methods
        public int Add(string value)
        {
            // ArrayList.Add returns the new item's position, which is the old Count; adding to 3
            // items returns 3.
            int index = m_data.Add(value);

            if (ItemCountChanged != null)
                ItemCountChanged(this);

            return index;
        }

        public void AddRange(string[] value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            m_data.AddRange(value);

            // Raised once for the whole batch, even when the array is empty, rather than once per
            // string.
            if (ItemCountChanged != null)
                ItemCountChanged(this);
        }

        /// <summary>
        /// The designers' form: each item is added as its string.
        /// </summary>
        public void AddRange(object[] value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            // Convert.ToString turns a null element into an empty string, and the string[]
            // overload then raises ItemCountChanged once.
            AddRange(Array.ConvertAll(value, item => Convert.ToString(item)));
        }

        public void Clear()
        {
            m_data.Clear();

            // Raised even when the list was already empty.
            if (ItemCountChanged != null)
                ItemCountChanged(this);
        }

        public bool Contains(string value)
        {
            // ArrayList compares with Equals, so two strings with the same characters match even
            // when they are different instances.
            return m_data.Contains(value);
        }

        public void CopyTo(string[] array, int index)
        {
            m_data.CopyTo(array, index);
        }

        /// <summary>
        /// A foreach over a variable of this type binds to this method by pattern, because the
        /// returned type has Current and MoveNext, so the loop variable is typed as string.
        /// </summary>
        public GSCBStringEnumerator GetEnumerator()
        {
            return new GSCBStringEnumerator(this);
        }

        public int IndexOf(string value)
        {
            // Returns the first matching position, so a duplicate string maps to its earliest
            // index; returns -1 when the string is absent.
            return m_data.IndexOf(value);
        }

        public void Insert(int index, string value)
        {
            // The index may equal Count, which appends; any larger index throws.
            m_data.Insert(index, value);
        }

        public void Remove(string value)
        {
            // Removes only the first equal item and does nothing if there is none, but the event
            // is raised either way.
            m_data.Remove(value);

            if (ItemCountChanged != null)
                ItemCountChanged(this);
        }

        public void RemoveAt(int index)
        {
            // An out-of-range index throws before the event, so no handler runs then.
            m_data.RemoveAt(index);

            if (ItemCountChanged != null)
                ItemCountChanged(this);
        }
        #endregion

        #region IList Interface Implementation
        int IList.Add(object value)
        {
            // Casts, then uses the typed Add so that the ItemCountChanged notification still
            // happens.
            return Add((string)value);
        }

        bool IList.Contains(object value)
        {
            return Contains((string)value);
        }

        int IList.IndexOf(object value)
        {
            return IndexOf((string)value);
        }

        void IList.Insert(int index, object value)
        {
            Insert(index, (string)value);
        }

        void IList.Remove(object value)
        {
            Remove((string)value);
        }
        #endregion

        #region ICollection Interface Implementation
        void ICollection.CopyTo(Array array, int index)
        {
            m_data.CopyTo(array, index);
        }
        #endregion

        #region IEnumerable Interface Implementation
        IEnumerator IEnumerable.GetEnumerator()
        {
            // Yields items as object; the typed GetEnumerator wraps this same enumerator.
            return m_data.GetEnumerator();
        }
        #endregion
    }

    /// <summary>
    /// GameSynthComboBox の項目達を保存するクラスの列挙子
    /// </summary>
    public class GSCBStringEnumerator
    {
        private IEnumerator m_baseEnumerator;
        private IEnumerable m_temp;
        /// <summary>
        /// Reading this before the first MoveNext, or after MoveNext returns false, throws from the
        /// ArrayList enumerator.
        /// </summary>
        public string Current { get { return (string)(m_baseEnumerator.Current); } }

        internal GSCBStringEnumerator(GSCBStringCollection mappings)
        {
            // Stored as IEnumerable so that the next call resolves to the explicit
            // IEnumerable.GetEnumerator and gets the ArrayList enumerator; calling GetEnumerator
            // on the class type would build another GSCBStringEnumerator and recurse without end.
            m_temp = mappings;
            m_baseEnumerator = m_temp.GetEnumerator();
        }

        /// <summary>
        /// Adding or removing items while enumerating makes the ArrayList enumerator throw
        /// InvalidOperationException here.
        /// </summary>
        public bool MoveNext() { return m_baseEnumerator.MoveNext(); }
        public void Reset() { m_baseEnumerator.Reset(); }
    }
}
