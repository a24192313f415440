namespace NotIfc
{
    /// <summary>
    /// Struct Wrap to use as value in dictionaries and provide consistent content hash and equals
    /// </summary>
    internal struct ContentWrap
    {
        public readonly IIfcBase Data;

        public ContentWrap(IIfcBase data)
        {
            this.Data = data;
        }

        public bool Equals(ContentWrap other)
        {
            // Compares the cheap hash first so that ContentEquals runs only when the hashes match.
            return this.Data.ContentHashCode() == other.Data.ContentHashCode() && this.Data.ContentEquals(other.Data);
        }

        public override bool Equals(object obj)
        {
            if (obj is ContentWrap c)
            {
                return Equals(c);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Uses the same ContentHashCode as Equals, so equal content always lands in the same
            // dictionary bucket.
            return (int)Data.ContentHashCode();
        }
    }
}
