/*
 * Models an image texture holding two repeat flags, three attributes handed to the base type
 * (Mode, TextureTransform, Parameter) and its own URLReference, and keeps instances deduplicated
 * inside an IfcDatabase by a CRC32 content hash. Objects enter a database either through the
 * public constructor, used by the parser and AddCopyTo, or through Spawn and SpawnDeepCopyTo,
 * which first probe for an object with the same hash before allocating id MaxIfcId()+1. ToString
 * writes the six attributes in the same order the parser reads them. SameContent compares stored
 * ids, while DeepHash and DeepEquals follow references into the database and also cover the item's
 * add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4
{
	public sealed class IfcImageTexture : IfcSurfaceTexture 
	{
		/// <summary>
		/// Reference stored as an id; ReferencedIfcIds reports it only when the entry holds a value
		/// that is not IfcId.Null.
		/// </summary>
		public readonly Entry<IfcId > URLReference;
		
		public override IfcClassId ClassId() { return IfcClassId.IfcImageTexture; }
		
		/// <summary>
		/// Registers the object in the database right after hashing its content, so any call with a
		/// live database adds a new entity; the parser and AddCopyTo rely on this and discard or
		/// return the object without adding it again.
		/// </summary>
		public IfcImageTexture (IfcDatabase database, IfcId id,     Entry<bool > repeatS_1, Entry<bool > repeatT_2, Entry<IfcId > mode_3, Entry<IfcId > textureTransform_4, Entry<ReadOnlyCollection<IfcId> > parameter_5, Entry<IfcId > uRLReference_6)
			: this(database, id, repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, uRLReference_6, ComputeContentHash( repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, uRLReference_6)) {
			AddToDatabase();
		}
		/// <summary>
		/// Stores the fields without registering; Spawn and SpawnDeepCopyTo build probe objects
		/// through it with a null database and IfcId.Null, so they can query for duplicates before
		/// any id is assigned.
		/// </summary>
		private IfcImageTexture (IfcDatabase database, IfcId id,     Entry<bool > repeatS_1, Entry<bool > repeatT_2, Entry<IfcId > mode_3, Entry<IfcId > textureTransform_4, Entry<ReadOnlyCollection<IfcId> > parameter_5, Entry<IfcId > uRLReference_6, uint contentHash)
			: base(database, id, repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, contentHash) {
			URLReference = uRLReference_6;
		}

		
		/// <summary>
		/// Returns an existing equal object instead of creating a duplicate: when ExistingIfcId
		/// yields candidates, the one with the smallest id wins, e.g. candidates 17 and 9 give 9.
		/// </summary>
		public static IfcImageTexture Spawn (IfcDatabase db, 
			  Entry<bool > repeatS_1, Entry<bool > repeatT_2, Entry<IfcId > mode_3, Entry<IfcId > textureTransform_4, Entry<ReadOnlyCollection<IfcId> > parameter_5, Entry<IfcId > uRLReference_6) {
			uint contentHash = ComputeContentHash(repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, uRLReference_6);
			var existing = db.ExistingIfcId(new IfcImageTexture(  null, IfcId.Null, repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, uRLReference_6, contentHash));
			if (existing != null) 
				return (IfcImageTexture)db.GetObject(new IfcId( existing.Select(x => x.Id).Min()));
			// New ids are one past the current maximum, e.g. a MaxIfcId() of 41 gives 42;
			// AddToDatabase is called explicitly because the private constructor does not
			// register.
			var result = new IfcImageTexture(db, new IfcId(db.MaxIfcId() + 1), repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, uRLReference_6, contentHash);
			result.AddToDatabase();
			return result;
		}

		/// <summary>
		/// Reads the six attributes by position; a missing position is read as "$", and a failed
		/// parse logs an error, clears ok and falls back to a Null entry, so an object is still
		/// built and registered even when ok is false.
		/// </summary>
		public static (bool, IfcBase) TryImageTextureFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data) {
			string dataStr;  bool ok = true;
			dataStr = (0 < data.Count ? data[0] : "$");
			if (!ImportIO.TryFromIfcString(dataStr, out Entry<bool> repeatS_1))  {
				ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcImageTexture " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + dataStr);
				repeatS_1 = new Entry<bool>(DataEntry.Null, default);
			}
			dataStr = (1 < data.Count ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(dataStr, out Entry<bool> repeatT_2))  {
				ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcImageTexture " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + dataStr);
				repeatT_2 = new Entry<bool>(DataEntry.Null, default);
			}
			dataStr = (2 < data.Count ? data[2] : "$");
			if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId > mode_3))  {
				ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcImageTexture " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataStr);
				mode_3 = new Entry<IfcId >(DataEntry.Null, IfcId.Null);
			}
			dataStr = (3 < data.Count ? data[3] : "$");
			if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId > textureTransform_4))  {
				ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcImageTexture " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataStr);
				textureTransform_4 = new Entry<IfcId >(DataEntry.Null, IfcId.Null);
			}
			dataStr = (4 < data.Count ? data[4] : "$");
			if (!ImportIO.TryFromIfcString(dataStr, out Entry<ReadOnlyCollection<IfcId> > parameter_5))  {
				ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcImageTexture " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataStr);
				// The fallback carries an empty collection rather than null, so the entry always
				// holds a collection.
				parameter_5 = new Entry<ReadOnlyCollection<IfcId> >(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			dataStr = (5 < data.Count ? data[5] : "$");
			if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId > uRLReference_6))  {
				ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcImageTexture " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataStr);
				uRLReference_6 = new Entry<IfcId >(DataEntry.Null, IfcId.Null);
			}
			return (ok, new IfcImageTexture(database, id, repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, uRLReference_6));
		}
		    
		/// <summary>
		/// Emits the id string, "= IFCIMAGETEXTURE(" and the attributes in the parser's order;
		/// Mode, Parameter and URLReference go through SelectToIfcString, which is given the
		/// database, while the flags and TextureTransform use plain ToIfcString.
		/// </summary>
		public override string ToString() {
		    return this.IfcId.ToIfcString() + "= IFCIMAGETEXTURE(" + 
				      ImportIO.ToIfcString( RepeatS )  + "," + 
				      ImportIO.ToIfcString( RepeatT )  + "," + 
				      ImportIO.SelectToIfcString( Mode , Database)  + "," + 
				      ImportIO.ToIfcString( TextureTransform )  + "," + 
				      ImportIO.SelectToIfcString( Parameter , Database)  + "," + 
				      ImportIO.SelectToIfcString( URLReference , Database)  + ");";
		}
		
		/// <summary>
		/// Yields the base type's references first and appends URLReference only when it is set and
		/// not IfcId.Null.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
		    foreach (var item in base.ReferencedIfcIds()) 
		        yield return item;
		    if (URLReference.Data == DataEntry.Value) {
				IfcId x = URLReference.Value;
				if (!x.IsNull)
					yield return URLReference.Value;
			}
		}
		
		/// <summary>
		/// Rebuilds the object in other with every reference translated through map and the flags
		/// copied unchanged; the public constructor registers the copy, so nothing needs to be
		/// returned.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId > map, IfcDatabase other)  {
			var cId = IfcId.IfcIdCopy(map);
			var cMode_3 = Mode.IfcIdCopy(map);
			var cTextureTransform_4 = TextureTransform.IfcIdCopy(map);
			var cParameter_5 = Parameter.IfcIdCopy(map);
			var cURLReference_6 = URLReference.IfcIdCopy(map);
			 new IfcImageTexture (other, cId,  RepeatS , RepeatT , cMode_3,  cTextureTransform_4,  cParameter_5,  cURLReference_6);
		}
		
		/// <summary>
		/// Does nothing when this id is already mapped, so an object reached through several
		/// references is copied once. References are spawned first, so the content hash and the
		/// duplicate probe are built from ids that exist in target.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
			if (!map.ContainsKey(this.IfcId)) {
				Entry<IfcId> cMode_3 = Mode.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> cTextureTransform_4 = TextureTransform.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> cParameter_5 = Parameter.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> cURLReference_6 = URLReference.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				uint contentHash = ComputeContentHash( RepeatS, RepeatT, cMode_3, cTextureTransform_4, cParameter_5, cURLReference_6);
				IfcImageTexture cpy;
				var existing = target.ExistingIfcId(new IfcImageTexture(  null, IfcId.Null, RepeatS, RepeatT, cMode_3, cTextureTransform_4, cParameter_5, cURLReference_6, contentHash));
				if (existing != null) {
					// Candidates are tried in ascending id order and the first deep-equal one is
					// reused, so a mere hash match with different structure is not mapped.
					foreach(var id in existing.OrderBy(x => x.Id)) {
						var x = (IfcImageTexture)target.GetObject(id);
						if (this.DeepEquals(thisAddOns, x, targetAddOns, false)) {
							map.Add(this.IfcId, id);
							return;
						}
					}
				}
				cpy = new IfcImageTexture(target, new IfcId(target.MaxIfcId() + 1), RepeatS, RepeatT, cMode_3, cTextureTransform_4, cParameter_5, cURLReference_6, contentHash);
				cpy.AddToDatabase();
				map.Add(this.IfcId, cpy.IfcId);
				// Add-ons recorded under the source id are fetched from the source database, ids
				// that resolve to null are skipped, and each remaining add-on is asked to attach
				// itself to the copy's new id.
				if (thisAddOns.TryGetValue(this.IfcId, out var addOnIds) && addOnIds != null) {
					foreach(var x in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null)) 
						x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, cpy.IfcId);
				}
			}
		}

		/// <summary>
		/// Empty body: reaching an image texture as an add-on copies nothing.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
		}

		public override bool SameData(IIfcBase item) { return this.SameContent(item); }
		
		/// <summary>
		/// Entries are compared as stored, so references match only by identical ids; Parameter is
		/// compared with ContentEquals because its value is a collection.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item == null) return false;
			var x = item as IfcImageTexture;
			if (x == null) return false;
			if (this.RepeatS != x.RepeatS) return false;
			if (this.RepeatT != x.RepeatT) return false;
			if (this.Mode != x.Mode) return false;
			if (this.TextureTransform != x.TextureTransform) return false;
			if (!this.Parameter.ContentEquals(x.Parameter)) return false;
			if (this.URLReference != x.URLReference) return false;
			return true;
		} 
		
		/// <summary>
		/// Feeds the six entries in declaration order and returns Inverse, the value stored with
		/// the object and used by the duplicate probes in Spawn and SpawnDeepCopyTo.
		/// </summary>
		private static uint ComputeContentHash ( 
			Entry<bool > repeatS_1, Entry<bool > repeatT_2, Entry<IfcId > mode_3, Entry<IfcId > textureTransform_4, Entry<ReadOnlyCollection<IfcId> > parameter_5, Entry<IfcId > uRLReference_6) {
			var hash = new Obtevia.Crc32();
			hash.Add(repeatS_1);
			hash.Add(repeatT_2);
			hash.Add(mode_3);
			hash.Add(textureTransform_4);
			hash.Add(parameter_5);
			hash.Add(uRLReference_6);	
			return hash.Inverse;
		}
		
		        		        
		/// <summary>
		/// Returns nothing, so an image texture is never listed as an add-on of another item.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		
		/// <summary>
		/// Flags are hashed as stored, while each reference contributes the deep hash of what it
		/// points to, and the deep hash of this item's add-on list is mixed in last. Equal
		/// structures can therefore hash alike even when their ids differ.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var hash = new Obtevia.Crc32();
			hash.Add(RepeatS);
			hash.Add(RepeatT);
			hash.AddDeepHash(Database, Mode, addOns);
			hash.AddDeepHash(Database, TextureTransform, addOns);
			hash.AddDeepHash(Database, Parameter, addOns);
			hash.AddDeepHash(Database, URLReference, addOns);
			List<IfcId> itemAddons = (addOns != null && addOns.TryGetValue(this.IfcId, out var ao)) ? ao : null;
			hash.Add(Database.DeepHashExpressSet(itemAddons, addOns, true));
			return hash.Inverse;
		}
		/// <summary>
		/// Mirrors DeepHash field for field: flags by value, references through Database.DeepEquals
		/// across the two databases, and finally the two add-on lists, either of which is null when
		/// that item has no entry.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			var x = item as IfcImageTexture;
			if (x == null) return false;
			if (RepeatS != x.RepeatS) return false;
			if (RepeatT != x.RepeatT) return false;
			if (!Database.DeepEquals(Mode, thisAddOns, x.Database, x.Mode, itemAddOns)) return false;
			if (!Database.DeepEquals(TextureTransform, thisAddOns, x.Database, x.TextureTransform, itemAddOns)) return false;
			if (!Database.DeepEquals(Parameter, thisAddOns, x.Database, x.Parameter, itemAddOns)) return false;
			if (!Database.DeepEquals(URLReference, thisAddOns, x.Database, x.URLReference, itemAddOns)) return false;
			List<IfcId> thisItemAddons = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisAo)) ? thisAo : null;
			List<IfcId> xItemAddons = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var xAo)) ? xAo : null;
			return Database.DeepEqualsExpressSet(thisItemAddons, thisAddOns, x.Database, xItemAddons, itemAddOns, true);
		}
	}
}
