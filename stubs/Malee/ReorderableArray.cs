// Stand-in for the Malee ReorderableList package's ReorderableArray<T>: a serializable list wrapper the game subclasses per element type.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Malee
{
    [Serializable]
    public abstract class ReorderableArray<T> : IEnumerable
    {
        [SerializeField]
        protected List<T> array = new List<T>();

        public T this[int index] { get { return array[index]; } }
        public int Count { get { return array.Count; } }
        public int Length { get { return array.Count; } }

        public void Add(T item) { array.Add(item); }
        public void AddRange(IEnumerable<T> items) { array.AddRange(items); }

        IEnumerator IEnumerable.GetEnumerator() { return array.GetEnumerator(); }
    }

    /// <summary>Marks a ReorderableArray field for the package's inspector list; no runtime effect.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ReorderableAttribute : PropertyAttribute
    {
    }
}
