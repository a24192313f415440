using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Definition from IFC4X3_ADD2:
	/// The <em>IfcCoordinateReferenceSystem</em> defines a spatial reference system that provides a mapping from a location on the earth to a coordinate referenced
	/// projected plane.
	/// </summary>
	/// <remarks>
	///<para>
	/// The <em>Name</em> attribute provides the unambiguous name for the coordinate reference system. It must be one of the names from the official EPSG geodetic
	/// parameter dataset.
	///</para>
	///<para>
	/// The <em>Description</em> attribute provides further informal description of the CRS. This may be derived from the description in the EPSG geodetic parameter
	/// dataset or, if this is an engineering coordinate reference system (from the EPSG local coordinate reference system attributes). Optionally the information is
	/// appended by the description of the construction project (e.g. "for M25 widening").
	///</para>
	///<para>
	/// The <em>GeodeticDatum</em> attribute provides the identification of the geodetic reference frame (datum) this CRS is referenced to (24). This shall be one of
	/// the types defined in the EPSG geodetic parameter dataset.
	///</para>
	///<para>
	/// The coordinate reference system of a local engineering or construction coordinate referenced project is defined by combining the use of
	/// <em>IfcCoordinateReferenceSystem</em> with <em>IfcMapConversion</em>. The CRS used for defining a common absolute position of local referenced project with an
	/// independent geospatial referenced project (CRS to CRS transformation) is expressed in the combination of <em>IfcCoordinateReferenceSystem</em> with
	/// <em>IfcMapConversion</em>. Two referred variants exist: the projected coordinate reference system and the engineering coordinate reference system.
	///</para>
	/// </remarks>
	public abstract class IfcCoordinateReferenceSystem : IfcBase, IIfcCoordinateReferenceSystemSelect
	{
		public readonly Entry<IfcId> Name;
		public readonly Entry<IfcId> Description;
		public readonly Entry<IfcId> GeodeticDatum;
		/// <summary>
		/// Name, Description and GeodeticDatum are stored as ids, so they count as references for
		/// copying and traversal.
		/// </summary>
		protected IfcCoordinateReferenceSystem(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> geodeticDatum_3, uint contentHash) : base(database, id, contentHash) {
			Name=name_1; Description=description_2; GeodeticDatum=geodeticDatum_3; }
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			// Each attribute is yielded only when it is set and points to a non-null id. An empty
			// result means nothing is referenced.
			if(Name.Data==DataEntry.Value && !Name.Value.IsNull) yield return Name.Value;
			if(Description.Data==DataEntry.Value && !Description.Value.IsNull) yield return Description.Value;
			if(GeodeticDatum.Data==DataEntry.Value && !GeodeticDatum.Value.IsNull) yield return GeodeticDatum.Value;
		}
		/// <summary>
		/// INVERSE attribute from IfcCoordinateOperation.SourceCRS:IfcCoordinateReferenceSystem
		/// </summary>
		public IEnumerable<IfcCoordinateOperation> HasCoordinateOperation { get { return Database.GetAllEntitiesOfType(IfcClassId.IfcCoordinateOperation).Select(x=>(IfcCoordinateOperation)x).Where(x => x.SourceCRS.Data==DataEntry.Value && x.SourceCRS.Value==IfcId); } }
		/// <summary>
		/// INVERSE attribute from IfcWellKnownText.CoordinateReferenceSystem:IfcCoordinateReferenceSystem
		/// </summary>
		public IEnumerable<IfcWellKnownText> WellKnownText { get { return Database.GetAllEntitiesOfType(IfcClassId.IfcWellKnownText).Select(x=>(IfcWellKnownText)x).Where(x => x.CoordinateReferenceSystem.Data==DataEntry.Value && x.CoordinateReferenceSystem.Value==IfcId); } }
	}
}
