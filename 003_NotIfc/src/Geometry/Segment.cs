using System;
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
	/// <summary>
	/// <para>
	/// This abstract entity defines a segment whose interpretation depends on its subtype. 
	/// In either case this is geometry without topology information.
	/// </para>
	/// <para>
	/// HISTORY New entity in IFC Release 4.
	/// </para>
	/// <para>
	/// ABSTRACT
	/// </para>
	/// <para>
	/// (version 4x3_add2 or higher)
	/// </para>
	/// </summary>
	public abstract class Segment : GeometricRepresentationItem
	{
		public readonly IfcTransitionCode Transition;

		public override RepresentationItemId RepresentationItemId { get { return RepresentationItemId.Segment; } }

		/// <summary>
		/// Reads Transition from a newest-schema item and converts it with Convert() into this
		/// library's IfcTransitionCode.
		/// </summary>
		public Segment(Ifc4x3Add2.IfcSegment item)
			: this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Transition.Convert())
		{
		}

		/// <summary>
		/// For subtypes, which pass their own version and IfcId up the chain.
		/// </summary>
		protected Segment(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcTransitionCode transition)
			: base(version, ifcId)
		{
			this.Transition = transition;
		}

		/// <summary>
		/// This Spawn never returns. IfcSegment does not exist before Ifc4x3Add2 and is abstract
		/// there, so create instances through a concrete subtype's Spawn.
		/// </summary>
		public static Segment Spawn(Database db, IfcTransitionCode transition)
		{
			switch (db.Version)
			{
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw (new Exception("Ifc2x3Tc1.IfcSegment does not exist.")); // IFC2X3
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: throw (new Exception("Ifc4Add2Tc1.IfcSegment does not exist.")); // IFC4
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: throw (new Exception("Ifc4x3Add2.IfcSegment is abstract.")); // IFC4X3_ADD2
				default: throw (new NotImplementedException(db.Version.ToString()));
			}
		}
	}
}
