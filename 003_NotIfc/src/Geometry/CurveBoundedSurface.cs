/*
 * Gives a version-neutral view of a surface bounded by boundary curves. It is built from an
 * Ifc4Add2Tc1 or Ifc4x3Add2 entity, or created new with Spawn. The two public constructors turn
 * each absent schema attribute into IfcId.Null, a null list or a null bool, and both pass through
 * one private constructor. Spawn writes the entity into the database that db.Version selects and
 * wraps the result.
 */
using System;
using System.Collections.ObjectModel;

namespace NotIfc.Geometry
{
	/// <see cref="NotIfc.Ifc4.IfcCurveBoundedSurface"/>
	/// <see cref="NotIfc.Ifc4x3Add2.IfcCurveBoundedSurface"/>
	public sealed class CurveBoundedSurface : BoundedSurface
	{
		/// <summary>
		/// Reference to the underlying surface; IfcId.Null when the source attribute was absent.
		/// </summary>
		public readonly IfcId BasisSurface;
		/// <summary>
		/// Null when the source had no Boundaries attribute, which is not the same as an empty
		/// list.
		/// </summary>
		public readonly ReadOnlyCollection<IfcId> Boundaries;
		/// <summary>
		/// Null means the attribute was absent on read; objects made by Spawn always hold true or
		/// false.
		/// </summary>
		public readonly Nullable<bool> ImplicitOuter;
		public override RepresentationItemId RepresentationItemId => RepresentationItemId.CurveBoundedSurface;

		public CurveBoundedSurface(Ifc4.IfcCurveBoundedSurface item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.BasisSurface.HasValue ? item.BasisSurface.Value : IfcId.Null, item.Boundaries.HasValue ? item.Boundaries.Value : null, item.ImplicitOuter.HasValue ? item.ImplicitOuter.Value : null) { }
		public CurveBoundedSurface(Ifc4x3Add2.IfcCurveBoundedSurface item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.BasisSurface.HasValue ? item.BasisSurface.Value : IfcId.Null, item.Boundaries.HasValue ? item.Boundaries.Value : null, item.ImplicitOuter.HasValue ? item.ImplicitOuter.Value : null) { }
		private CurveBoundedSurface(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId basisSurface, ReadOnlyCollection<IfcId> boundaries, Nullable<bool> implicitOuter) : base(version, ifcId)
		{
			BasisSurface = basisSurface;
			Boundaries = boundaries;
			ImplicitOuter = implicitOuter;
		}

		/// <summary>
		/// implicitOuter is a plain bool, so unlike the other two arguments it is written as a
		/// value every time and never produces a Null entry.
		/// </summary>
		public static CurveBoundedSurface Spawn(Database db, IfcId basisSurface, ReadOnlyCollection<IfcId> boundaries, bool implicitOuter)
		{
			NotIfc.Ifc4.IfcCurveBoundedSurface ifc4;
			NotIfc.Ifc4x3Add2.IfcCurveBoundedSurface ifc4x3Add2;
			switch(db.Version)
			{
			case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1.IfcCurveBoundedSurface does not exist.");
			// An IfcId.Null basisSurface and a null boundaries list each become a Null entry. The
			// returned wrapper reuses the arguments and takes only its IfcId from the newly
			// spawned entity.
			case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: ifc4 = NotIfc.Ifc4.IfcCurveBoundedSurface.Spawn(db.Database4, basisSurface.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, basisSurface), boundaries == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, boundaries), new Entry<bool>(DataEntry.Value, implicitOuter)); return new CurveBoundedSurface(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, basisSurface, boundaries, implicitOuter);
			// Same mapping as the Ifc4 branch, written into db.Database4x3Add2.
			case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: ifc4x3Add2 = NotIfc.Ifc4x3Add2.IfcCurveBoundedSurface.Spawn(db.Database4x3Add2, basisSurface.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, basisSurface), boundaries == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, boundaries), new Entry<bool>(DataEntry.Value, implicitOuter)); return new CurveBoundedSurface(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3Add2.IfcId, basisSurface, boundaries, implicitOuter);
			// Any other version value throws NotImplementedException carrying the version name.
			default: throw new NotImplementedException(db.Version.ToString());
			}
		}
	}
}
