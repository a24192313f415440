/*
 * Models one road facility record of a model database. It parses the record from its textual
 * parameter list and writes it back in the same parameter order. It copies the record into another
 * database through an id map, and compares or hashes it either shallowly or deeply. The public
 * constructor computes a content hash over every attribute except the global id and owner history,
 * then registers the finished object with its database; Spawn and the parser both create objects
 * through that constructor. SameContent, ComputeContentHash, DeepHash and DeepEquals all cover the
 * same eight attributes, so adding or dropping an attribute means changing all four together.
 */
using NotIfc.Ifc4x3Add2;
using ImportIO = global::ImportIO;
using System;
using System.Collections.Generic;
using Obtevia;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// The only attribute this class adds to IfcFacility is PredefinedType; all others are handed
	/// down to the base constructor.
	/// </summary>
	public sealed class IfcRoad : IfcFacility
	{
		/// <summary>
		/// Fixed after construction; compared with == in SameContent and DeepEquals, and hashed as
		/// one state byte plus one value byte when it holds a value.
		/// </summary>
		public readonly Entry<IfcRoadTypeEnum> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcRoad; }
		/// <summary>
		/// Chained constructors: the hash is computed from the arguments before the base
		/// constructor runs, and AddToDatabase runs in this body only after the private constructor
		/// has finished, so PredefinedType is already set when the object is registered.
		/// </summary>
		public IfcRoad( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcRoadTypeEnum> predefinedType_10 ) : this( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, predefinedType_10, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, predefinedType_10) ) { AddToDatabase(); }
		/// <summary>
		/// Receives the precomputed hash and does not register itself; it is reached only through
		/// the public constructor above.
		/// </summary>
		private IfcRoad( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcRoadTypeEnum> predefinedType_10, uint contentHash ) : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, contentHash ) { PredefinedType = predefinedType_10; }
		/// <summary>
		/// Builds a new road with a fresh id in db, whereas the parser takes the id supplied by the
		/// source.
		/// </summary>
		public static IfcRoad Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcRoadTypeEnum> predefinedType_10 )
		{
			// A global id may appear once per database; a duplicate throws rather than returning,
			// so callers must check or catch.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcRoad.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			// The new id is one past the current maximum; for example, a database whose highest id
			// is 41 gives this road 42.
			return new IfcRoad(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, predefinedType_10);
		}
		/// <summary>
		/// Entry i of data feeds attribute i, and index 0 is never read because the caller passes
		/// the global id separately. Every attribute is attempted even after a failure, so all
		/// problems are reported in one pass.
		/// </summary>
		public static (bool success, IfcBase result) TryRoadFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			// An index past the end of the list is read as "$", the STEP unset marker; a list of 8
			// entries therefore yields "$" for CompositionType and PredefinedType.
			string ownerHistoryData = 1 < data.Count ? data[1] : "$";
			if( !ImportIO.TryFromIfcString(ownerHistoryData, out Entry<IfcId> ownerHistory_2)) {
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcRoad " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ownerHistoryData);
				// A field that fails to parse is logged as a warning and stored as a null entry
				// instead of aborting the parse.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string nameData = 2 < data.Count ? data[2] : "$";
			if( !ImportIO.TryFromIfcString(nameData, out Entry<IfcId> name_3)) {
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcRoad " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + nameData);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string descriptionData = 3 < data.Count ? data[3] : "$";
			if( !ImportIO.TryFromIfcString(descriptionData, out Entry<IfcId> description_4)) {
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcRoad " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + descriptionData);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string objectTypeData = 4 < data.Count ? data[4] : "$";
			if( !ImportIO.TryFromIfcString(objectTypeData, out Entry<IfcId> objectType_5)) {
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcRoad " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + objectTypeData);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string objectPlacementData = 5 < data.Count ? data[5] : "$";
			if( !ImportIO.TryFromIfcString(objectPlacementData, out Entry<IfcId> objectPlacement_6)) {
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcRoad " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + objectPlacementData);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string representationData = 6 < data.Count ? data[6] : "$";
			if( !ImportIO.TryFromIfcString(representationData, out Entry<IfcId> representation_7)) {
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcRoad " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + representationData);
				representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string longNameData = 7 < data.Count ? data[7] : "$";
			if( !ImportIO.TryFromIfcString(longNameData, out Entry<IfcId> longName_8)) {
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcRoad " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + longNameData);
				longName_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string compositionTypeData = 8 < data.Count ? data[8] : "$";
			if( !ImportIO.TryFromIfcString(compositionTypeData, out Entry<IfcElementCompositionEnum> compositionType_9)) {
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcRoad " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcElementCompositionEnum> from " + compositionTypeData);
				compositionType_9 = new Entry<IfcElementCompositionEnum>(DataEntry.Null, IfcElementCompositionEnum.NULL);
			}
			string predefinedTypeData = 9 < data.Count ? data[9] : "$";
			if( !ImportIO.TryFromIfcString(predefinedTypeData, out Entry<IfcRoadTypeEnum> predefinedType_10)) {
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcRoad " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcRoadTypeEnum> from " + predefinedTypeData);
				predefinedType_10 = new Entry<IfcRoadTypeEnum>(DataEntry.Null, IfcRoadTypeEnum.NULL);
			}
			// The object is built and registered even when success is false, so a failed parse
			// still leaves a road with null fields in the database.
			return (success, new IfcRoad(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, predefinedType_10));
		}
		public override string ToString()
		{
			// Attributes are written in the order the parser reads them. Name, Description,
			// ObjectType and LongName go through SelectToIfcString with the Database; the other
			// references use plain ToIfcString.
			return ImportIO.ToIfcString(IfcId) + "= IFCROAD(" +
				global::ImportIO.ToIfcString(GlobalId) + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database ) + "," +
				ImportIO.SelectToIfcString(Description, Database ) + "," +
				ImportIO.SelectToIfcString(ObjectType, Database ) + "," +
				ImportIO.ToIfcString(ObjectPlacement) + "," +
				ImportIO.ToIfcString(Representation) + "," +
				ImportIO.SelectToIfcString(LongName, Database ) + "," +
				ImportIO.ToIfcString(CompositionType) + "," +
				ImportIO.ToIfcString(PredefinedType) +
				");";
		}
		/// <summary>
		/// PredefinedType is an enumeration and holds no id, so the base list is not extended.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
		/// <summary>
		/// Rebuilds this road in other. Its own id and every id-holding attribute are translated
		/// through map, while GlobalId and the two enumerations are reused unchanged. The public
		/// constructor registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id = this.IfcId.IfcIdCopy( map );
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy( map );
			Entry<IfcId> name_3 = Name.IfcIdCopy( map );
			Entry<IfcId> description_4 = Description.IfcIdCopy( map );
			Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy( map );
			Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy( map );
			Entry<IfcId> representation_7 = Representation.IfcIdCopy( map );
			Entry<IfcId> longName_8 = LongName.IfcIdCopy( map );
			new IfcRoad(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, CompositionType, PredefinedType);
		}
		/// <summary>
		/// Requires equal global id and owner history first, then defers the remaining attributes
		/// to SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if( item is IfcRoad t) { if( GlobalId==t.GlobalId) { if( OwnerHistory==t.OwnerHistory) { return SameContent(t); } } }
			return false;
		}
		/// <summary>
		/// Compares attribute entries with ==, leaving out global id and owner history, so two
		/// roads that differ only in those count as the same content. ComputeContentHash uses this
		/// same attribute set.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if( item is IfcRoad t) { if( Name==t.Name) { if( Description==t.Description) { if( ObjectType==t.ObjectType) { if( ObjectPlacement==t.ObjectPlacement) { if( Representation==t.Representation) { if( LongName==t.LongName) { if( CompositionType==t.CompositionType) { if( PredefinedType==t.PredefinedType) { return true; } } } } } } } } }
			return false;
		}
		/// <summary>
		/// Adds the six reference attributes through ImportIO.Add and the two enumerations by hand,
		/// in declaration order; changing the order changes every resulting hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcRoadTypeEnum> predefinedType_10) {
			Crc32 crc = new Crc32();
		 	ImportIO.Add(crc, name_3);
		 	ImportIO.Add(crc, description_4);
		 	ImportIO.Add(crc, objectType_5);
		 	ImportIO.Add(crc, objectPlacement_6);
		 	ImportIO.Add(crc, representation_7);
		 	ImportIO.Add(crc, longName_8);
			// Writing the state byte first keeps a null entry apart from a set value: a null adds
			// one byte and a set value adds two.
			crc.Add((byte)compositionType_9.Data); if( compositionType_9.Data == DataEntry.Value ) { crc.Add((byte)compositionType_9.Value); }
			crc.Add((byte)predefinedType_10.Data); if( predefinedType_10.Data == DataEntry.Value ) { crc.Add((byte)predefinedType_10.Value); }
		 	return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Unlike ComputeContentHash, the reference attributes are passed to AddDeepHash together
		/// with the Database and the add-on map instead of being added as raw entries.
		/// </summary>
		public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
		{
		 	Crc32 crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, LongName, addOns);
			crc.Add((byte)CompositionType.Data); if( CompositionType.Data == DataEntry.Value ) { crc.Add((byte)CompositionType.Value); }
			crc.Add((byte)PredefinedType.Data); if( PredefinedType.Data == DataEntry.Value ) { crc.Add((byte)PredefinedType.Value); }
			// Add-ons are looked up under this road's own id; a null map or a missing key both
			// give null.
			List<IfcId>? myAO = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> a1) ? a1 : null;
			crc.Add( SharedDeepComparison.DeepHashExpressSet(Database, myAO, addOns, true) );
		 	return crc.Inverse;
		}
		/// <summary>
		/// Deep counterpart of SameContent. Each side's references are resolved against its own
		/// database and add-on map, so the two items may live in different databases. Each mismatch
		/// returns at once.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
		{
			if( !(item is IfcRoad o) ) { return false; }
			if( !ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, o.Database, o.Name, itemAddOns ) ) { return false; }
			if( !ImportDeepComparison.DeepEquals( Database, Description, thisAddOns, o.Database, o.Description, itemAddOns ) ) { return false; }
			if( !ImportDeepComparison.DeepEquals( Database, ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns ) ) { return false; }
			if( !ImportDeepComparison.DeepEquals( Database, ObjectPlacement, thisAddOns, o.Database, o.ObjectPlacement, itemAddOns ) ) { return false; }
			if( !ImportDeepComparison.DeepEquals( Database, Representation, thisAddOns, o.Database, o.Representation, itemAddOns ) ) { return false; }
			if( !ImportDeepComparison.DeepEquals( Database, LongName, thisAddOns, o.Database, o.LongName, itemAddOns ) ) { return false; }
			// Enumerations carry no references, so a plain comparison is enough here.
			if( CompositionType!=o.CompositionType) { return false; }
			if( PredefinedType!=o.PredefinedType) { return false; }
			// Each side's add-on list comes from its own dictionary under its own id, and either
			// list may be null.
			List<IfcId>? myAO = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> a1) ? a1 : null;
			List<IfcId>? oAO = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> a2) ? a2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, myAO, thisAddOns, o.Database, oAO, itemAddOns, true);
		}
	}
} // NotIfc.Ifc4x3Add2
