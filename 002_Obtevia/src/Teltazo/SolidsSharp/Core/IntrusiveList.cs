/*
 * Implements a circular doubly linked list whose links live in the nodes themselves: each node
 * carries NextListNode, PreviousListNode and a back-reference List, and the list keeps only
 * ListHead, Count and Owner. The tail is never stored; it is read as ListHead.PreviousListNode,
 * which is how appending and prepending both reduce to splicing a node in before the head.
 * Enumeration uses a struct enumerator that walks from the head, or from the tail, until it wraps
 * around, and IntrusiveListEnumerable wraps a list so foreach can use that enumerator without
 * boxing. Loops that remove nodes while walking read the next node and the tail first, because
 * Remove clears a node's links. Extension helpers walk a ring from any node, empty a list while
 * disposing its nodes, and detach a single node.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// Enumerator over the nodes of an intrusive list
    /// </summary>
    public struct IntrusiveLinkedListEnumerator<NodeType, OwnerType> : IEnumerator<NodeType>
            where NodeType : class, IIntrusiveListNode<NodeType, OwnerType> where OwnerType : class
    {
        private IntrusiveList<NodeType, OwnerType> _list;
        private bool _isReverse;
        private NodeType _current;
        /// <summary>
        /// Set once there is nothing left to visit: on an empty list, on a null link, or after
        /// wrapping back to the starting node.
        /// </summary>
        private bool _done;

        public IntrusiveLinkedListEnumerator(IntrusiveList<NodeType, OwnerType> list, bool isReverse)
        {
            _done = false;
            _list = list;
            _current = default;
            // Computed up front, so MoveNext on an empty or null list returns false without
            // touching ListHead.
            _done = (_list?.Count ?? 0) == 0;
            _isReverse = isReverse;
        }

        #region IEnumerator<NodeType> Members

        public NodeType Current => _current;

        #endregion IEnumerator<NodeType> Members

        #region IEnumerator Members

        object IEnumerator.Current => _current;

        public bool MoveNext()
        {
            if (_done)
            {
                return false;
            }

            if (_current == null)
            {
                // On the first call the walk starts at the head, or at the tail
                // (head.PreviousListNode) when walking backwards.
                _current = _isReverse ? _list.ListTail : _list.ListHead;
                _done = _current == null;
            }
            else
            {
                _current = _isReverse ? _current.PreviousListNode : _current.NextListNode;
                // The ring is circular, so the walk ends when it comes back to the start node.
                // With nodes A, B, C and head A, a forward walk yields A, B, C and stops when
                // C.NextListNode is A again. A null link also ends it, as happens when Remove has
                // detached the current node mid-walk.
                _done = _current == null || _current == (_isReverse ? _list.ListTail : _list.ListHead);
            }

            return !_done;
        }

        public void Reset()
        {
            // The next MoveNext restarts from the head or tail. The empty check is redone because
            // Count may have changed since construction.
            _current = null;
            _done = (_list?.Count ?? 0) == 0;
        }

        #endregion IEnumerator Members

        #region IDisposable Members

        public void Dispose()
        {
            // _done stays true, so any later MoveNext returns false even though the list reference
            // is gone.
            _list = null;
            _current = null;
            _done = true;
        }

        #endregion IDisposable Members
    }

    /// <summary>
    /// Provides IEnumerable functionality over the given IEnumerator
    /// </summary>
    public struct IntrusiveListEnumerable<NodeType, OwnerType> : IEnumerable<NodeType>
            where NodeType : class, IIntrusiveListNode<NodeType, OwnerType> where OwnerType : class
    {
        private IntrusiveList<NodeType, OwnerType> _list;

        public IntrusiveListEnumerable(IntrusiveList<NodeType, OwnerType> list)
        {
            _list = list;
        }

        public IntrusiveLinkedListEnumerator<NodeType, OwnerType> GetEnumerator()
        {
            // Returns the struct enumerator directly so that foreach over this type does not box
            // it; the two interface implementations below do box it.
            return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator<NodeType> IEnumerable<NodeType>.GetEnumerator()
        {
            return _list.GetEnumerator();
        }
    }

    /// <summary>
    /// Intruisive doubly linked list implementation.
    /// List nodes must implement IIntrusiveListNode
    /// </summary>
    /// <typeparam name="NodeType">The type of the node.</typeparam>
    /// <typeparam name="OwnerType">The type of the owner of the list. It must be parent object of the NodeType type</typeparam>
    /// <seealso cref="System.Collections.Generic.ICollection{NodeType}" />
    public sealed class IntrusiveList<NodeType, OwnerType> : ICollection<NodeType>
            where NodeType : class, IIntrusiveListNode<NodeType, OwnerType> where OwnerType : class
    {
        /// <summary>
        /// Gets the objects in the list.
        /// </summary>
        /// <value>
        /// The list head.
        /// </value>
        public NodeType ListHead { get; private set; }

        /// <summary>
        /// Gets the objects in the list.
        /// </summary>
        /// <value>
        /// The list tail.
        /// </value>
        public NodeType ListTail
        {
            get
            {
                var listHead = (IIntrusiveListNode<NodeType, OwnerType>)ListHead;
                if (listHead == null)
                {
                    return default;
                }

                // In the circular ring the node before the head is always the last node, including
                // a single node that points to itself.
                return listHead.PreviousListNode;
            }
        }

        /// <summary>
        /// Gets the number of objects in the list.
        /// </summary>
        /// <value>
        /// The list count.
        /// </value>
        public int Count { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is empty; otherwise, <c>false</c>.
        /// </value>
        public bool IsEmpty => ListHead == null;

        /// <summary>
        /// Gets list owner.
        /// </summary>
        /// <value>
        /// The owner.
        /// </value>
        public OwnerType Owner { get; private set; }

        public bool IsReadOnly => false;

        /// <summary>
        /// Initializes a new instance of the <see cref="IntrusiveList{NodeType,OwnerType}"/> class.
        /// </summary>
        /// <param name="listOwner">The list owner.</param>
        public IntrusiveList(OwnerType listOwner)
        {
            Owner = listOwner;
        }

        /// <summary>
        /// Places the object last in the list.
        /// </summary>
        /// <param name="objectToInsert">The object to insert.</param>
        public void PostInsert(NodeType objectToInsert)
        {
            // A node holds only one set of links and one List field, so it can belong to only one
            // list at a time.
            if (objectToInsert.List != null)
            {
                throw new InvalidOperationException("Object is on insert into list but it was not removed from different one.");
            }

            if (ListHead == null)
            {
                // A single node forms a ring with itself, so head.PreviousListNode yields the tail
                // even for one element.
                objectToInsert.NextListNode = objectToInsert;
                objectToInsert.PreviousListNode = objectToInsert;
                ListHead = objectToInsert;
            }
            else
            {
                // The new node is spliced between the old tail and the head. Because the tail is
                // read as head.PreviousListNode, the new node becomes the tail.
                var listTail = ListHead.PreviousListNode;
                //set prev and next pointers of the new object
                objectToInsert.NextListNode = ListHead;
                //ListHead is not null so we can assign it's Prev
                ListHead.PreviousListNode = objectToInsert;

                //attach tail to our object
                listTail.NextListNode = objectToInsert;
                //and assign our object prev pointer to the tail
                objectToInsert.PreviousListNode = listTail;
            }

            objectToInsert.List = this;
            Count++;
        }

        /// <summary>
        /// Places the object first in the list.
        /// </summary>
        /// <param name="objectToInsert">The object to insert.</param>
        public void PreInsert(NodeType objectToInsert)
        {
            // Appending places the node just before the head in the ring, and moving the head onto
            // it turns that into a prepend. With A, B, PreInsert(C) first links A, B, C and then
            // makes C the head, giving C, A, B.
            PostInsert(objectToInsert);
            ListHead = objectToInsert;
        }

        /// <summary>
        /// Inserts the object after another one currently on the list
        /// </summary>
        public void InsertAfter(NodeType objectToInsert, NodeType objectCurrentlyOnList)
        {
            // The target must already be linked into this list, and the new node must not be on
            // any list. ListHead is not changed, so inserting after the tail makes the new node
            // the new tail.
            if (objectToInsert == null || objectToInsert.List != null || objectCurrentlyOnList == null || objectCurrentlyOnList.NextListNode == null || objectCurrentlyOnList.List != this)
            {
                throw new InvalidOperationException("Invalid InsertAfter operation on intrusive list.");
            }

            var otherListNext = objectCurrentlyOnList.NextListNode;// so we could place object between
            otherListNext.PreviousListNode = objectToInsert;
            objectToInsert.NextListNode = otherListNext;

            objectToInsert.PreviousListNode = objectCurrentlyOnList;
            objectCurrentlyOnList.NextListNode = objectToInsert;

            objectToInsert.List = this;
            Count++;
        }

        /// <summary>
        /// Inserts the object before another one currently on the list
        /// </summary>
        public void InsertBefore(NodeType objectToInsert, NodeType objectCurrentlyOnList)
        {
            if (objectCurrentlyOnList == null || objectCurrentlyOnList.PreviousListNode == null || objectCurrentlyOnList.List != this)
            {
                throw new InvalidOperationException("Invalid InsertBefore operation on intrusive list.");
            }
            // Inserting after the predecessor puts the node just before the target. If the target
            // was the head, the new node would otherwise land at the end, so the head moves onto
            // it. With only A, InsertBefore(X, A) first gives A, X, and then head X gives X, A.
            InsertAfter(objectToInsert, objectCurrentlyOnList.PreviousListNode);
            if (ListHead == objectCurrentlyOnList)
            {
                ListHead = objectToInsert;
            }
        }

        public bool Remove(NodeType toRemove)
        {
            // A node with a missing link or no owning list is treated as not on any list; it is
            // left unchanged and false is returned.
            if (toRemove.NextListNode == null || toRemove.PreviousListNode == null || toRemove.List == null)
            {
                return false;
            }

            if (toRemove.List != this)
            {
                throw new InvalidOperationException("Element is not on the list from which it is attempted to be removed.");
            }

            //if there is one elements left, then it must be our object
            if (ReferenceEquals(toRemove.NextListNode, toRemove))
            {
                ListHead = null;
            }
            else
            {
                //fix list head
                if (ListHead == toRemove)
                {
                    // The head advances before the node is unlinked, so the list never points at a
                    // detached node.
                    ListHead = toRemove.NextListNode;
                }

                if (toRemove.NextListNode != null && toRemove.PreviousListNode != null)
                {
                    toRemove.NextListNode.PreviousListNode = toRemove.PreviousListNode;
                    toRemove.PreviousListNode.NextListNode = toRemove.NextListNode;
                }
            }

            // Clearing these fields lets the node be inserted into a list again, and makes an
            // enumerator standing on it stop at its next MoveNext.
            toRemove.List = null;
            toRemove.NextListNode = null;
            toRemove.PreviousListNode = null;
            Count--;
            return true;
        }

        public void UpdateList(NodeType listStart)
        {
            // Adopts an already linked ring that starts at listStart: every node reached through
            // NextListNode is claimed for this list and counted.
            ListHead = listStart;
            Count = 0;

            if (ListHead != null)
            {
                var next = ListHead;
                do
                {
                    next.List = this;
                    next = next.NextListNode;
                    Count++;
                    // A chain that never returns to listStart would loop forever; the count cap
                    // turns that case into an exception.
                    if (Count > 99999999)
                    {
                        throw new InvalidOperationException("Linked list is inconsistent");
                    }
                } while (!ReferenceEquals(next, ListHead));
            }
        }

        public void ResetList()
        {
            // Only forgets the nodes. Their List and link fields stay set, so PostInsert rejects
            // them until those fields are cleared.
            ListHead = null;
            Count = 0;
        }

        public void RemoveAll()
        {
            // Removing the head each time clears every node's links and List field, and Count
            // reaches 0 when the ring is empty.
            while (ListHead != null)
            {
                Remove(ListHead);
            }
        }

        #region IEnumerable<NodeType> Members

        public IntrusiveLinkedListEnumerator<NodeType, OwnerType> GetEnumerator()
        {
            return new IntrusiveLinkedListEnumerator<NodeType, OwnerType>(this, false);
        }

        IEnumerator<NodeType> IEnumerable<NodeType>.GetEnumerator()
        {
            return new IntrusiveLinkedListEnumerator<NodeType, OwnerType>(this, false);
        }

        #endregion IEnumerable<NodeType> Members

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new IntrusiveLinkedListEnumerator<NodeType, OwnerType>(this, false);
        }

        #endregion IEnumerable Members

        #region Custom methods

        /// <summary>
        /// Creates struct that implements IEnumerable interface
        /// This way we will keep allocations on stack instead of heap
        /// </summary>
        public IntrusiveListEnumerable<NodeType, OwnerType> CreateEnumerable()
        {
            return new IntrusiveListEnumerable<NodeType, OwnerType>(this);
        }

        public IEnumerable<NodeType> EnumerateReverse()
        {
            // This is an iterator method, so each call allocates, unlike GetEnumerator. It starts
            // at the tail and follows PreviousListNode.
            var enumerator = new IntrusiveLinkedListEnumerator<NodeType, OwnerType>(this, true);
            while (enumerator.MoveNext())
            {
                yield return enumerator.Current;
            }
        }

        public void GetListObjects(List<NodeType> objectArray)
        {
            objectArray.Clear();
            // Fills the list in forward order, starting at the head.
            objectArray.AddRange(this);
        }

        public List<NodeType> GetListObjects()
        {
            List<NodeType> objectArray = new List<NodeType>();
            GetListObjects(objectArray);
            return objectArray;
        }

        public void MoveNodes(IntrusiveList<NodeType, OwnerType> otherList, Predicate<NodeType> predicate = null)
        {
            // Moving nodes into the same list, or moving from an empty list, does nothing.
            if (this == otherList || ListHead == null)
            {
                return;
            }

            // The tail and each next node are read before any Remove, because Remove clears the
            // node's links and can change ListTail. The walk stops after the original tail. Moved
            // nodes keep their order and are appended to otherList, and a null predicate moves
            // every node.
            var listTail = ListTail;
            var listNode = ListHead;
            while (true)
            {
                var next = listNode.NextListNode;

                if (predicate == null || predicate(listNode))
                {
                    Remove(listNode);
                    otherList.PostInsert(listNode);
                }

                if (listNode == listTail)
                {
                    break;
                }
                listNode = next;
            }
        }

        #endregion Custom methods

        #region ICollection<NodeType> Members

        public void Add(NodeType item)
        {
            PostInsert(item);
        }

        public void Clear()
        {
            RemoveAll();
        }

        public bool Contains(NodeType item)
        {
            // Runs in constant time: membership is read from the node's own List field instead of
            // walking the ring.
            return item.List == this;
        }

        public void CopyTo(NodeType[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException("Destination array is null.");
            }

            if (arrayIndex < 0)
            {
                throw new ArgumentOutOfRangeException("Array index out of range.");
            }

            // With Count 3 and arrayIndex 2, the array needs a length of at least 5.
            if (array.Length < arrayIndex + Count)
            {
                throw new ArgumentException("Not enough elements after arrayIndex in the destination array.");
            }

            if (ListHead == null)
            {
                return;
            }

            NodeType node = ListHead;
            var idx = 0;
            do
            {
                // Finding more nodes in the ring than Count means the structure is corrupt; this
                // check stops the copy before it writes past the range checked above.
                if (idx == Count)
                {
                    throw new InvalidOperationException("Corrupted structure of the linked list.");
                }
                array[arrayIndex + idx++] = node;
                node = node.NextListNode;
            } while (!ReferenceEquals(node, ListHead));
        }

        public void ForEach(Action<NodeType> action)
        {
            if (ListHead == null)
            {
                return;
            }

            NodeType node = ListHead;
            var listTail = ListTail;
            var count = Count;
            var idx = 0;
            bool isLast;
            do
            {
                if (idx == count)
                {
                    throw new InvalidOperationException("Corrupted structure of the linked list.");
                }

                // The next node and the tail are captured before the action runs, so the action
                // may remove the current node. The loop ends after the tail captured at entry, so
                // nodes appended by the action are not visited. The Count captured at entry bounds
                // the walk.
                var next = node.NextListNode;
                isLast = ReferenceEquals(node, listTail);
                action(node);
                node = next;
                idx++;
            } while (!isLast);
        }

        public void RemoveIf(Predicate<NodeType> predicate)
        {
            if (ListHead == null)
            {
                return;
            }

            var listTail = ListTail;
            var listNode = ListHead;
            while (true)
            {
                // This is the same walk as MoveNodes: the next node and the tail are read before
                // Remove clears the node's links.
                var next = listNode.NextListNode;

                if (predicate(listNode))
                {
                    Remove(listNode);
                }

                if (listNode == listTail)
                {
                    break;
                }
                listNode = next;
            }
        }
        #endregion ICollection<NodeType> Members
    }

    /// <summary>
    /// Collection of IntrusiveNode related functions
    /// </summary>
    public static class IntrusiveListExtensions
    {
        /// <summary>
        /// Walks NextListNode from any node, with or without an owning list, until it returns to
        /// the start or meets a null link. OwnerType cannot be inferred from the argument, so
        /// callers must supply both type arguments.
        /// </summary>
        public static IEnumerable<NodeType> EnumerateFromNode<NodeType, OwnerType>(this NodeType node) where NodeType : class, IIntrusiveListNode<NodeType, OwnerType>
                where OwnerType : class
        {
            NodeType currentNode = node;
            if (currentNode == null)
            {
                yield break;
            }

            do
            {
                yield return currentNode;
                currentNode = currentNode.NextListNode;
            } while (currentNode != node && currentNode != null);
        }

        public static void DisposeContents<NodeType, OwnerType>(this IntrusiveList<NodeType, OwnerType> list) where NodeType : class, IDisposable, IIntrusiveListNode<NodeType, OwnerType>
                                         where OwnerType : class
        {
            // Each node is detached before Dispose runs, so its Dispose sees it already off the
            // list.
            while (list.ListHead != null)
            {
                var node = list.ListHead;
                list.Remove(node);
                node.Dispose();
            }
        }

        /// <summary>
        /// Removes the specified node from list
        /// </summary>
        public static void Remove<NodeType, OwnerType>(this NodeType node) where NodeType : class, IIntrusiveListNode<NodeType, OwnerType>
                                         where OwnerType : class
        {
            // Precondition: node.List must be set. Calling this on a detached node dereferences a
            // null List.
            node.List.Remove(node);
        }

        /// <summary>
        /// Extension method to IIntrusiveNode Dispose pattern
        /// Removes node from the list it is attached to and resets its pointer to owning list.
        /// </summary>
        public static void Dispose<NodeType, OwnerType>(NodeType node) where NodeType : class, IIntrusiveListNode<NodeType, OwnerType>
                                         where OwnerType : class
        {
            // Remove returns early and leaves a node unchanged when any of its links or its List
            // field is null, so the fields are cleared again here to fully detach partly linked
            // nodes.
            node.List?.Remove(node);
            node.List = null;
            node.NextListNode = null;
            node.PreviousListNode = null;
        }
    }
}
