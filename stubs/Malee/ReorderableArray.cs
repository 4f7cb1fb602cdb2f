// Stand-in for the Malee ReorderableList package's ReorderableArray<T>: a serializable list wrapper the game subclasses per element type.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Malee
{
    [Serializable]
    public abstract class ReorderableArray<T> : IList<T>
    {
        [SerializeField]
        protected List<T> array = new List<T>();

        public ReorderableArray() { }
        public ReorderableArray(int length) { array = new List<T>(new T[length]); }

        public T this[int index] { get { return array[index]; } set { array[index] = value; } }
        public int Count { get { return array.Count; } }
        public int Length { get { return array.Count; } }
        public bool IsReadOnly { get { return false; } }

        public void Add(T item) { array.Add(item); }
        public void AddRange(IEnumerable<T> items) { array.AddRange(items); }
        public void Insert(int index, T item) { array.Insert(index, item); }
        public bool Remove(T item) { return array.Remove(item); }
        public void RemoveAt(int index) { array.RemoveAt(index); }
        public void Clear() { array.Clear(); }
        public bool Contains(T item) { return array.Contains(item); }
        public int IndexOf(T item) { return array.IndexOf(item); }
        public void CopyTo(T[] destination, int arrayIndex) { array.CopyTo(destination, arrayIndex); }
        public T[] ToArray() { return array.ToArray(); }

        public IEnumerator<T> GetEnumerator() { return array.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return array.GetEnumerator(); }
    }

    /// <summary>Marks a ReorderableArray field for the package's inspector list; no runtime effect.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ReorderableAttribute : PropertyAttribute
    {
        public ReorderableAttribute() { }
    }
}
