/*
 * Stores root drawing elements in a list and exposes IList access plus lookups by id, by exact
 * type and by highlight state. Lookups by id and type scan only the root list. GetAllElement walks
 * each root's NestedElements recursively to reach the whole tree. Ids are compared as strings, and
 * GetRootElement treats an underscore-separated id as rooted at its first part.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Telrenex.Api.Service
{
    /// <summary>
    /// Container object for all drawing elements - root elements are stored in the element collection
    /// Nested objects use object containment to attach to their parents
    /// </summary>
    public class ElementCollection : IList<DrawingElement>
    {
        /// <summary>
        /// This character separates the root id from the rest of a composite id in GetRootElement.
        /// </summary>
        private const char IdSeperator = '_';
        readonly List<DrawingElement> _elements;

        #region [ctor]
        
        public ElementCollection() { _elements = new List<DrawingElement>(); }
        /// <summary>
        /// The given list is copied, so later changes to the caller's list do not affect this
        /// collection.
        /// </summary>
        public ElementCollection(IList<DrawingElement> elements)
        { _elements = new List<DrawingElement>(elements); }
        #endregion

        #region Element Id-Access

        #region Single
        /// <summary>
        /// Finds the root element with the specified ID.
        /// </summary>
        /// <param name="id">The ID.</param>
        public DrawingElement GetElement(string id)
        {
            // Only root elements are checked, and if ids repeat the first match wins; nested
            // elements are not found here.
            return _elements.FirstOrDefault((e) => e.Id.ToString() == id);
        }
        #endregion
        #region Multi
        /// <summary>
        /// Like GetElement(id), but for each of the given IDs; IDs that are not found are skipped.
        /// </summary>
        public IList<DrawingElement> GetElements(string[] ids)
        {
            // Ids are looked up in the order given, and an id listed twice adds the same element
            // twice.
            IList<DrawingElement> found = new List<DrawingElement>();
            foreach (var id in ids)
            {
                var element = GetElement(id);
                if (element != null)
                    found.Add(element);
            }
            return found;
        }

        public IList<TElement> GetElements<TElement>(string[] ids) where TElement : DrawingElement
        {
            IList<TElement> found = new List<TElement>();
            foreach (var id in ids)
            {
                var element = GetElement(id);
                // The type test is exact, so an element of a subclass of TElement is skipped.
                if (element != null && element.GetType() == typeof(TElement))
                    found.Add((TElement)element);
            }
            return found;
        }

        public IList<DrawingElement> GetAllElement()
        {
            // The walk is depth-first with each parent before its children. For example, roots A
            // and D, where A holds B and B holds C, give A, B, C, D.
            var list = new List<DrawingElement>();
            foreach (var element in _elements)
            {
                list.Add(element);
                GetNestedElements(list, element);
            }

            return list;
        }

        private void GetNestedElements(List<DrawingElement> list, DrawingElement element)
        {
            foreach (var nested in element.NestedElements)
            {
                list.Add(nested);
                GetNestedElements(list, nested);
            }
        }

        public IList<DrawingElement> GetSelected()
        {
            // Selection here means the Highlighted flag. The Selected property is not read, and
            // only roots are checked.
            return _elements.Where(e => e.Highlighted).ToList();
        }

        public IList<TElement> GetSelected<TElement>() where TElement : DrawingElement
        {
            IList<TElement> selectedElements = new List<TElement>();
            // The exact-type root elements from GetElements<TElement>() are filtered by
            // Highlighted.
            foreach (var element in GetElements<TElement>())
            {
                if (element.Highlighted)
                    selectedElements.Add(element);
            }
            return selectedElements;
        }

        public void ClearSelection()
        {
            // Highlighted is reset on root elements only; nested elements and the Selected flag
            // keep their values.
            foreach (var element in _elements)
            {
                element.Highlighted = false;
            }
        }

        /// <summary>
        /// Return a list of all elements of a certain type.
        /// </summary>
        public IList<TElement> GetElements<TElement>() where TElement : DrawingElement
        {
            IList<TElement> found = new List<TElement>();
            foreach (var element in _elements)
            {
                if (element.GetType() == typeof(TElement))
                    found.Add((TElement)element);
            }
            return found;
        }
        #endregion
        #endregion

        #region Interface IList
        public IEnumerator<DrawingElement> GetEnumerator() { return _elements.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _elements.GetEnumerator(); }
        public void Add(DrawingElement item) { _elements.Add(item); }

        /// <summary>
        /// IndexOf returns the first occurrence, so if the item was already in the list, the
        /// earlier index is returned rather than the new last position.
        /// </summary>
        public int AddGetIndex(DrawingElement item)
        {
            _elements.Add(item);
            return _elements.IndexOf(item);
        }
        public void Add(IList<DrawingElement> items)
        {
            foreach (var item in items)
            {
                _elements.Add(item);
            }
        }

        public void Clear() { _elements.Clear(); }
        public bool Contains(DrawingElement item) { return _elements.Contains(item); }
        public void CopyTo(DrawingElement[] array, int arrayIndex) { _elements.CopyTo(array, arrayIndex); }
        public bool Remove(DrawingElement item) { return _elements.Remove(item); }
        public int Count { get { return _elements.Count; } }
        public bool IsReadOnly { get { return false; } }
        public int IndexOf(DrawingElement item) { return _elements.IndexOf(item); }
        public void Insert(int index, DrawingElement item) { _elements.Insert(index, item); }
        public void RemoveAt(int index) { _elements.RemoveAt(index); }

        public DrawingElement this[int index]
        {
            get { return _elements[index]; }
            set { _elements[index] = value; }
        }
        #endregion

        #region Interface IList Alternatives
        public DrawingElement GetRootElement(string id)
        {
            // Only the part before the first underscore is matched, so "12_3_1" looks up root
            // "12". An id with no underscore is matched whole.
            var idParts = id.Split(IdSeperator);
            return _elements.FirstOrDefault((p) => p.Id == idParts[0]);
        }

        public bool TryGetElement<TElement>(string id, out TElement element) where TElement : DrawingElement
        {
            // Only roots of exactly type TElement are searched. When none has the id, the method
            // returns false with element set to null.
            element = GetElements<TElement>().FirstOrDefault((p) => p.Id == id);

            if (element != null)
            {
                return true;
            }

            return false;
        }

        public void AddRange(IList<DrawingElement> elements)
        {
            _elements.AddRange(elements);
        }

        #endregion
    }
}
