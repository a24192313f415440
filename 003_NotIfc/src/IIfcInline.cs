namespace NotIfc
{
    /// <summary>
    /// Marks the defined-type classes (IfcLabel, IfcLengthMeasure, ...) and the string table entity:
    /// values written inline in a STEP record rather than as an #id line. They take negative ids,
    /// are kept in buckets that deduplicate by content, and are never written as entities.
    /// </summary>
    public interface IIfcInline
    {
    }
}
