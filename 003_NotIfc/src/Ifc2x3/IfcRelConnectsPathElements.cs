/*
 * Declares the class id and the four attributes this relationship adds to its base: a priority
 * list and a connection type for each of the relating and related ends, assigned once in the
 * constructor.
 */
namespace NotIfc.Ifc2x3
{
    public sealed partial class IfcRelConnectsPathElements : IfcRelConnectsElements
    {
        public override IfcClassId ClassId() => IfcClassId.IfcRelConnectsPathElements;

        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>> RelatingPriorities;
        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>> RelatedPriorities;
        public readonly Entry<IfcConnectionTypeEnum> RelatedConnectionType;
        public readonly Entry<IfcConnectionTypeEnum> RelatingConnectionType;
    }
}
