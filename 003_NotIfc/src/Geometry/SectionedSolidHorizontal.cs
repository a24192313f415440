/*
 * Represents a sectioned solid that adds a list of cross section position references to the
 * directrix and cross sections kept by SectionedSolid, read from or written to an Ifc4x3Add2
 * model. Spawn stores the record first and returns a wrapper with the stored identifier and the
 * caller's own collections.
 */
using NotIfc.Ifc4x3Add2;
using Obtevia.MicroIfc;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Geometry
{
	/// <summary>
	/// Definition from IAI: A sectioned solid horizontal is a sectioned solid whose cross sections are placed at the given positions along the directrix.
	/// </summary>
	public sealed class SectionedSolidHorizontal : SectionedSolid
	{
		/// <summary>
		/// Null when the record has no position list; both the constructor and Spawn store it
		/// without comparing its length to CrossSections.
		/// </summary>
		public readonly ReadOnlyCollection<IfcId> CrossSectionPositions;

		public override RepresentationItemId RepresentationItemId => RepresentationItemId.SectionedSolidHorizontal;

		public SectionedSolidHorizontal(IfcSectionedSolidHorizontal item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId,
			item.Directrix.HasValue ? item.Directrix.Value : IfcId.Null,
			item.CrossSections.HasValue ? item.CrossSections.Value : null,
			item.CrossSectionPositions.HasValue ? item.CrossSectionPositions.Value : null)
		{

		}

		private SectionedSolidHorizontal(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId directrix, ReadOnlyCollection<IfcId> crossSections, ReadOnlyCollection<IfcId> crossSectionPositions) : base(version, ifcId, directrix, crossSections)
		{
			CrossSectionPositions = crossSectionPositions;
		}

		public static SectionedSolidHorizontal Spawn(Database db, IfcId directrix, ReadOnlyCollection<IfcId> crossSections, ReadOnlyCollection<IfcId> crossSectionPositions)
		{
			// Throws a plain Exception for Ifc2x3Tc1 and Ifc4Add2Tc1, which lack the entity, and
			// NotImplementedException for any other version.
			switch (db.Version)
			{
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: { throw new System.Exception("Ifc2x3Tc1.IfcSectionedSolidHorizontal does not exist."); }
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: { throw new System.Exception("Ifc4Add2Tc1.IfcSectionedSolidHorizontal does not exist."); }
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
					{
						// A null list or an IfcId.Null directrix becomes a Null entry, while other
						// arguments are written as values; an empty list is kept as a present,
						// empty value.
						var ifc23 = IfcSectionedSolidHorizontal.Spawn(db.Database4x3Add2, directrix.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, directrix),
							crossSections == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, crossSections),
							crossSectionPositions == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, crossSectionPositions));
						return new SectionedSolidHorizontal(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc23.IfcId, directrix, crossSections, crossSectionPositions);
					}
				default: { throw new System.NotImplementedException(db.Version.ToString()); }
			}
		}
	}
}
