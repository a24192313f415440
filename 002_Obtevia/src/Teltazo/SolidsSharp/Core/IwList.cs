using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// Internal structure used to keep a linked list
    /// </summary>
    public class IwTListNode
    {
        /// <summary>
        /// In a list the links form a circular ring; both links are null when the node is not in a
        /// list.
        /// </summary>
        public IwTListNode? m_pNext;
        public IwTListNode? m_pPrev;

        //---------------------------------
        // Method: IwTListNode
        /// <summary>
        /// Basic Constructor.
        /// </summary>
        //---------------------------------
        public IwTListNode()
        {
            m_pNext = null;
            m_pPrev = null;
        }
    }

    /// <summary>
    ///    Derive your class from this class so that you can use your class
    ///    in a linked list.
    ///
    ///    Example:
    ///
    ///    class MyStorageClass : public IwTListNode
    ///    {
    ///    public:
    ///        // keep storing stuff...
    ///
    ///    };
    ///
    ///    Be sure that the class you are going to store in the list is a subclass of IwTListNode.
    ///    This is how we will get around to supporting the possibility of any class
    ///    you want.  This way you should have to write less complex code to
    ///    create and use a linked list.
    /// </summary>
    public class IwTList<TYPE>
        where TYPE : IwTListNode

    {

        //---------------------------------
        //--  Construction
        //---------------------------------

        public IwTList()
        {
            // A null head means the list is empty.
            m_pListHead = default(TYPE);
        }
        
        /// <summary>
        /// Sets the list so that it is not NULL.
        /// </summary>
        //---------------------------------
        // Method: Init
        /// <summary>
        /// Sets the list so that it is not NULL.
        /// </summary>
        //---------------------------------
        public void Init()
        {
            m_pListHead = default(TYPE);
        }

        //---------------------------------
        //--  Public Methods
        //---------------------------------

        /// <summary>
        /// Returns NULL if list is empty, else returns the very first object that was inserted.
        /// </summary>
        //---------------------------------
        // Method:: FirstNodeInList
        /// <summary>
        /// Returns Nullptr if list is empty, else returns the very first object that was
        /// inserted.
        /// </summary>
        //---------------------------------
        public TYPE FirstNodeInList
        {
            get { return this.m_pListHead; }
        }

        /// <summary>
        /// Returns NULL if list is empty, else returns the very last object that was inserted.
        /// </summary>
        //---------------------------------
        // Method:: LastNodeInList
        /// <summary>
        /// Returns Nullptr if list is empty, else returns the very last object that was
        /// inserted.
        /// </summary>
        //---------------------------------
        public TYPE? LastNodeInList
        {
            get
            {
                if (m_pListHead == null)
                {
                    return default;
                }
                // The head's prev is the tail. A single node is its own prev.
                return (TYPE)m_pListHead.m_pPrev;
            }
        }
        /// <summary>
        ///   Returns the node past the given node. The list is circular, so the node
        ///   past the last node is the first node.
        /// </summary>
        //---------------------------------
        // Method: GetNextNode
        /// <summary>
        /// Returns the node past the given node, or Nullptr if the given node is NULL.
        /// </summary>
        //---------------------------------
        public TYPE? GetNextNode(TYPE pCurrentNode)
        {
            if (pCurrentNode == null)
            {
                // A null argument is reported and yields default rather than throwing.
                IwAssert.Message("Possible Problem");
                return default;
            }
            else
            {
                return (TYPE?)pCurrentNode.m_pNext;
            }
        }

        //---------------------------------
        // Method: GetPrevNode
        /// <summary>
        /// Like GetNextNode, but returns a previous node instead of the next one. This is
        /// useful for circular lists!! Using GetNextNode is the preferred way of doing things.
        /// </summary>
        //---------------------------------
        public TYPE? GetPrevNode(TYPE pCurrentNode)
        {
            if (pCurrentNode == null)
            {
                IwAssert.Message("Possible Problem");
                return default;
            }
            else
            {
                // Because the list is circular, the prev of the head is the tail.
                return (TYPE)pCurrentNode.m_pPrev;
            }
        }

        //---------------------------------
        // Method: GetAllNodes
        /// <summary>
        /// Gets all nodes currently stored in the list.  Useful for quick
        /// checks without having to deal with explicit pointers. Returns them in the order
        /// they were inserted (i.e. first node inserted is rAllNodesInList[ 0 ].
        /// </summary>
        //---------------------------------
        public void GetAllNodes(List<TYPE> rAllNodesInList)
        {
            rAllNodesInList.Clear();
            // The walk stops on wrapping back to the head, which relies on the ring being intact.
            TYPE currentNode = m_pListHead;
            while (currentNode != null)
            {
                rAllNodesInList.Add(currentNode);
                currentNode = (TYPE)currentNode.m_pNext;
                if (currentNode == m_pListHead)
                {
                    currentNode = default;
                }
            }
        }

        //---------------------------------
        // Method: Append
        /// <summary>
        /// The new node is added at the end of the list.
        /// </summary>
        //---------------------------------
        public void Append(TYPE pNewElement)
        {
            IwAssert.IsTrue(pNewElement != null);

            if (m_pListHead == null)
            { // the list is empty
                // A lone node links to itself in both directions, which keeps the ring invariant.
                m_pListHead = pNewElement;
                pNewElement.m_pNext = pNewElement;
                pNewElement.m_pPrev = pNewElement;
            }
            else
            {
                // The old tail must be read before head.m_pPrev is overwritten two lines below.
                pNewElement.m_pPrev = m_pListHead.m_pPrev;
                m_pListHead.m_pPrev.m_pNext = pNewElement;
                m_pListHead.m_pPrev = pNewElement;
                pNewElement.m_pNext = m_pListHead;
            }
        }

        /// <summary>
        /// The new node is added at the beginning of the list.
        /// </summary>
        /// <param name="pNewElement"></param>
        //---------------------------------
        // Method: Prepend
        /// <summary>
        /// The new node is added at the beginning of the list.
        /// </summary>
        //---------------------------------
        public void Prepend(TYPE pNewElement)
        {
            IwAssert.IsTrue(pNewElement is not null);

            if (m_pListHead == null)
            { // the list is empty
                m_pListHead = pNewElement;
                pNewElement.m_pNext = pNewElement;
                pNewElement.m_pPrev = pNewElement;
            }
            else
            {
                // This does the same splice as Append, then moves the head so the new node comes
                // first.
                pNewElement.m_pPrev = m_pListHead.m_pPrev;
                m_pListHead.m_pPrev.m_pNext = pNewElement;
                m_pListHead.m_pPrev = pNewElement;
                pNewElement.m_pNext = m_pListHead;

                // Now we make it the head.
                m_pListHead = pNewElement;
            }
        }

        /// <summary>
        /// The element is removed from list.
        /// </summary>
        //---------------------------------
        // Method: Remove
        /// <summary>
        /// The element is removed from list.
        /// </summary>
        //---------------------------------
        public void Remove(TYPE pElementToRemove)
        {
            IwAssert.IsTrue(pElementToRemove != null);
            IwAssert.IsTrue(m_pListHead != null);

            // Reset the list head if necessary. If the list becomes empty,
            // m_pListHead will equal NULL.
            if (m_pListHead == pElementToRemove)
            {
                // When the head is removed, the next node becomes head. For a single node that is
                // itself, so the list becomes empty.
                m_pListHead = (TYPE)m_pListHead.m_pNext;
                if (m_pListHead == pElementToRemove)
                { // the list only has one item that we are deleting.
                    m_pListHead = default;
                }
            }

            // Adjust the pointers around the deleted element, as long as it's
            // not the last item standing.
            if (m_pListHead != null)
            {
                // This is skipped for a sole node, whose links point to itself.
                pElementToRemove.m_pNext.m_pPrev = pElementToRemove.m_pPrev;
                pElementToRemove.m_pPrev.m_pNext = pElementToRemove.m_pNext;
            }

            // Set the deleted elements links to NULL so it can't be
            // processed again.
            pElementToRemove.m_pNext = null;
            // Cleared links mark the node as out of any list.
            pElementToRemove.m_pPrev = null;
        }

        /// <summary>
        /// Inserts the new element after the given element.
        /// </summary>
        //---------------------------------
        // Method: InsertAfter
        /// <summary>
        /// Inserts the new element after the given element.
        /// </summary>
        //---------------------------------
        public void InsertAfter(TYPE pNewElement, TYPE pElementToInsertAfter)
        {
            IwAssert.IsTrue(pNewElement is not null);
            IwAssert.IsTrue(pElementToInsertAfter is not null);
            IwAssert.IsTrue(m_pListHead is not null);

            // The old next must be read before it is overwritten. The head is unchanged, so
            // inserting after the tail appends.
            pNewElement.m_pNext = pElementToInsertAfter.m_pNext;
            pElementToInsertAfter.m_pNext.m_pPrev = pNewElement;
            pNewElement.m_pPrev = pElementToInsertAfter;
            pElementToInsertAfter.m_pNext = pNewElement;
        }
        /// <summary>
        /// Simply removes the last node in the list. Beware this has the side effect
        /// of changing the pHead of the list as well as possibly making the head zero.
        /// It is only to be used by IwAttributeSet!
        /// </summary>
        //---------------------------------
        // Method: RemoveLast
        /// <summary>
        /// Removes the last node in the list.
        /// </summary>
        //---------------------------------
        public void RemoveLast()
        {
            IwAssert.IsTrue(m_pListHead != null);
            // This removes head.m_pPrev. For a one-node list that is the head itself, so the list
            // becomes empty.
            this.Remove(this.LastNodeInList);
        }

        //---------------------------------
        //--  Private Members
        //---------------------------------

        // The beginning of our list, 0x0 if the list is empty.
        private TYPE? m_pListHead;

    }
}
