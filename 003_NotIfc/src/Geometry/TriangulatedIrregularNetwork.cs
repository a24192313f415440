using System;
using System.Collections.ObjectModel;
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
	/// <summary>
	/// <para>
	/// This entity defines a set of triangles and is usually used to define a surface shape. It inherits the attributes of the triangulated face set and 
	/// adds the flags for each triangle to indicate if a triangle has an opaque or transparent surface. Transparent triangles might be used to create 
	/// holes in the surface or to hide adjacent inner triangles.
	/// </para>
	/// <para>
	/// (version 4x3_add2 or higher)
	/// </para>
	/// </summary>
	public sealed class TriangulatedIrregularNetwork : TriangulatedFaceSet
	{
		/// <summary>
		/// This attribute is a list of integer flags (0= invisible/transparent or 1= visible/opaque) defining a filter mask to inhibit the display of triangles.
		/// </summary>
		public readonly ReadOnlyCollection<int> Flags; // OPTIONAL LIST [1:?] OF IfcInteger

		public override RepresentationItemId RepresentationItemId { get { return RepresentationItemId.TriangulatedIrregularNetwork; } }

		public TriangulatedIrregularNetwork(Ifc4x3Add2.IfcTriangulatedIrregularNetwork item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Coordinates.HasValue ? item.Coordinates.Value : IfcId.Null, item.Normals.HasValue ? item.Normals.Value : null, item.Closed.HasValue ? item.Closed.Value : null, item.CoordIndex.HasValue ? item.CoordIndex.Value : null, item.PnIndex.HasValue ? item.PnIndex.Value : null, item.Flags.HasValue ? item.Flags.Value : null) { }
		/// <summary>
		/// Coordinates, normals, closed, coordIndex and pnIndex belong to TriangulatedFaceSet and
		/// go to the base. Only Flags is kept here.
		/// </summary>
		TriangulatedIrregularNetwork(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId coordinates, ReadOnlyCollection<ReadOnlyCollection<double>> normals, bool? closed, ReadOnlyCollection<ReadOnlyCollection<int>> coordIndex, ReadOnlyCollection<int> pnIndex, ReadOnlyCollection<int> flags)
			: base(version, ifcId, coordinates, normals, closed, coordIndex, pnIndex)
		{
			this.Flags = flags;
		}

		/// <summary>
		/// Creates the network in an Ifc4x3Add2 model; every other version throws. Any null
		/// argument or IfcId.Null coordinates leaves that attribute unset. Callers give one flag
		/// per triangle in coordIndex, 0 for transparent and 1 for opaque; the values are passed on
		/// unchanged.
		/// </summary>
		public static TriangulatedIrregularNetwork Spawn(Database db, IfcId coordinates, ReadOnlyCollection<ReadOnlyCollection<double>> normals, bool? closed, ReadOnlyCollection<ReadOnlyCollection<int>> coordIndex, ReadOnlyCollection<int> pnIndex, ReadOnlyCollection<int> flags)
		{
			switch (db.Version)
			{
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw (new Exception("Ifc2x3Tc1.IfcTriangulatedIrregularNetwork does not exist.")); // IFC2X3
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: throw (new Exception("Ifc4Add2Tc1.IfcTriangulatedIrregularNetwork does not exist.")); // IFC4
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: // IFC4X3_ADD2
				{
					// Entries follow the base-class attribute order with Flags last. pnIndex and
					// flags are both ReadOnlyCollection<int>, so swapping them would compile. A
					// null closed is written as absent; the false beside DataEntry.Null is only a
					// placeholder, not a stored "open" value.
					Ifc4x3Add2.IfcTriangulatedIrregularNetwork item = Ifc4x3Add2.IfcTriangulatedIrregularNetwork.Spawn(db.Database4x3Add2,
						((!coordinates.IsNull) ? new Entry<IfcId>(DataEntry.Value, coordinates) : new Entry<IfcId>(DataEntry.Null, IfcId.Null)),
						((normals != null) ? new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Value, normals) : new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Null, null)),
						((closed != null) ? new Entry<bool>(DataEntry.Value, closed.Value) : new Entry<bool>(DataEntry.Null, false)),
						((coordIndex != null) ? new Entry<ReadOnlyCollection<ReadOnlyCollection<int>>>(DataEntry.Value, coordIndex) : new Entry<ReadOnlyCollection<ReadOnlyCollection<int>>>(DataEntry.Null, null)),
						((pnIndex != null) ? new Entry<ReadOnlyCollection<int>>(DataEntry.Value, pnIndex) : new Entry<ReadOnlyCollection<int>>(DataEntry.Null, null)),
						((flags != null) ? new Entry<ReadOnlyCollection<int>>(DataEntry.Value, flags) : new Entry<ReadOnlyCollection<int>>(DataEntry.Null, null))
					);
					return (new TriangulatedIrregularNetwork(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, coordinates, normals, closed, coordIndex, pnIndex, flags));
				}
				default: throw (new NotImplementedException(db.Version.ToString()));
			}
		}
	}
}
