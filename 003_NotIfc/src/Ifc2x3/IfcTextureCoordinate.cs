/*
 * Abstract base for texture coordinate entities, which themselves reference no other ids.
 */
namespace NotIfc.Ifc2x3
{
	using System.Collections.Generic;
	using System.Linq;

	public abstract class IfcTextureCoordinate : IfcBase
	{

		protected IfcTextureCoordinate(IfcDatabase database, IfcId id, uint contentHash) : base(database, id, contentHash) { }
		public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Recomputed on every read by scanning all IfcAnnotationSurface entities for a
		/// TextureCoordinates value equal to this id.
		/// </summary>
		public IEnumerable<IfcAnnotationSurface> AnnotatedSurface { get { return Database.GetAllEntitiesOfType(IfcClassId.IfcAnnotationSurface).Select(x => (IfcAnnotationSurface)x).Where(x => x.TextureCoordinates.Data == DataEntry.Value && x.TextureCoordinates.Value == this.IfcId); } }
	}
}
