namespace Obtevia.MicroIfc
{
    public static partial class PropertyTable
    {
        /// <summary>
        /// A packed value that a select property can hold; SelectReference keeps it with its bucket.
        /// </summary>
        private interface ISelectReference
        {
            bool HasValue { get; }

            void AddReferences(Deduplication.References references);
        }
    }
}
