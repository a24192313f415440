/*
 * Declares the factor field of the group-assignment relationship, set at construction.
 */
using Obtevia;
using static NotIfc.ImportIO;

namespace NotIfc.Ifc4 {
    /* Ifc4.IfcRelAssignsToGroupByFactor */
    public sealed partial class IfcRelAssignsToGroupByFactor : IfcRelAssignsToGroup {
        public readonly Entry<double> Factor;
    }
}
