/*
 * Represents a surface shading style with one surface colour reference, and is the base of the
 * rendering style, which uses its protected constructor and inherits SurfaceColour. It offers the
 * same paths as its subclass: a registering public constructor, a Spawn that reuses matches, a
 * positional text parser, writing, reference listing, copying and comparison. A rendering record
 * is also a shading record, so the comparisons here check the class id to keep a plain shading
 * record from matching a subclass instance.
 */
namespace NotIfc.Ifc2x3 {
	using Obtevia;
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public class IfcSurfaceStyleShading : IfcBase, IIfcSurfaceStyleElementSelect {
		public readonly Entry<IfcId> SurfaceColour;

		public override IfcClassId ClassId() {
			return IfcClassId.IfcSurfaceStyleShading;
		}

		public IfcSurfaceStyleShading(IfcDatabase database, IfcId id, Entry<IfcId> surfaceColour_1)
			: this(database, id, surfaceColour_1, ComputeContentHash(surfaceColour_1))
		{
			this.AddToDatabase();
		}

		/// <summary>
		/// Protected so the rendering subclass can pass its own combined hash. It neither computes
		/// a hash nor registers.
		/// </summary>
		protected IfcSurfaceStyleShading(IfcDatabase database, IfcId id, Entry<IfcId> surfaceColour_1, uint contentHash)
			: base(database, id, contentHash)
		{
			this.SurfaceColour = surfaceColour_1;
		}

		/// <summary>
		/// Reuses the existing match with the lowest id, or allocates the highest id plus one, for
		/// example 42 when the highest is 41.
		/// </summary>
		public static IfcSurfaceStyleShading Spawn(IfcDatabase db, Entry<IfcId> surfaceColour_1) {
			var contentHash = ComputeContentHash(surfaceColour_1);
			var existing = db.ExistingIfcId(new IfcSurfaceStyleShading(null, IfcId.Null, surfaceColour_1, contentHash));
			if(existing != null)
				return (IfcSurfaceStyleShading)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			var result = new IfcSurfaceStyleShading(db, new IfcId(db.MaxIfcId() + 1), surfaceColour_1, contentHash);
			result.AddToDatabase();
			return result;
		}

		public static (bool, IfcBase) TrySurfaceStyleShadingFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {
			bool success = true;
			string ifcString;
			// With empty data the attribute is read from "$". On failure an error is logged and a
			// Null entry is stored, but the record is still built and registered.
			ifcString = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> tempsurfaceColour_1)) {
				success = false;
				Messages.Handle(Messages.Type.Error ,$"{IfcClassId.IfcSurfaceStyleShading} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
                tempsurfaceColour_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);

            }
			return (success, new IfcSurfaceStyleShading(database, id, tempsurfaceColour_1));
		}

		public override string ToString() {
			return $"{ImportIO.ToIfcString(this.IfcId)}= IFCSURFACESTYLESHADING({ImportIO.ToIfcString(this.SurfaceColour)});";
		}

		/// <summary>
		/// Yields the colour id only when the entry holds a value with a non-null id. The rendering
		/// subclass begins its own list with this output.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			if (this.SurfaceColour.Data == DataEntry.Value) {
				IfcId select0 = this.SurfaceColour.Value;
				if(!select0.IsNull)
					yield return this.SurfaceColour.Value;
			}
		}

		/// <summary>
		/// Remaps the own id and the colour reference through map, and the public constructor
		/// registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var copy_id = this.IfcId.IfcIdCopy(map);
			var surfaceColour_1 = this.SurfaceColour.IfcIdCopy(map);
			var temp = new IfcSurfaceStyleShading(other, copy_id, surfaceColour_1);
		}

		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item) {
			if(item != null) {
				if((item as IfcSurfaceStyleShading) is IfcSurfaceStyleShading src) {
					// The cast above also accepts a rendering record, so this test stops a shading
					// record from equalling a rendering record with the same colour.
					if(IfcClassId.IfcSurfaceStyleShading == src.ClassId()) {
						return this.SurfaceColour == src.SurfaceColour;
					}
				}
			}
			return false;
		}

		static uint ComputeContentHash(Entry<IfcId> surfaceColour_1) {
			Crc32 crc = new Crc32();
			crc.Add(surfaceColour_1);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes the colour through the database with the addOns map, then the add-ons recorded
		/// for this id.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 crc = new Crc32();
			crc.AddDeepHash(this.Database, this.SurfaceColour, addOns);
			var thisAddOns = (addOns?.TryGetValue(this.IfcId, out var addOns_1) ?? false) ? (addOns_1 == null ? null : addOns_1) : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, thisAddOns, addOns, true));
			return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item == null)
				return false;
			if ((item as IfcSurfaceStyleShading) is not IfcSurfaceStyleShading other)
				return false;
			// Rejects a rendering record for the same reason as in SameContent.
			if(IfcClassId.IfcSurfaceStyleShading != other.ClassId())
				return false;
			if(!this.Database.DeepEquals(this.SurfaceColour, thisAddOns, other.Database, other.SurfaceColour, itemAddOns))
				return false;
			var thisAddOns2 = (thisAddOns?.TryGetValue(this.IfcId, out var addOns_1) ?? false) ? (addOns_1 == null ? null : addOns_1) : null;
			var otherAddOns2 = (itemAddOns?.TryGetValue(other.IfcId, out var addOns_2) ?? false) ? (addOns_2 == null ? null : addOns_2) : null;
			return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOns2, thisAddOns, other.Database, otherAddOns2, itemAddOns, true);
		}
	}
}
