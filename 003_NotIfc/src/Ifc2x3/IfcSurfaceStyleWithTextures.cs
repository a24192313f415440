/*
 * Represents a surface style whose single attribute is a list of texture ids. It has the same
 * registering constructor, match-reusing Spawn, positional parser, writer, copier and comparisons
 * as the other surface style records. The list is held as a read-only collection inside an entry,
 * and ReferencedIfcIds checks both the entry state and that the collection is non-null before
 * walking it.
 */
namespace NotIfc.Ifc2x3 {
	using Obtevia;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;

	public sealed class IfcSurfaceStyleWithTextures : IfcBase, IIfcSurfaceStyleElementSelect {
		/// <summary>
		/// The entry state says whether a list is present, and the collection holds the texture ids
		/// in order.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> Textures;

		public override IfcClassId ClassId() {
			return IfcClassId.IfcSurfaceStyleWithTextures;
		}

		/// <summary>
		/// Hashes the list and registers the record. The private constructor below skips
		/// registration so Spawn can build an unregistered probe.
		/// </summary>
		public IfcSurfaceStyleWithTextures(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> textures_1)
			: this(database, id, textures_1, ComputeContentHash(textures_1))
		{
			this.AddToDatabase();
		}

		IfcSurfaceStyleWithTextures(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> textures_1, uint contentHash)
			: base(database, id, contentHash)
		{
			this.Textures = textures_1;
		}

		/// <summary>
		/// Returns the lowest-id record that ExistingIfcId reports as matching, or registers a new
		/// one at the highest id plus one.
		/// </summary>
		public static IfcSurfaceStyleWithTextures Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> textures_1) {
			var contentHash = ComputeContentHash(textures_1);
			var existing = db.ExistingIfcId(new IfcSurfaceStyleWithTextures(null, IfcId.Null, textures_1, contentHash));
			if(existing != null)
				return (IfcSurfaceStyleWithTextures)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			var result = new IfcSurfaceStyleWithTextures(db, new IfcId(db.MaxIfcId() + 1), textures_1, contentHash);
			result.AddToDatabase();
			return result;
		}

		public static (bool, IfcBase) TrySurfaceStyleWithTexturesFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {
			bool success = true;
			string ifcString;
			ifcString = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<ReadOnlyCollection<IfcId>> temptextures_1)) {
				success = false;
				Messages.Handle(Messages.Type.Error ,$"{IfcClassId.IfcSurfaceStyleWithTextures} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {ifcString}");
                // On failure the entry is Null but holds the shared empty collection rather than
                // null.
                temptextures_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);

            }
			// Built through the public constructor, so the record is registered even when success
			// is false.
			return (success, new IfcSurfaceStyleWithTextures(database, id, temptextures_1));
		}

		public override string ToString() {
			return $"{ImportIO.ToIfcString(this.IfcId)}= IFCSURFACESTYLEWITHTEXTURES({ImportIO.ToIfcString(this.Textures)});";
		}

		/// <summary>
		/// Yields each non-null id in list order. An id repeated in the list is yielded as many
		/// times as it appears.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			if (this.Textures.Data == DataEntry.Value && this.Textures.Value != null) {
				foreach(IfcId tempIfcId in this.Textures.Value.Where(id => !id.IsNull)) {
					yield return tempIfcId;
				}
			}
		}

		/// <summary>
		/// Remaps the own id and the whole texture list through map, and registers the copy in
		/// other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var copy_id = this.IfcId.IfcIdCopy(map);
			var textures_1 = this.Textures.IfcIdCopy(map);
			var temp = new IfcSurfaceStyleWithTextures(other, copy_id, textures_1);
		}

		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item) {
			if(item != null) {
				if((item as IfcSurfaceStyleWithTextures) is IfcSurfaceStyleWithTextures src) {
					// The class is sealed, so after the type test the only check is ContentEquals
					// on the two entries.
					return ImportExtensions.ContentEquals(this.Textures, src.Textures);
				}
			}
			return false;
		}

		/// <summary>
		/// The content hash covers only the texture entry.
		/// </summary>
		static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> textures_1) {
			Crc32 crc = new Crc32();
			crc.Add(textures_1);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes the texture list through the database with the addOns map, then the add-ons
		/// recorded for this id.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 crc = new Crc32();
			crc.AddDeepHash(this.Database, this.Textures, addOns);
			var thisAddOns = (addOns?.TryGetValue(this.IfcId, out var addOns_1) ?? false) ? (addOns_1 == null ? null : addOns_1) : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, thisAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Compares the texture lists through the databases, then each side's add-ons looked up by
		/// its own id in its own map.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item == null)
				return false;
			if ((item as IfcSurfaceStyleWithTextures) is not IfcSurfaceStyleWithTextures other)
				return false;
			if(!this.Database.DeepEquals(this.Textures, thisAddOns, other.Database, other.Textures, itemAddOns))
				return false;
			var thisAddOns2 = (thisAddOns?.TryGetValue(this.IfcId, out var addOns_1) ?? false) ? (addOns_1 == null ? null : addOns_1) : null;
			var otherAddOns2 = (itemAddOns?.TryGetValue(other.IfcId, out var addOns_2) ?? false) ? (addOns_2 == null ? null : addOns_2) : null;
			return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOns2, thisAddOns, other.Database, otherAddOns2, itemAddOns, true);
		}
	}
}
