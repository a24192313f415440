using BigId = System.Int64;
//from file : IFC4_ADD2.exp
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Representation of Ifc Supertype NotIfc.Ifc4x3Add2.IfcPoint
	/// Abstract with no direct constructor
	/// is supertype of ONEOF( NotIfc.Ifc4x3Add2.IfcCartesianPoint NotIfc.Ifc4x3Add2.IfcPointByDistanceExpression)
	/// IFC documentation : IfcPoint,
	/// A point is a zero-dimensional geometric primitive, without extent (except potentially thickness of the curve) and having a location only.
	///
	/// NOTE : IfcPoint is used to provide the base type for two subtypes, IfcCartesianPoint and IfcPointOnCurve, to accommodate both independent and dependent points.
	///
	/// </summary>
	public abstract partial class IfcPoint : IfcGeometricRepresentationItem, NotIfc.Ifc4x3Add2.IIfcGeometricSetSelect, NotIfc.IIfcBase, System.IEquatable<NotIfc.IIfcBase>, NotIfc.Ifc4x3Add2.IIfcPointOrVertexPoint
	{
		//no attribute
		protected IfcPoint(NotIfc.Ifc4x3Add2.IfcDatabase database, NotIfc.IfcId id, uint contentHash) : base (database, id, contentHash)
		{ 
			//no property found
		}

		/// <summary>
		/// A bare point holds no references. Subtypes with attributes override this to add theirs.
		/// </summary>
		public override IEnumerable<NotIfc.IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<NotIfc.IfcId>();
		}
	}
}
