/*
 * Holds one covering-type record in an IfcDatabase. It adds a predefined-type enum to the fields
 * its base keeps, and takes a CRC-32 content hash over every field except GlobalId and
 * OwnerHistory. Records arrive three ways: Spawn makes a new one with a fresh id,
 * TryCoveringTypeFromIfcString builds one from parsed IFC text arguments, and AddCopyTo and
 * SpawnDeepCopyTo copy one into another database. ToString writes the record back in the same
 * argument order the parser reads. SameData, SameContent, DeepHash and DeepEquals give shallow and
 * deep comparisons, and SpawnDeepCopyTo uses the deep ones to reuse a matching record in the
 * target instead of duplicating it.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static ImportIO;

namespace NotIfc.Ifc4 {
	public sealed class IfcCoveringType : IfcBuildingElementType {
		/// <summary>
		/// The one field this class adds. It is hashed and compared by value, and unlike the id
		/// fields it is passed through unchanged when copying to another database.
		/// </summary>
		public readonly Entry<IfcCoveringTypeEnum> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcCoveringType; }

		/// <summary>
		/// The hash is computed from name onward, so two records that differ only in GlobalId or
		/// OwnerHistory get the same content hash.
		/// </summary>
		public IfcCoveringType ( IfcDatabase database, IfcId id, QGuid globalId_1,
			Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoveringTypeEnum> predefinedType_10)
			: this ( database, id, globalId_1,
				ownerHistory_2, name_3, description_4,
				applicableOccurrence_5, hasPropertySets_6, representationMaps_7,
				tag_8, elementType_9, predefinedType_10,
				ComputeContentHash ( name_3, description_4,
					applicableOccurrence_5, hasPropertySets_6, representationMaps_7,
					tag_8, elementType_9, predefinedType_10 ) )
		{
			// Registration happens only in this public constructor, after the chained constructor
			// has set PredefinedType. The private constructor leaves the record unregistered,
			// which lets SpawnDeepCopyTo build a lookup probe without touching any database.
			AddToDatabase ();
		}

		/// <summary>
		/// Takes a precomputed hash and never calls AddToDatabase. Callers either keep the object
		/// as a throwaway probe, as SpawnDeepCopyTo does with a null database, or register it
		/// themselves.
		/// </summary>
		IfcCoveringType ( IfcDatabase database, IfcId id, QGuid globalId_1,
			Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoveringTypeEnum> predefinedType_10,
			uint contentHash )
			: base ( database, id, globalId_1, ownerHistory_2, name_3, description_4,
				 applicableOccurrence_5, hasPropertySets_6, representationMaps_7,
				 tag_8, elementType_9, contentHash )
		{
			PredefinedType = predefinedType_10;
		}

		public static IfcCoveringType Spawn ( IfcDatabase db,
			QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoveringTypeEnum> predefinedType_10 )
		{
			// A guid already present in the database throws rather than producing two records with
			// one guid.
			if ( db.GetIfcIdForGuid ( globalId_1 ).HasValue )
				throw new Exception ( "IfcCoveringType.Spawn : database already contains guid " + globalId_1.IfcGuid );
			// The new id is one above the current maximum; with a maximum of 41 the record gets id
			// 42.
			return new IfcCoveringType ( db, new IfcId ( db.MaxIfcId () + 1 ), globalId_1,
				ownerHistory_2, name_3, description_4,
				applicableOccurrence_5, hasPropertySets_6, representationMaps_7,
				tag_8, elementType_9, predefinedType_10 );
		}

		/// <summary>
		/// Index 0 of data is not read here because the guid arrives already parsed as globalId_1.
		/// On each failed argument the method logs an error, clears success and substitutes a null
		/// entry, then carries on. So every bad argument of the record gets reported, and the
		/// record is still built and added to the database; the caller must check the returned
		/// flag.
		/// </summary>
		public static (bool, IfcBase) TryCoveringTypeFromIfcString ( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data ) {
			bool success = true;
			string s;
			// Missing trailing arguments are read as "$", the IFC null marker, so a short list
			// yields null fields instead of an index error. For example, a list of 5 items gives
			// "$" for indices 5 through 9.
			s = 1 < data.Count ? data [ 1 ] : "$";
			if ( !ImportIO.TryFromIfcString ( s, out Entry<IfcId> ownerHistory_2 ) ) {
				success = false;
				Messages.Handle ( Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString ( id ) + " : Cannot parse Entry<IfcId> from " + s );
				ownerHistory_2 = new Entry<IfcId> ( DataEntry.Null, IfcId.Null );
			}
			s = 2 < data.Count ? data [ 2 ] : "$";
			if ( !ImportIO.TryFromIfcString ( s, out Entry<IfcId> name_3 ) ) {
				success = false;
				Messages.Handle ( Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString ( id ) + " : Cannot parse Entry<IfcId> from " + s );
				name_3 = new Entry<IfcId> ( DataEntry.Null, IfcId.Null );
			}
			s = 3 < data.Count ? data [ 3 ] : "$";
			if ( !ImportIO.TryFromIfcString ( s, out Entry<IfcId> description_4 ) ) {
				success = false;
				Messages.Handle ( Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString ( id ) + " : Cannot parse Entry<IfcId> from " + s );
				description_4 = new Entry<IfcId> ( DataEntry.Null, IfcId.Null );
			}
			s = 4 < data.Count ? data [ 4 ] : "$";
			if ( !ImportIO.TryFromIfcString ( s, out Entry<IfcId> applicableOccurrence_5 ) ) {
				success = false;
				Messages.Handle ( Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString ( id ) + " : Cannot parse Entry<IfcId> from " + s );
				applicableOccurrence_5 = new Entry<IfcId> ( DataEntry.Null, IfcId.Null );
			}
			s = 5 < data.Count ? data [ 5 ] : "$";
			if ( !ImportIO.TryFromIfcString ( s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 ) ) {
				success = false;
				Messages.Handle ( Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString ( id ) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s );
				// Collection fields fall back to an empty collection rather than a null reference,
				// so later code that enumerates them does not need a null check.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>> ( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
			}
			s = 6 < data.Count ? data [ 6 ] : "$";
			if ( !ImportIO.TryFromIfcString ( s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7 ) ) {
				success = false;
				Messages.Handle ( Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString ( id ) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s );
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>> ( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
			}
			s = 7 < data.Count ? data [ 7 ] : "$";
			if ( !ImportIO.TryFromIfcString ( s, out Entry<IfcId> tag_8 ) ) {
				success = false;
				Messages.Handle ( Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString ( id ) + " : Cannot parse Entry<IfcId> from " + s );
				tag_8 = new Entry<IfcId> ( DataEntry.Null, IfcId.Null );
			}
			s = 8 < data.Count ? data [ 8 ] : "$";
			if ( !ImportIO.TryFromIfcString ( s, out Entry<IfcId> elementType_9 ) ) {
				success = false;
				Messages.Handle ( Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString ( id ) + " : Cannot parse Entry<IfcId> from " + s );
				elementType_9 = new Entry<IfcId> ( DataEntry.Null, IfcId.Null );
			}
			s = 9 < data.Count ? data [ 9 ] : "$";
			if ( !ImportIO.TryFromIfcString ( s, out Entry<IfcCoveringTypeEnum> predefinedType_10 ) ) {
				success = false;
				Messages.Handle ( Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString ( id ) + " : Cannot parse Entry<Ifc4.IfcCoveringTypeEnum> from " + s );
				// The enum field falls back to its NULL member together with a null data flag.
				predefinedType_10 = new Entry<IfcCoveringTypeEnum> ( DataEntry.Null, IfcCoveringTypeEnum.NULL );
			}
			return (success, new IfcCoveringType ( database, id, globalId_1,
				ownerHistory_2, name_3, description_4,
				applicableOccurrence_5, hasPropertySets_6, representationMaps_7,
				tag_8, elementType_9, predefinedType_10 ));
		}

		/// <summary>
		/// Name, Description, ApplicableOccurrence, Tag and ElementType are written with
		/// SelectToIfcString and the database, while the other fields are written directly. The
		/// field order must match the indices read by TryCoveringTypeFromIfcString for a round trip
		/// to hold.
		/// </summary>
		public override string ToString () {
			return ImportIO.ToIfcString ( IfcId ) + "= IFCCOVERINGTYPE("
				+ global::ImportIO.ToIfcString ( GlobalId ) + ","
				+ ImportIO.ToIfcString ( OwnerHistory ) + ","
				+ ImportIO.SelectToIfcString ( Name, Database ) + ","
				+ ImportIO.SelectToIfcString ( Description, Database ) + ","
				+ ImportIO.SelectToIfcString ( ApplicableOccurrence, Database ) + ","
				+ ImportIO.ToIfcString ( HasPropertySets ) + ","
				+ ImportIO.ToIfcString ( RepresentationMaps ) + ","
				+ ImportIO.SelectToIfcString ( Tag, Database ) + ","
				+ ImportIO.SelectToIfcString ( ElementType, Database ) + ","
				+ ImportIO.ToIfcString ( PredefinedType ) + ");";
		}

		/// <summary>
		/// PredefinedType holds no reference, so the base class's references are the complete list.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds () { return base.ReferencedIfcIds (); }
		/// <summary>
		/// Every id field is translated through map, while GlobalId and PredefinedType are copied
		/// as they are. The new object registers itself in other through the public constructor, so
		/// the result is not kept in a variable.
		/// </summary>
		public override void AddCopyTo ( Dictionary<IfcId, IfcId> map, IfcDatabase other ) {
			IfcId id = SharedExtensions.IfcIdCopy ( IfcId, map );
			Entry<IfcId> ownerHistory = ImportExtensions.IfcIdCopy ( OwnerHistory, map );
			Entry<IfcId> name = ImportExtensions.IfcIdCopy ( Name, map );
			Entry<IfcId> description = ImportExtensions.IfcIdCopy ( Description, map );
			Entry<IfcId> applicableOccurrence = ImportExtensions.IfcIdCopy ( ApplicableOccurrence, map );
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets = ImportExtensions.IfcIdCopy ( HasPropertySets, map );
			Entry<ReadOnlyCollection<IfcId>> representationMaps = ImportExtensions.IfcIdCopy ( RepresentationMaps, map );
			Entry<IfcId> tag = ImportExtensions.IfcIdCopy ( Tag, map );
			Entry<IfcId> elementType = ImportExtensions.IfcIdCopy ( ElementType, map );
			new IfcCoveringType ( other, id, GlobalId,
				ownerHistory, name, description,
				applicableOccurrence, hasPropertySets, representationMaps,
				tag, elementType, PredefinedType );
		}
		public override void SpawnDeepCopyTo ( Dictionary<IfcId, IfcId> map,
			Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns )
		{
			// A record already present in map has been copied in this pass and is not copied
			// again.
			if ( map.ContainsKey ( IfcId ) ) return;
			// Referenced records are spawned first so their target ids are known before the hash
			// and the duplicate lookup, which both depend on them.
			Entry<IfcId> ownerHistory = ImportExtensions.IfcIdSpawn ( OwnerHistory, Database, thisAddOns, target, targetAddOns, map );
			Entry<IfcId> name = ImportExtensions.IfcIdSpawn ( Name, Database, thisAddOns, target, targetAddOns, map );
			Entry<IfcId> description = ImportExtensions.IfcIdSpawn ( Description, Database, thisAddOns, target, targetAddOns, map );
			Entry<IfcId> applicableOccurrence = ImportExtensions.IfcIdSpawn ( ApplicableOccurrence, Database, thisAddOns, target, targetAddOns, map );
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets = ImportExtensions.IfcIdSpawn ( HasPropertySets, Database, thisAddOns, target, targetAddOns, map );
			Entry<ReadOnlyCollection<IfcId>> representationMaps = ImportExtensions.IfcIdSpawn ( RepresentationMaps, Database, thisAddOns, target, targetAddOns, map );
			Entry<IfcId> tag = ImportExtensions.IfcIdSpawn ( Tag, Database, thisAddOns, target, targetAddOns, map );
			Entry<IfcId> elementType = ImportExtensions.IfcIdSpawn ( ElementType, Database, thisAddOns, target, targetAddOns, map );
			// If the guid is already taken in the target, a fresh guid is used so the target keeps
			// one record per guid.
			QGuid globalId = target.GetIfcIdForGuid ( GlobalId ).HasValue ? target.SpawnGuid (  ) : GlobalId;
			// The hash is built from the remapped references so it is comparable with hashes of
			// records already in the target.
			uint contentHash = ComputeContentHash ( name, description,
				applicableOccurrence, hasPropertySets, representationMaps,
				tag, elementType, PredefinedType );
			// The probe has a null database and is never registered; it only carries the data the
			// target uses to find candidate ids. A null result means there are no candidates.
			IEnumerable<IfcId> existing = target.ExistingIfcId ( new IfcCoveringType ( null, IfcId.Null, globalId,
				ownerHistory, name, description,
				applicableOccurrence, hasPropertySets, representationMaps,
				tag, elementType, PredefinedType, contentHash ) );
			if ( existing != null ) {
				// Candidates are tried in ascending id order, so when several match, the lowest id
				// is chosen every time.
				foreach ( IfcId ifcId in existing.OrderBy ( x => x.Id ) ) {
					var other = (IfcCoveringType) target.GetObject ( ifcId );
					// The full comparison runs from this source record, not the probe, so add-ons
					// on both sides are included before a candidate is reused.
					if ( DeepEquals ( thisAddOns, other, targetAddOns, false ) ) {
						map.Add ( IfcId, ifcId );
						return;
					}
				}
			}
			// The private constructor is used here so the hash computed above is reused, which is
			// why AddToDatabase is called explicitly on the next line.
			var it = new IfcCoveringType ( target, new IfcId ( target.MaxIfcId () + 1 ), globalId,
				ownerHistory, name, description,
				applicableOccurrence, hasPropertySets, representationMaps,
				tag, elementType, PredefinedType, contentHash );
			it.AddToDatabase ();
			// The map entry is added before the add-ons are spawned, so add-ons that refer back to
			// this record resolve to the new id.
			map.Add ( IfcId, it.IfcId );
			// Add-ons are looked up by the source id and read from the source database; ids that
			// resolve to no object are skipped.
			if ( thisAddOns.TryGetValue ( IfcId, out var l ) && l != null ) {
				foreach ( IfcBase addon in l.Select ( id => Database.GetObject ( id ) ).Where ( x => x != null ) ) {
					addon.SpawnAddOnTo ( map, thisAddOns, target, targetAddOns, it.IfcId );
				}
			}
		}
		/// <summary>
		/// A covering type does nothing when asked to attach as an add-on, which is consistent with
		/// AddOnTo returning no hooks.
		/// </summary>
		public override void SpawnAddOnTo ( Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
			IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId ) {  }
		/// <summary>
		/// Adds the identity fields GlobalId and OwnerHistory on top of the SameContent comparison.
		/// </summary>
		public override bool SameData ( IIfcBase item ) {
			if ( item is IfcCoveringType other )
				return GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent ( other );
			return false;
		}
		/// <summary>
		/// HasPropertySets is compared as an unordered set, matching AddExpressSet in the hash.
		/// RepresentationMaps uses the plain ContentEquals, matching the plain Add.
		/// </summary>
		public override bool SameContent ( IIfcBase item ) {
			if ( item is IfcCoveringType other )
				return Name == other.Name && Description == other.Description
					&& ApplicableOccurrence == other.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet ( other.HasPropertySets ) && RepresentationMaps.ContentEquals ( other.RepresentationMaps )
					&& Tag == other.Tag && ElementType == other.ElementType && PredefinedType == other.PredefinedType;
			return false;
		}
		/// <summary>
		/// Hashes the same fields, in the same order, that SameContent compares, so records that
		/// SameContent treats as equal get equal hashes.
		/// </summary>
		static uint ComputeContentHash ( Entry<IfcId> name_3, Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoveringTypeEnum> predefinedType_10 ) {
			var crc = new Crc32 ();
			crc.Add ( name_3 );
			crc.Add ( description_4 );
			crc.Add ( applicableOccurrence_5 );
			crc.AddExpressSet ( hasPropertySets_6 );
			crc.Add ( representationMaps_7 );
			crc.Add ( tag_8 );
			crc.Add ( elementType_9 );
			// The data flag is hashed before the value, and the value byte only when the flag is
			// Value. A set entry therefore adds two bytes and a null entry adds one, so null and a
			// real value hash differently.
			crc.Add ( (byte)predefinedType_10.Data );
			if ( predefinedType_10.Data == DataEntry.Value )
				crc.Add ( (byte)predefinedType_10.Value );
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo () { return Enumerable.Empty<IfcId> (); }

		/// <summary>
		/// References are hashed through the database with AddDeepHash rather than as raw ids. The
		/// identity fields are left out, as in ComputeContentHash.
		/// </summary>
		public override uint DeepHash ( Dictionary<IfcId, List<IfcId>> addOns, bool
			callAsAddOn ) {
			var crc = new Crc32 ();
			crc.AddDeepHash ( Database, Name, addOns );
			crc.AddDeepHash ( Database, Description, addOns );
			crc.AddDeepHash ( Database, ApplicableOccurrence, addOns );
			crc.AddDeepHashExpressSet ( Database, HasPropertySets, addOns );
			crc.AddDeepHash ( Database, RepresentationMaps, addOns );
			crc.AddDeepHash ( Database, Tag, addOns );
			crc.AddDeepHash ( Database, ElementType, addOns );
			crc.Add ( (byte)PredefinedType.Data );
			if ( PredefinedType.Data == DataEntry.Value )
				crc.Add ( (byte)PredefinedType.Value );
			List<IfcId> ifcIdCollection;
			// Add-ons of this record are folded in as an unordered set. With no add-on map, or no
			// entry for this record, null is passed.
			ifcIdCollection = addOns != null && addOns.TryGetValue ( IfcId, out List<IfcId> list ) ? list : null;
			crc.Add ( Database.DeepHashExpressSet ( ifcIdCollection, addOns, true ) );
			return crc.Inverse;
		}
		/// <summary>
		/// Compares field by field against another covering type and returns false at the first
		/// difference. References are resolved in each record's own database, and the comparison
		/// ends with the two records' add-on lists treated as sets.
		/// </summary>
		public override bool DeepEquals ( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns,
			bool callAsAddOn ) {
			// A null item or one of another type is never equal.
			if ( item == null )
				return false;
			if ( !(item is IfcCoveringType i) )
				return false;
			if ( !Database.DeepEquals ( Name, thisAddOns, i.Database, i.Name, itemAddOns ) )
				return false;
			if ( !Database.DeepEquals ( Description, thisAddOns, i.Database, i.Description, itemAddOns ) )
				return false;
			if ( !Database.DeepEquals ( ApplicableOccurrence, thisAddOns, i.Database, i.ApplicableOccurrence, itemAddOns ) )
				return false;
			if ( !Database.DeepEqualsExpressSet ( HasPropertySets, thisAddOns, i.Database, i.HasPropertySets, itemAddOns ) )
				return false;
			if ( !Database.DeepEquals ( RepresentationMaps, thisAddOns, i.Database, i.RepresentationMaps, itemAddOns ) )
				return false;
			if ( !Database.DeepEquals ( Tag, thisAddOns, i.Database, i.Tag, itemAddOns ) )
				return false;
			if ( !Database.DeepEquals ( ElementType, thisAddOns, i.Database, i.ElementType, itemAddOns ) )
				return false;
			if ( PredefinedType != i.PredefinedType )
				return false;
			List<IfcId> thisCollection;
			// A record missing from its add-on map is compared as having a null add-on list, the
			// same as when the map itself is null.
			thisCollection = thisAddOns != null && thisAddOns.TryGetValue ( IfcId, out List<IfcId> list ) ? list : null;
			List<IfcId> itemCollection;
			itemCollection = itemAddOns != null && itemAddOns.TryGetValue ( i.IfcId, out List<IfcId> list2 ) ? list2 : null;
			return Database.DeepEqualsExpressSet ( thisCollection, thisAddOns, i.Database, itemCollection, itemAddOns, true );
		}
	}
}
