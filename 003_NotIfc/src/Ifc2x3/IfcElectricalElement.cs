/*
 * Defines an electrical element record that adds no fields of its own to the inherited element
 * fields and plugs into the database's build, parse, copy and compare routines. The public
 * constructor hashes every field except GlobalId and OwnerHistory and then registers the object.
 * Spawn, the string parser and AddCopyTo all create objects through that constructor. SameContent,
 * ComputeContentHash, DeepHash and DeepEquals cover the same six fields in the same order, so a
 * field change in one must be mirrored in the others.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc2x3 {
	public sealed class IfcElectricalElement : IfcElement {
		// Type safety in case cast is ever needed
		public override IfcClassId ClassId() { return IfcClassId.IfcElectricalElement; }
		// Create class manually
		public IfcElectricalElement( IfcDatabase database, IfcId id
			, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8 )
			: this( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8) ) {
			// By this point the chained constructor has passed all fields and the precomputed hash
			// to the base, so the object is complete when it is added to the database.
			AddToDatabase();
		}
		// Copy constructor for internal use
		private IfcElectricalElement( IfcDatabase database, IfcId id
			, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash )
			: base( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash ) {
		}
		// Safe allocation
		public static new IfcElectricalElement Spawn( IfcDatabase db
			, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8 ) {
			// A GlobalId already known to db throws before any id is allocated.
			if ( db.GetIfcIdForGuid( globalId_1 ).HasValue ) throw new Exception( "IfcElectricalElement.Spawn : database already contains guid " + globalId_1.IfcGuid );
			// The id is the database maximum plus one, e.g. a maximum of 100 gives #101.
			return new IfcElectricalElement( db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8 );
		}
		// Re-create class from data in IFC string representation
		// Data format: GlobalId,OwnerHistory,Name,Description,ObjectType,ObjectPlacement,Representation,Tag
		public static (bool success, IfcBase newObject) TryElectricalElementFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data ) {
			// Turns false on any failed field, but every field is still parsed and warned about.
			bool success = true;
			string iok;
			// Index 0 is the GlobalId, supplied already parsed, so fields start at 1; an index
			// past the end of data is read as "$", e.g. a 6-item list parses Representation and
			// Tag from "$".
			iok = 1 < data.Count ? data[1] : "$";
			if ( !iok.TryFromIfcString(out Entry<IfcId> ownerHistory_2) ) {
				success = false;
				Messages.Handle( Messages.Type.Warning, "IfcElectricalElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + iok );
				// Failed fields fall back to a Null-state Entry with IfcId.Null, so the
				// constructor still gets a full argument list.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			iok = 2 < data.Count ? data[2] : "$";
			if ( !iok.TryFromIfcString(out Entry<IfcId> name_3) ) {
				success = false;
				Messages.Handle( Messages.Type.Warning, "IfcElectricalElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + iok );
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			iok = 3 < data.Count ? data[3] : "$";
			if ( !iok.TryFromIfcString(out Entry<IfcId> description_4) ) {
				success = false;
				Messages.Handle( Messages.Type.Warning, "IfcElectricalElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + iok );
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			iok = 4 < data.Count ? data[4] : "$";
			if ( !iok.TryFromIfcString(out Entry<IfcId> objectType_5) ) {
				success = false;
				Messages.Handle( Messages.Type.Warning, "IfcElectricalElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + iok );
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			iok = 5 < data.Count ? data[5] : "$";
			if ( !iok.TryFromIfcString(out Entry<IfcId> objectPlacement_6) ) {
				success = false;
				Messages.Handle( Messages.Type.Warning, "IfcElectricalElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + iok );
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			iok = 6 < data.Count ? data[6] : "$";
			if ( !iok.TryFromIfcString(out Entry<IfcId> representation_7) ) {
				success = false;
				Messages.Handle( Messages.Type.Warning, "IfcElectricalElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + iok );
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			iok = 7 < data.Count ? data[7] : "$";
			if ( !iok.TryFromIfcString(out Entry<IfcId> tag_8) ) {
				success = false;
				Messages.Handle( Messages.Type.Warning, "IfcElectricalElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + iok );
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// Returns the object even when success is false, and the public constructor has
			// already added it to the database.
			return ( success: success, newObject: new IfcElectricalElement( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8 ) );
		}
		// Convenient string representation
		public override string ToString() {
			// ObjectPlacement and Representation are written with plain ToIfcString, while the
			// other optional fields go through SelectToIfcString with Database.
			return IfcId.ToIfcString() + "= IFCELECTRICALELEMENT("
				+ global::ImportIO.ToIfcString(GlobalId) + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString( Database ) + "," + Description.SelectToIfcString( Database ) + "," + ObjectType.SelectToIfcString( Database ) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString( Database ) + ");";
		}
		// Referenced ifc ids
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			// There are no extra fields here, so the base class's referenced ids are returned as
			// they are.
			return base.ReferencedIfcIds();
		}
		// Add a copy to the other database. If possible map referenced ifc ids
		public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other ) {
			// Every id field, the object's own id included, goes through IfcIdCopy with the map;
			// GlobalId is copied unchanged, and the public constructor registers the copy in
			// other.
			var copy_0 = IfcId.IfcIdCopy(map);
			var copy_2 = OwnerHistory.IfcIdCopy(map);
			var copy_3 = Name.IfcIdCopy(map);
			var copy_4 = Description.IfcIdCopy(map);
			var copy_5 = ObjectType.IfcIdCopy(map);
			var copy_6 = ObjectPlacement.IfcIdCopy(map);
			var copy_7 = Representation.IfcIdCopy(map);
			var copy_8 = Tag.IfcIdCopy(map);
			new IfcElectricalElement( other, copy_0, GlobalId, copy_2, copy_3, copy_4, copy_5, copy_6, copy_7, copy_8 );
		}
		// Same data values. Note that xyz.same(otherxyz) is expected to return false if expression types don't match
		public override bool SameData(IIfcBase item) {
			if ( item == null ) return false;
			IfcElectricalElement typed = item as IfcElectricalElement;
			if ( typed == null ) return false;
			// GlobalId and OwnerHistory are compared here because SameContent and the content hash
			// both leave them out.
			if ( GlobalId != typed.GlobalId ) return false;
			if ( OwnerHistory != typed.OwnerHistory ) return false;
			return SameContent( typed );
		}
		// Same except for id and owner history
		public override bool SameContent(IIfcBase item) {
			if ( item == null ) return false;
			IfcElectricalElement typed = item as IfcElectricalElement;
			if ( typed == null ) return false;
			if ( Name != typed.Name ) return false;
			if ( Description != typed.Description ) return false;
			if ( ObjectType != typed.ObjectType ) return false;
			if ( ObjectPlacement != typed.ObjectPlacement ) return false;
			if ( Representation != typed.Representation ) return false;
			// All six fields use plain equality, matching the plain ImportIO.Add calls in
			// ComputeContentHash.
			return Tag == typed.Tag;
		}
		// Compute content hash
		private static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8 ) {
			// The field order is fixed; reordering these calls changes the CRC, so hashes computed
			// before and after such a change would no longer match.
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, objectPlacement_6);
			ImportIO.Add(crc, representation_7);
			ImportIO.Add(crc, tag_8);
			return crc.Inverse;
		}
		/// <summary>
		/// Yields an empty sequence for this class.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
			// Override in definition to implement
			return Enumerable.Empty<IfcId>();
		}
		// Find deep hash code
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			// Covers the same six fields as the content hash, but each is hashed through Database
			// and the addOns map rather than by its raw id.
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			// A null addOns map, or one without this id, leaves moreAddOns null, and that null
			// list is what the set hash receives.
			List<IfcId> moreAddOns = addOns?.TryGetValue(IfcId, out var vl) == true ? vl : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, moreAddOns, addOns, true));
			return crc.Inverse;
		}
		// Find whether deep values are the same
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if ( item == null ) return false;
			IfcElectricalElement typed = item as IfcElectricalElement;
			if ( typed == null ) return false;
			// Each side resolves its references in its own database with its own add-on map, so
			// the two elements may come from different databases; the first differing field
			// returns false.
			if ( !ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typed.Database, typed.Name, itemAddOns) ) return false;
			if ( !ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typed.Database, typed.Description, itemAddOns) ) return false;
			if ( !ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, typed.Database, typed.ObjectType, itemAddOns) ) return false;
			if ( !ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, typed.Database, typed.ObjectPlacement, itemAddOns) ) return false;
			if ( !ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, typed.Database, typed.Representation, itemAddOns) ) return false;
			if ( !ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, typed.Database, typed.Tag, itemAddOns) ) return false;
			// Each side's add-on list is found under its own IfcId and is null when absent; the
			// two lists are then compared with the set comparison.
			List<IfcId> thisMoreAddOns = thisAddOns?.TryGetValue(IfcId, out var vl) == true ? vl : null;
			List<IfcId> itemMoreAddOns = itemAddOns?.TryGetValue(typed.IfcId, out var ivl) == true ? ivl : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisMoreAddOns, thisAddOns, typed.Database, itemMoreAddOns, itemAddOns, true);
		}
	}
}
