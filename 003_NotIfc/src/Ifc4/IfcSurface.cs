/*
 * Abstract base for IFC4 surface types that passes database, id and content hash through to its
 * parent and reports no referenced ids of its own.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	/// <summary>Representation of <see href="http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifcsurface.htm">IfcSurface</see> (without inverse references)</summary>
	public abstract class IfcSurface : IfcGeometricRepresentationItem, IIfcGeometricSetSelect, IIfcBase, System.IEquatable<IIfcBase>, IIfcSurfaceOrFaceSurface
	{
		protected IfcSurface(IfcDatabase database, IfcId id, uint contentHash) : base(database, id, contentHash) {}
		public override IEnumerable<IfcId>ReferencedIfcIds() => Enumerable.Empty<IfcId>();
	}
}
