/*
 * Presents the triangulated face set of IFC 4 and IFC 4x3 Add2 as one version-neutral type. On top
 * of the coordinate list from TessellatedFaceSet, it adds normals, the closed flag, triangle
 * indices and normal indices. The public constructors copy an entity that has already been read
 * and turn each absent attribute into null. Spawn writes a new entity into the store for the
 * database's version and then wraps it. The class is not sealed, and its protected constructor
 * lets subclasses supply their own version and identifier.
 */
using System;
using System.Collections.ObjectModel;
using NotIfc;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry;

public class TriangulatedFaceSet : TessellatedFaceSet
{
	/// <summary>
	/// Any of these four fields can be null when the source entity lacks the attribute or the
	/// caller of Spawn passed null.
	/// </summary>
	public readonly ReadOnlyCollection<ReadOnlyCollection<double>> Normals;
	public readonly bool? Closed;
	/// <summary>
	/// In the IFC schema each inner collection lists three indices into the coordinate list, one
	/// triangle each. For example, a square split into two triangles is ((1,2,3),(1,3,4)).
	/// </summary>
	public readonly ReadOnlyCollection<ReadOnlyCollection<int>> CoordIndex;
	public readonly ReadOnlyCollection<int> PnIndex;

	public override RepresentationItemId RepresentationItemId => RepresentationItemId.TriangulatedFaceSet;

	/// <summary>
	/// Absent attributes in the read entity become IfcId.Null or null. The collections themselves
	/// are then stored as they are.
	/// </summary>
	public TriangulatedFaceSet(Ifc4.IfcTriangulatedFaceSet item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Coordinates.HasValue ? item.Coordinates.Value : IfcId.Null, item.Normals.HasValue ? item.Normals.Value : null, item.Closed.HasValue ? item.Closed.Value : null, item.CoordIndex.HasValue ? item.CoordIndex.Value : null, item.PnIndex.HasValue ? item.PnIndex.Value : null) { }
	public TriangulatedFaceSet(Ifc4x3Add2.IfcTriangulatedFaceSet item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Coordinates.HasValue ? item.Coordinates.Value : IfcId.Null, item.Normals.HasValue ? item.Normals.Value : null, item.Closed.HasValue ? item.Closed.Value : null, item.CoordIndex.HasValue ? item.CoordIndex.Value : null, item.PnIndex.HasValue ? item.PnIndex.Value : null) { }
	protected TriangulatedFaceSet(
		Obtevia.MicroIfc.IfcVersion version,
		IfcId ifcId,
		IfcId coordinates,
		ReadOnlyCollection<ReadOnlyCollection<double>> normals,
		bool? closed,
		ReadOnlyCollection<ReadOnlyCollection<int>> coordIndex,
		ReadOnlyCollection<int> pnIndex) :
		base(version, ifcId, coordinates)
	{
		Normals = normals;
		Closed = closed;
		CoordIndex = coordIndex;
		PnIndex = pnIndex;
	}
	/// <summary>
	/// Every argument apart from the database may be absent. A null collection or closed flag is
	/// written as DataEntry.Null, and the wrapper keeps the caller's collection references.
	/// </summary>
	public static TriangulatedFaceSet Spawn(
		Database db,
		IfcId coordinates,
		ReadOnlyCollection<ReadOnlyCollection<double>>? normals,
		bool? closed,
		ReadOnlyCollection<ReadOnlyCollection<int>>? coordIndex,
		ReadOnlyCollection<int>? pnIndex)
	{
		switch (db.Version)
		{
			case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
				{
					throw new Exception("Ifc2x3Tc1.IfcTriangulatedFaceSet does not exist.");
				}
			case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
				{
					var item = Ifc4.IfcTriangulatedFaceSet.Spawn(
						db.Database4,
						coordinates.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, coordinates),
						normals == null ? new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Value, normals),
						closed.HasValue ? new Entry<bool>(DataEntry.Value, closed.Value) : new Entry<bool>(DataEntry.Null, false),
						coordIndex == null ? new Entry<ReadOnlyCollection<ReadOnlyCollection<int>>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<ReadOnlyCollection<int>>>(DataEntry.Value, coordIndex),
						pnIndex == null ? new Entry<ReadOnlyCollection<int>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<int>>(DataEntry.Value, pnIndex)
						);
					// Only the identifier comes from the new entity; all other fields are the
					// caller's arguments.
					return new TriangulatedFaceSet(
						Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
						item.IfcId,
						coordinates,
						normals,
						closed,
						coordIndex,
						pnIndex
						);
				}
			case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
				{
					// Same mapping as the Ifc4Add2Tc1 branch, but written into the 4x3 Add2 store.
					var item = Ifc4x3Add2.IfcTriangulatedFaceSet.Spawn(
						db.Database4x3Add2,
						coordinates.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, coordinates),
						normals == null ? new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Value, normals),
						closed.HasValue ? new Entry<bool>(DataEntry.Value, closed.Value) : new Entry<bool>(DataEntry.Null, false),
						coordIndex == null ? new Entry<ReadOnlyCollection<ReadOnlyCollection<int>>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<ReadOnlyCollection<int>>>(DataEntry.Value, coordIndex),
						pnIndex == null ? new Entry<ReadOnlyCollection<int>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<int>>(DataEntry.Value, pnIndex)
						);
					return new TriangulatedFaceSet(
						Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
						item.IfcId,
						coordinates,
						normals,
						closed,
						coordIndex,
						pnIndex
						);
				}
			default:
				throw new NotImplementedException(db.Version.ToString());
		}
	}
}
