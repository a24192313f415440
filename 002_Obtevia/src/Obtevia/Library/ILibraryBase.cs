namespace Obtevia.Library
{
    public interface ILibraryBase
    {
        // guarantee that this is unique
        int GetNextId();
        /// <summary>
        /// AddItem takes a whole LibraryItem; this interface offers no removal.
        /// </summary>
        void AddItem(LibraryItem item);
    }
}
