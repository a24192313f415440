namespace NotIfc.Geometry
{
    /// <summary>
    /// Select types of the schema-neutral geometry view: the wrappers that may stand where the
    /// select is expected implement them. They carry no members.
    /// </summary>
    public interface IBooleanOperand { }
    public interface IAxis2Placement { }
    public interface ITrimmingSelect { }
    public interface IShell { }
    public interface ISegmentIndexSelect { }
}
