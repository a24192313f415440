/*
 * Defines an electric appliance type record that adds one enumerated predefined type to the
 * inherited flow terminal type fields and plugs into the database's build, parse, copy and compare
 * routines. Objects enter a database through the public constructor, which computes a content hash
 * from every field except GlobalId and OwnerHistory and then registers the object. Spawn, the
 * string parser and AddCopyTo all create objects through that constructor. SameContent,
 * ComputeContentHash, DeepHash and DeepEquals cover the same fields in the same order and use the
 * set variants for HasPropertySets, so a change to one must be mirrored in the others.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc2x3 {
	public sealed class IfcElectricApplianceType : IfcFlowTerminalType {
		/// <summary>
		/// An Entry pairs a DataEntry state with a value; the parse fallback stores DataEntry.Null
		/// with IfcElectricApplianceTypeEnum.NULL. It holds no ids, which is why ReferencedIfcIds
		/// and AddCopyTo pass it through untouched.
		/// </summary>
		public readonly Entry<IfcElectricApplianceTypeEnum> PredefinedType;
		// Type safety in case cast is ever needed
		public override IfcClassId ClassId() { return IfcClassId.IfcElectricApplianceType; }
		// Create class manually
		public IfcElectricApplianceType( IfcDatabase database, IfcId id
			, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricApplianceTypeEnum> predefinedType_10 )
			: this( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10) ) {
			// ComputeContentHash ran in the argument list before construction, and the chained
			// constructor has already set the base fields and PredefinedType, so the object is
			// complete when it is registered.
			AddToDatabase();
		}
		// Copy constructor for internal use
		private IfcElectricApplianceType( IfcDatabase database, IfcId id
			, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricApplianceTypeEnum> predefinedType_10, uint contentHash )
			: base( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash ) {
			// Only the public constructor calls AddToDatabase, and it does so after this
			// assignment.
			PredefinedType = predefinedType_10;
		}
		// Safe allocation
		public static new IfcElectricApplianceType Spawn( IfcDatabase db
			, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricApplianceTypeEnum> predefinedType_10 ) {
			// Rejects a GlobalId that already maps to an id in db, throwing a plain Exception that
			// names the guid; nothing is created in that case.
			if ( db.GetIfcIdForGuid( globalId_1 ).HasValue ) throw new Exception( "IfcElectricApplianceType.Spawn : database already contains guid " + globalId_1.IfcGuid );
			// The new id is one above the database's current maximum, e.g. a maximum of 41 yields
			// #42; the public constructor then adds the object to db.
			return new IfcElectricApplianceType( db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 );
		}
		// Re-create class from data in IFC string representation
		// Data format: GlobalId,OwnerHistory,Name,Description,ApplicableOccurrence,HasPropertySets,RepresentationMaps,Tag,ElementType,PredefinedType
		public static (bool success, IfcBase newObject) TryElectricApplianceTypeFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data ) {
			// Stays true only if every field parses; a failure flips it, but parsing continues so
			// every bad field gets its own warning.
			bool success = true;
			string iok;
			// data[0] holds the GlobalId, already parsed into globalId_1, so reading starts at
			// index 1; a field past the end of a short list is read as "$", the STEP unset marker,
			// e.g. a 9-item list leaves PredefinedType at index 9 parsed from "$".
			iok = 1 < data.Count ? data[1] : "$";
			if ( !iok.TryFromIfcString(out Entry<IfcId> ownerHistory_2) ) {
				success = false;
				Messages.Handle( Messages.Type.Warning, "IfcElectricApplianceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + iok );
				// The fallback keeps the object buildable: the field becomes an Entry in the Null
				// state holding IfcId.Null.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			iok = 2 < data.Count ? data[2] : "$";
			if ( !iok.TryFromIfcString(out Entry<IfcId> name_3) ) {
				success = false;
				Messages.Handle( Messages.Type.Warning, "IfcElectricApplianceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + iok );
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			iok = 3 < data.Count ? data[3] : "$";
			if ( !iok.TryFromIfcString(out Entry<IfcId> description_4) ) {
				success = false;
				Messages.Handle( Messages.Type.Warning, "IfcElectricApplianceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + iok );
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			iok = 4 < data.Count ? data[4] : "$";
			if ( !iok.TryFromIfcString(out Entry<IfcId> applicableOccurrence_5) ) {
				success = false;
				Messages.Handle( Messages.Type.Warning, "IfcElectricApplianceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + iok );
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			iok = 5 < data.Count ? data[5] : "$";
			if ( !iok.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6) ) {
				success = false;
				Messages.Handle( Messages.Type.Warning, "IfcElectricApplianceType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + iok );
				// Collection fields fall back to a Null entry holding
				// ImportIO.EmptyIfcIdCollection rather than a null reference.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			iok = 6 < data.Count ? data[6] : "$";
			if ( !iok.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> representationMaps_7) ) {
				success = false;
				Messages.Handle( Messages.Type.Warning, "IfcElectricApplianceType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + iok );
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			iok = 7 < data.Count ? data[7] : "$";
			if ( !iok.TryFromIfcString(out Entry<IfcId> tag_8) ) {
				success = false;
				Messages.Handle( Messages.Type.Warning, "IfcElectricApplianceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + iok );
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			iok = 8 < data.Count ? data[8] : "$";
			if ( !iok.TryFromIfcString(out Entry<IfcId> elementType_9) ) {
				success = false;
				Messages.Handle( Messages.Type.Warning, "IfcElectricApplianceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + iok );
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			iok = 9 < data.Count ? data[9] : "$";
			if ( !iok.TryFromIfcString(out Entry<IfcElectricApplianceTypeEnum> predefinedType_10) ) {
				success = false;
				Messages.Handle( Messages.Type.Warning, "IfcElectricApplianceType " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcElectricApplianceTypeEnum> from " + iok );
				predefinedType_10 = new Entry<IfcElectricApplianceTypeEnum>(DataEntry.Null, IfcElectricApplianceTypeEnum.NULL);
			}
			// The object is built even when success is false, with Null entries for unparsed
			// fields, and the public constructor adds it to the database either way, so callers
			// must check success.
			return ( success: success, newObject: new IfcElectricApplianceType( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 ) );
		}
		// Convenient string representation
		public override string ToString() {
			// Fields are written in the same order as the Data format above; the select-style
			// fields take Database, while OwnerHistory, HasPropertySets, RepresentationMaps and
			// PredefinedType use plain ToIfcString.
			return IfcId.ToIfcString() + "= IFCELECTRICAPPLIANCETYPE("
				+ global::ImportIO.ToIfcString(GlobalId) + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString( Database ) + "," + Description.SelectToIfcString( Database ) + "," + ApplicableOccurrence.SelectToIfcString( Database ) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString( Database ) + "," + ElementType.SelectToIfcString( Database ) + "," + PredefinedType.ToIfcString() + ");";
		}
		// Referenced ifc ids
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			// PredefinedType is an enum and carries no id, so the base class's id list is complete
			// for this type.
			return base.ReferencedIfcIds();
		}
		// Add a copy to the other database. If possible map referenced ifc ids
		public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other ) {
			// Each id-bearing field, including this object's own id, is passed through IfcIdCopy
			// with the map.
			var copy_0 = IfcId.IfcIdCopy(map);
			var copy_2 = OwnerHistory.IfcIdCopy(map);
			var copy_3 = Name.IfcIdCopy(map);
			var copy_4 = Description.IfcIdCopy(map);
			var copy_5 = ApplicableOccurrence.IfcIdCopy(map);
			var copy_6 = HasPropertySets.IfcIdCopy(map);
			var copy_7 = RepresentationMaps.IfcIdCopy(map);
			var copy_8 = Tag.IfcIdCopy(map);
			var copy_9 = ElementType.IfcIdCopy(map);
			// GlobalId and PredefinedType are copied unchanged; the public constructor recomputes
			// the content hash from the copied fields and registers the copy in other, which is
			// why nothing is returned.
			new IfcElectricApplianceType( other, copy_0, GlobalId, copy_2, copy_3, copy_4, copy_5, copy_6, copy_7, copy_8, copy_9, PredefinedType );
		}
		// Same data values. Note that xyz.same(otherxyz) is expected to return false if expression types don't match
		public override bool SameData(IIfcBase item) {
			if ( item == null ) return false;
			IfcElectricApplianceType typed = item as IfcElectricApplianceType;
			if ( typed == null ) return false;
			// GlobalId and OwnerHistory are checked here because SameContent and the content hash
			// both leave them out.
			if ( GlobalId != typed.GlobalId ) return false;
			if ( OwnerHistory != typed.OwnerHistory ) return false;
			return SameContent( typed );
		}
		// Same except for id and owner history
		public override bool SameContent(IIfcBase item) {
			if ( item == null ) return false;
			IfcElectricApplianceType typed = item as IfcElectricApplianceType;
			if ( typed == null ) return false;
			if ( Name != typed.Name ) return false;
			if ( Description != typed.Description ) return false;
			if ( ApplicableOccurrence != typed.ApplicableOccurrence ) return false;
			// HasPropertySets uses the express-set comparison while RepresentationMaps uses plain
			// ContentEquals, matching AddExpressSet and Add in ComputeContentHash.
			if ( !HasPropertySets.ContentEqualsExpressSet( typed.HasPropertySets ) ) return false;
			if ( !RepresentationMaps.ContentEquals( typed.RepresentationMaps ) ) return false;
			if ( Tag != typed.Tag ) return false;
			if ( ElementType != typed.ElementType ) return false;
			return PredefinedType == typed.PredefinedType;
		}
		// Compute content hash
		private static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricApplianceTypeEnum> predefinedType_10 ) {
			// Hashes the fields SameContent compares, in the same order and with the same set
			// handling; GlobalId and OwnerHistory are excluded. Reordering these calls changes the
			// resulting CRC.
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			ImportExtensions.Add(crc, representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			// The state byte is always added, but the value byte is added only for
			// DataEntry.Value, so two non-value entries hash alike whatever value they carry.
			crc.Add((byte)predefinedType_10.Data);
			if ( predefinedType_10.Data == DataEntry.Value ) crc.Add((byte)predefinedType_10.Value);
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
			// Each reference field is hashed through Database and the addOns map rather than by
			// its raw id.
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
			// PredefinedType holds no reference, so it is hashed directly with the same
			// state-then-value rule as ComputeContentHash.
			crc.Add((byte)PredefinedType.Data);
			if ( PredefinedType.Data == DataEntry.Value ) crc.Add((byte)PredefinedType.Value);
			// addOns may be null; when it is, or it has no entry for this id, moreAddOns is null,
			// and that is what the set hash receives.
			List<IfcId> moreAddOns = addOns?.TryGetValue(IfcId, out var vl) == true ? vl : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, moreAddOns, addOns, true));
			return crc.Inverse;
		}
		// Find whether deep values are the same
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if ( item == null ) return false;
			IfcElectricApplianceType typed = item as IfcElectricApplianceType;
			if ( typed == null ) return false;
			// Each reference is resolved on its own side, this one in Database and the other in
			// typed.Database, with each side's add-on map; the first mismatch returns false.
			if ( !ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typed.Database, typed.Name, itemAddOns) ) return false;
			if ( !ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typed.Database, typed.Description, itemAddOns) ) return false;
			if ( !ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, typed.Database, typed.ApplicableOccurrence, itemAddOns) ) return false;
			if ( !ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, typed.Database, typed.HasPropertySets, itemAddOns) ) return false;
			if ( !ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, typed.Database, typed.RepresentationMaps, itemAddOns) ) return false;
			if ( !ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, typed.Database, typed.Tag, itemAddOns) ) return false;
			if ( !ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, typed.Database, typed.ElementType, itemAddOns) ) return false;
			// PredefinedType is compared by value because it holds no reference.
			if ( PredefinedType != typed.PredefinedType ) return false;
			// Each side's add-on list is looked up under its own IfcId and becomes null when the
			// map is null or lacks the id; the two lists are then compared with the set
			// comparison.
			List<IfcId> thisMoreAddOns = thisAddOns?.TryGetValue(IfcId, out var vl) == true ? vl : null;
			List<IfcId> itemMoreAddOns = itemAddOns?.TryGetValue(typed.IfcId, out var ivl) == true ? ivl : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisMoreAddOns, thisAddOns, typed.Database, itemMoreAddOns, itemAddOns, true);
		}
	}
}
