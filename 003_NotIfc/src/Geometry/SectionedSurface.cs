using System;
using System.Collections.ObjectModel;
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
	/// <summary>
	/// <para>
	/// A surface constructed using sectioning. Sectioning is the use of multiple cross sections (of arbitrary shape), typically to describe the shape
	/// of a beam or girder. The cross sections are placed along the directrix. The representation type must be 'SectionedSurface'.
	/// </para>
	/// <para>
	/// HISTORY New entity in IFC Release 4.
	/// </para>
	/// <para>
	/// (version 4x3_add2 or higher)
	/// </para>
	/// </summary>
	public sealed class SectionedSurface : Surface
	{
		/// <summary>
		/// All cross sections must be aligned with the directrix. To indicate the shape change, the dimensions of the curve, such as radius or parameter
		/// (IfcConicDef.Radius) or further curve parameters must be given.
		/// </summary>
		public readonly IfcId Directrix; // IfcCurve
		/// <summary>
		/// The position of the cross section along the directrix is given by the distance expression. The last position must not be larger than the length of the curve.
		/// </summary>
		public readonly ReadOnlyCollection<IfcId> CrossSectionPositions; // SET[1:?] OF IfcCurveMeasureSelect
		/// <summary>
		/// A set of cross sections defining the shape of the sweeping surface at cross section positions. All cross sections must have the same parameterization 
		/// (start, end points, parameter range) as the Directrix.
		/// </summary>
		public readonly ReadOnlyCollection<IfcId> CrossSections; // OPTIONAL LIST [1:?] OF IfcProfileDef

		public override RepresentationItemId RepresentationItemId { get { return RepresentationItemId.SectionedSurface; } }

		/// <summary>
		/// Builds the wrapper from an item read from a newest-schema model. An absent Directrix
		/// becomes IfcId.Null and absent collections become null. These are the same sentinels
		/// Spawn treats as "omit", so a read item and a spawned one look alike.
		/// </summary>
		public SectionedSurface(Ifc4x3Add2.IfcSectionedSurface item)
			: this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, (item.Directrix.HasValue ? item.Directrix.Value : IfcId.Null), (item.CrossSectionPositions.HasValue ? item.CrossSectionPositions.Value : null), (item.CrossSections.HasValue ? item.CrossSections.Value : null))
		{
		}

		SectionedSurface(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId directrix, ReadOnlyCollection<IfcId> crossSectionPositions, ReadOnlyCollection<IfcId> crossSections)
			: base(version, ifcId)
		{
			this.Directrix = directrix;
			this.CrossSectionPositions = crossSectionPositions;
			this.CrossSections = crossSections;
		}

		/// <summary>
		/// Creates the item in the database and returns its wrapper. Only an Ifc4x3Add2 model can
		/// hold this entity. Older versions throw a plain Exception, and any other version throws
		/// NotImplementedException. Pass IfcId.Null or a null collection to leave an attribute
		/// unset.
		/// </summary>
		public static SectionedSurface Spawn(Database db, IfcId directrix, ReadOnlyCollection<IfcId> crossSectionPositions, ReadOnlyCollection<IfcId> crossSections)
		{
			switch (db.Version)
			{
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw (new Exception("Ifc2x3Tc1.IfcSectionedSurface does not exist.")); // IFC2X3
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: throw (new Exception("Ifc4Add2Tc1.IfcSectionedSurface does not exist.")); // IFC4
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: // IFC4X3_ADD2
				{
					// Each sentinel turns into a DataEntry.Null entry; any other value is written
					// as DataEntry.Value.
					Ifc4x3Add2.IfcSectionedSurface item = Ifc4x3Add2.IfcSectionedSurface.Spawn(db.Database4x3Add2,
						((!directrix.IsNull) ? new Entry<IfcId>(DataEntry.Value, directrix) : new Entry<IfcId>(DataEntry.Null, IfcId.Null)),
						((crossSectionPositions != null) ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, crossSectionPositions) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null)),
						((crossSections != null) ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, crossSections) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null))
					);
					// The wrapper takes the caller's arguments together with the IfcId the
					// database assigned to the new item.
					return (new SectionedSurface(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, directrix, crossSectionPositions, crossSections));
				}
				default: throw (new NotImplementedException(db.Version.ToString()));
			}
		}
	}
}
