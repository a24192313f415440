/*
 * Abstract base for solids built from cross sections along a directrix, holding the directrix
 * reference and the cross section list shared by its subclasses.
 */
using NotIfc.Ifc4x3Add2;
using Obtevia.MicroIfc;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Geometry
{
	/// <summary>
	/// Definition from IAI: A sectioned solid is a solid defined by cross sections placed along a directrix (often a curve).
	/// </summary>
	public abstract class SectionedSolid : SolidModel
	{
		public readonly IfcId Directrix;
		/// <summary>
		/// Null when the record has no cross section list; subclasses fill it through the protected
		/// constructor.
		/// </summary>
		public readonly ReadOnlyCollection<IfcId> CrossSections;

		public override RepresentationItemId RepresentationItemId => RepresentationItemId.SectionedSolid;

		public SectionedSolid(IfcSectionedSolid item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId,
			item.Directrix.HasValue ? item.Directrix.Value : IfcId.Null,
			item.CrossSections.HasValue ? item.CrossSections.Value : null)
		{

		}

		protected SectionedSolid(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId directrix, ReadOnlyCollection<IfcId> crossSections) : base(version, ifcId)
		{
			Directrix = directrix;
			CrossSections = crossSections;
		}

		/// <summary>
		/// Always throws, since the entity is abstract in Ifc4x3Add2 and absent from the older
		/// schemas; new records come from a concrete subclass's Spawn.
		/// </summary>
		public static SectionedSolid Spawn(Database db, IfcId directrix, ReadOnlyCollection<IfcId> crossSections)
		{
			switch (db.Version)
			{
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: { throw new System.Exception("Ifc2x3Tc1.IfcSectionedSolid does not exist."); }
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: { throw new System.Exception("Ifc4Add2Tc1.IfcSectionedSolid does not exist."); }
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: { throw new System.Exception("Ifc4x3Add2.IfcSectionedSolid is abstract."); }
				default: { throw new System.NotImplementedException(db.Version.ToString()); }
			}
		}
	}
}
