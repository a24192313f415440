/*
 * Abstract base for transformation operators that holds two axis ids, a local origin id and a
 * scale, all set by subclasses along with their content hash.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
public abstract class IfcCartesianTransformationOperator : IfcGeometricRepresentationItem {
public readonly Entry<IfcId> Axis1;
public readonly Entry<IfcId> Axis2;
public readonly Entry<IfcId> LocalOrigin;
public readonly Entry<double> Scale;

protected IfcCartesianTransformationOperator(IfcDatabase database, IfcId id, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, uint contentHash) : base(database,id,contentHash) {
    this.Axis1 = axis1_1;
    this.Axis2 = axis2_2;
    this.LocalOrigin = localOrigin_3;
    this.Scale = scale_4;
}
/// <summary>
/// Yields Axis1, Axis2 and LocalOrigin in that order, each only when it holds a non-null id. Scale
/// is a number and is never yielded.
/// </summary>
public override IEnumerable<IfcId> ReferencedIfcIds() {
          if(Axis1.Data == DataEntry.Value) { IfcId id=Axis1.Value; if(!id.IsNull) yield return Axis1.Value; }
          if(Axis2.Data == DataEntry.Value) { IfcId id=Axis2.Value; if(!id.IsNull) yield return Axis2.Value; }
        if(LocalOrigin.Data == DataEntry.Value) { IfcId id=LocalOrigin.Value; if(!id.IsNull) yield return LocalOrigin.Value; }
}
}

} // namespace
