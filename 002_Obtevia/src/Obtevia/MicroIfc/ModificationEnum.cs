/*
 * Byte-sized codes for modification kinds: removal, addition, change or error.
 */
namespace Obtevia.MicroIfc
{
    public enum ModificationEnum : byte
    {
        /// <summary>
        /// Zero, so an uninitialized value of this enum reads as Null.
        /// </summary>
        Null = 0,
        Removal = 1,
        Addition = 2,
        Change = 3,
        Error = 4
    }
}
