namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// A node of an IntrusiveList: the node itself holds its links and the list it is in, so
    /// linking and unlinking need no separate list entries.
    /// </summary>
    public interface IIntrusiveListNode<NodeType, OwnerType> where NodeType : class, IIntrusiveListNode<NodeType, OwnerType> where OwnerType : class
    {
        IntrusiveList<NodeType, OwnerType> List { get; set; }

        NodeType NextListNode { get; set; }

        NodeType PreviousListNode { get; set; }
    }
}
