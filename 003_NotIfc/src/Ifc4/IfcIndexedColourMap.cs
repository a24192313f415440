/*
 * Models an indexed colour map that hangs off another item through MappedTo and carries an
 * opacity, a Colours reference and a list of integer indices, deduplicated within an IfcDatabase
 * by a CRC32 content hash. It acts as an add-on: AddOnTo reports MappedTo as its host. When a host
 * is deep-copied, SpawnAddOnTo rebuilds the map against the host's new id and records it in the
 * target's add-on table. For that case DeepHash and DeepEquals skip MappedTo when called for an
 * add-on. Parsing, text output, copying and hashing all use the same four-attribute order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4
{
	public sealed class IfcIndexedColourMap : IfcPresentationItem 
	{
		/// <summary>
		/// Host reference; AddOnTo and ReferencedIfcIds report it only when it is set and not
		/// IfcId.Null.
		/// </summary>
		public readonly Entry<IfcId > MappedTo;
		public readonly Entry<double > Opacity;
		public readonly Entry<IfcId > Colours;
		/// <summary>
		/// Indices are plain integers, not ids, so copying passes them through unchanged and
		/// comparisons use ContentEquals.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<int> > ColourIndex;
		
		public override IfcClassId ClassId() { return IfcClassId.IfcIndexedColourMap; }
		
		/// <summary>
		/// Registers the object in the database immediately after hashing, so the parser and
		/// AddCopyTo do not add it again.
		/// </summary>
		public IfcIndexedColourMap (IfcDatabase database, IfcId id,     Entry<IfcId > mappedTo_1, Entry<double > opacity_2, Entry<IfcId > colours_3, Entry<ReadOnlyCollection<int> > colourIndex_4)
			: this(database, id, mappedTo_1, opacity_2, colours_3, colourIndex_4, ComputeContentHash( mappedTo_1, opacity_2, colours_3, colourIndex_4)) {
			AddToDatabase();
		}
		/// <summary>
		/// Does not register; the base receives only the database, id and hash, and probe objects
		/// with a null database are built through this constructor.
		/// </summary>
		private IfcIndexedColourMap (IfcDatabase database, IfcId id,     Entry<IfcId > mappedTo_1, Entry<double > opacity_2, Entry<IfcId > colours_3, Entry<ReadOnlyCollection<int> > colourIndex_4, uint contentHash)
			: base(database, id, contentHash) {
			MappedTo = mappedTo_1;
			Opacity = opacity_2;
			Colours = colours_3;
			ColourIndex = colourIndex_4;
		}

		
		/// <summary>
		/// Reuses the lowest-id candidate that ExistingIfcId reports for the same content.
		/// Otherwise it allocates MaxIfcId()+1, e.g. 41 gives 42. SpawnAddOnTo relies on this to
		/// avoid duplicating a map already present in the target.
		/// </summary>
		public static IfcIndexedColourMap Spawn (IfcDatabase db, 
			  Entry<IfcId > mappedTo_1, Entry<double > opacity_2, Entry<IfcId > colours_3, Entry<ReadOnlyCollection<int> > colourIndex_4) {
			uint contentHash = ComputeContentHash(mappedTo_1, opacity_2, colours_3, colourIndex_4);
			var existing = db.ExistingIfcId(new IfcIndexedColourMap(  null, IfcId.Null, mappedTo_1, opacity_2, colours_3, colourIndex_4, contentHash));
			if (existing != null) 
				return (IfcIndexedColourMap)db.GetObject(new IfcId( existing.Select(x => x.Id).Min()));
			var result = new IfcIndexedColourMap(db, new IfcId(db.MaxIfcId() + 1), mappedTo_1, opacity_2, colours_3, colourIndex_4, contentHash);
			result.AddToDatabase();
			return result;
		}

		/// <summary>
		/// Reads four attributes by position with "$" for missing ones; each failed parse logs an
		/// error, clears ok and substitutes a Null entry, and the object is still created and
		/// registered.
		/// </summary>
		public static (bool, IfcBase) TryIndexedColourMapFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data) {
			string dataStr;  bool ok = true;
			dataStr = (0 < data.Count ? data[0] : "$");
			if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId > mappedTo_1))  {
				ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcIndexedColourMap " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataStr);
				mappedTo_1 = new Entry<IfcId >(DataEntry.Null, IfcId.Null);
			}
			dataStr = (1 < data.Count ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(dataStr, out Entry<double > opacity_2))  {
				ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcIndexedColourMap " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataStr);
				opacity_2 = new Entry<double >(DataEntry.Null, default);
			}
			dataStr = (2 < data.Count ? data[2] : "$");
			if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId > colours_3))  {
				ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcIndexedColourMap " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataStr);
				colours_3 = new Entry<IfcId >(DataEntry.Null, IfcId.Null);
			}
			dataStr = (3 < data.Count ? data[3] : "$");
			if (!ImportIO.TryFromIfcString(dataStr, out Entry<ReadOnlyCollection<int> > colourIndex_4))  {
				ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcIndexedColourMap " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + dataStr);
				// The fallback uses an empty integer collection, so ColourIndex never carries a
				// null collection.
				colourIndex_4 = new Entry<ReadOnlyCollection<int> >(DataEntry.Null, ImportIO.EmptyInt32Collection);
			}
			return (ok, new IfcIndexedColourMap(database, id, mappedTo_1, opacity_2, colours_3, colourIndex_4));
		}
		    
		/// <summary>
		/// All four attributes go through plain ToIfcString, which, unlike the texture's select
		/// attributes, is not given the database.
		/// </summary>
		public override string ToString() {
		    return this.IfcId.ToIfcString() + "= IFCINDEXEDCOLOURMAP(" + 
				      ImportIO.ToIfcString( MappedTo )  + "," + 
				      ImportIO.ToIfcString( Opacity )  + "," + 
				      ImportIO.ToIfcString( Colours )  + "," + 
				      ImportIO.ToIfcString( ColourIndex )  + ");";
		}
		
		/// <summary>
		/// Reports MappedTo and then Colours, each only when set and not IfcId.Null; Opacity and
		/// ColourIndex hold no ids.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			if (MappedTo.Data == DataEntry.Value) {
				IfcId x = MappedTo.Value;
				if (!x.IsNull)
					yield return MappedTo.Value;
			}
			if (Colours.Data == DataEntry.Value) {
				IfcId x = Colours.Value;
				if (!x.IsNull)
					yield return Colours.Value;
			}
		}
		
		/// <summary>
		/// Only MappedTo and Colours are translated through map; Opacity and ColourIndex are copied
		/// as they are.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId > map, IfcDatabase other)  {
			var cId = IfcId.IfcIdCopy(map);
			var cMappedTo_1 = MappedTo.IfcIdCopy(map);
			var cColours_3 = Colours.IfcIdCopy(map);
			 new IfcIndexedColourMap (other, cId,  cMappedTo_1,  Opacity , cColours_3,  ColourIndex);
		}
		
		/// <summary>
		/// Skips ids that are already mapped. Otherwise it spawns both references first, then
		/// reuses the first candidate in ascending id order that is deep-equal, or creates a new
		/// object. Any add-ons of its own are then copied onto the new id.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
			if (!map.ContainsKey(this.IfcId)) {
				Entry<IfcId> cMappedTo_1 = MappedTo.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> cColours_3 = Colours.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				uint contentHash = ComputeContentHash( cMappedTo_1, Opacity, cColours_3, ColourIndex);
				IfcIndexedColourMap cpy;
				var existing = target.ExistingIfcId(new IfcIndexedColourMap(  null, IfcId.Null, cMappedTo_1, Opacity, cColours_3, ColourIndex, contentHash));
				if (existing != null) {
					foreach(var id in existing.OrderBy(x => x.Id)) {
						var x = (IfcIndexedColourMap)target.GetObject(id);
						if (this.DeepEquals(thisAddOns, x, targetAddOns, false)) {
							map.Add(this.IfcId, id);
							return;
						}
					}
				}
				cpy = new IfcIndexedColourMap(target, new IfcId(target.MaxIfcId() + 1), cMappedTo_1, Opacity, cColours_3, ColourIndex, contentHash);
				cpy.AddToDatabase();
				map.Add(this.IfcId, cpy.IfcId);
				if (thisAddOns.TryGetValue(this.IfcId, out var addOnIds) && addOnIds != null) {
					foreach(var x in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null)) 
						x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, cpy.IfcId);
				}
			}
		}

		/// <summary>
		/// Runs when the host has been copied to hookId. MappedTo is replaced by hookId rather than
		/// spawned, Colours is spawned normally, and Spawn reuses or creates the map in target. The
		/// result is appended to hookId's list in targetAddOns, and a new list is created when
		/// hookId has none.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
			if (!map.ContainsKey(this.IfcId)) {
				var cMappedTo_1 = new Entry<IfcId>(DataEntry.Value, hookId);
				var cColours_3 = Colours.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var repl = IfcIndexedColourMap.Spawn(target, cMappedTo_1, Opacity, cColours_3, ColourIndex);
				map.Add(this.IfcId, repl.IfcId);
				if (targetAddOns.TryGetValue(hookId, out var addOns))
					addOns.Add(repl.IfcId);
				else
					targetAddOns.Add(hookId, new List<IfcId> { repl.IfcId } );
			}
		}
		
		public override bool SameData(IIfcBase item) { return this.SameContent(item); }
		
		/// <summary>
		/// Entries are compared as stored, so MappedTo and Colours match only by identical ids;
		/// ColourIndex is compared by content.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item == null) return false;
			var x = item as IfcIndexedColourMap;
			if (x == null) return false;
			if (this.MappedTo != x.MappedTo) return false;
			if (this.Opacity != x.Opacity) return false;
			if (this.Colours != x.Colours) return false;
			if (!this.ColourIndex.ContentEquals(x.ColourIndex)) return false;
			return true;
		} 
		
		/// <summary>
		/// Hashes the four entries in declaration order and returns Inverse as the stored content
		/// hash.
		/// </summary>
		private static uint ComputeContentHash ( 
			Entry<IfcId > mappedTo_1, Entry<double > opacity_2, Entry<IfcId > colours_3, Entry<ReadOnlyCollection<int> > colourIndex_4) {
			var hash = new Obtevia.Crc32();
			hash.Add(mappedTo_1);
			hash.Add(opacity_2);
			hash.Add(colours_3);
			hash.Add(colourIndex_4);	
			return hash.Inverse;
		}
		
		        		        
		/// <summary>
		/// Names MappedTo as the single host when it holds a non-null id, otherwise no host; deep
		/// copies use this to attach the map to its host.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
		    if (MappedTo.Data == DataEntry.Value) {
				IfcId v = MappedTo.Value;
				if (!v.IsNull) {
					IEnumerable<IfcId> result = new IfcId[] { MappedTo.Value };
					return result;
				}
			}
			return Enumerable.Empty<IfcId>();
		}
		
		/// <summary>
		/// With callAsAddOn true, MappedTo is left out, so a map reached through its host's add-on
		/// list hashes independently of the host id it points back to. Two otherwise equal maps on
		/// differently numbered hosts then hash alike. ColourIndex is hashed as stored.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var hash = new Obtevia.Crc32();
			if (!callAsAddOn)
				hash.AddDeepHash(Database, MappedTo, addOns);
			hash.Add(Opacity);
			hash.AddDeepHash(Database, Colours, addOns);
			hash.Add(ColourIndex);
			List<IfcId> itemAddons = (addOns != null && addOns.TryGetValue(this.IfcId, out var ao)) ? ao : null;
			hash.Add(Database.DeepHashExpressSet(itemAddons, addOns, true));
			return hash.Inverse;
		}
		/// <summary>
		/// Follows the same rules as DeepHash: MappedTo is compared only when callAsAddOn is false,
		/// Opacity by value, Colours across both databases, ColourIndex by content, and the two
		/// add-on lists last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			var x = item as IfcIndexedColourMap;
			if (x == null) return false;
			if (!callAsAddOn && !Database.DeepEquals(MappedTo, thisAddOns, x.Database, x.MappedTo, itemAddOns)) return false;
			if (Opacity != x.Opacity) return false;
			if (!Database.DeepEquals(Colours, thisAddOns, x.Database, x.Colours, itemAddOns)) return false;
			if (!ColourIndex.ContentEquals(x.ColourIndex)) return false;
			List<IfcId> thisItemAddons = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisAo)) ? thisAo : null;
			List<IfcId> xItemAddons = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var xAo)) ? xAo : null;
			return Database.DeepEqualsExpressSet(thisItemAddons, thisAddOns, x.Database, xItemAddons, itemAddOns, true);
		}
	}
}
