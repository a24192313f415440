/*
 * Models one road part record of a model database. It parses the record from an ordered list of
 * parameter strings, writes it back in that order, and rebuilds it in another database through an
 * id map. It also offers shallow and deep equality and hashing. Construction computes a content
 * hash over every attribute except the global id and owner history, then registers the object with
 * its database; Spawn and the parser both go through that path. The attribute set used by
 * SameContent, ComputeContentHash, DeepHash and DeepEquals is the same nine fields, so all four
 * must change together when an attribute is added or removed.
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
	/// Adds PredefinedType on top of IfcFacilityPart; UsageType and the other attributes are
	/// forwarded to the base constructor.
	/// </summary>
	public sealed class IfcRoadPart : IfcFacilityPart
	{
		/// <summary>
		/// Set once in the private constructor; takes part in equality by == and in both hashes as
		/// a state byte plus an optional value byte.
		/// </summary>
		public readonly Entry<IfcRoadPartTypeEnum> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcRoadPart; }
		/// <summary>
		/// Because of the : this(...) chain, ComputeContentHash runs on the raw arguments before
		/// any base constructor, and AddToDatabase runs only after every field, including
		/// PredefinedType, has been assigned.
		/// </summary>
		public IfcRoadPart( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcFacilityUsageEnum> usageType_10, Entry<IfcRoadPartTypeEnum> predefinedType_11 ) : this( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, usageType_10, predefinedType_11, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, usageType_10, predefinedType_11) ) { AddToDatabase(); }
		/// <summary>
		/// Carries the precomputed hash through to the base constructor and leaves registration to
		/// the public constructor.
		/// </summary>
		private IfcRoadPart( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcFacilityUsageEnum> usageType_10, Entry<IfcRoadPartTypeEnum> predefinedType_11, uint contentHash ) : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, usageType_10, contentHash ) { PredefinedType = predefinedType_11; }
		/// <summary>
		/// Creates a road part with a freshly allocated id, unlike the parser, which keeps the id
		/// read from the source.
		/// </summary>
		public static IfcRoadPart Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcFacilityUsageEnum> usageType_10, Entry<IfcRoadPartTypeEnum> predefinedType_11 )
		{
			// Guid uniqueness per database is enforced by throwing, not by returning null or
			// reusing the existing record.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcRoadPart.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			// Allocates the next id after the current maximum; for a maximum of 99 the part gets
			// 100.
			return new IfcRoadPart(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, usageType_10, predefinedType_11);
		}
		/// <summary>
		/// Reads attributes from data[1] through data[10]; data[0] is left to the caller, which
		/// supplies the global id separately. Parsing continues past failures so every bad field is
		/// reported, and the combined flag is returned alongside the object.
		/// </summary>
		public static (bool success, IfcBase result) TryRoadPartFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			// A list that ends early is padded with "$", the STEP unset marker; with 10 entries
			// only data[10] is missing, so PredefinedType is read from "$".
			string ownerHistoryData = 1 < data.Count ? data[1] : "$";
			if( !ImportIO.TryFromIfcString(ownerHistoryData, out Entry<IfcId> ownerHistory_2)) {
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcRoadPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ownerHistoryData);
				// On a parse failure the field becomes a null entry, the flag turns false and a
				// warning naming this entity's id is emitted.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string nameData = 2 < data.Count ? data[2] : "$";
			if( !ImportIO.TryFromIfcString(nameData, out Entry<IfcId> name_3)) {
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcRoadPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + nameData);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string descriptionData = 3 < data.Count ? data[3] : "$";
			if( !ImportIO.TryFromIfcString(descriptionData, out Entry<IfcId> description_4)) {
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcRoadPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + descriptionData);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string objectTypeData = 4 < data.Count ? data[4] : "$";
			if( !ImportIO.TryFromIfcString(objectTypeData, out Entry<IfcId> objectType_5)) {
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcRoadPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + objectTypeData);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string objectPlacementData = 5 < data.Count ? data[5] : "$";
			if( !ImportIO.TryFromIfcString(objectPlacementData, out Entry<IfcId> objectPlacement_6)) {
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcRoadPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + objectPlacementData);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string representationData = 6 < data.Count ? data[6] : "$";
			if( !ImportIO.TryFromIfcString(representationData, out Entry<IfcId> representation_7)) {
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcRoadPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + representationData);
				representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string longNameData = 7 < data.Count ? data[7] : "$";
			if( !ImportIO.TryFromIfcString(longNameData, out Entry<IfcId> longName_8)) {
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcRoadPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + longNameData);
				longName_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string compositionTypeData = 8 < data.Count ? data[8] : "$";
			if( !ImportIO.TryFromIfcString(compositionTypeData, out Entry<IfcElementCompositionEnum> compositionType_9)) {
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcRoadPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcElementCompositionEnum> from " + compositionTypeData);
				compositionType_9 = new Entry<IfcElementCompositionEnum>(DataEntry.Null, IfcElementCompositionEnum.NULL);
			}
			// UsageType sits at index 9, between CompositionType and PredefinedType, which shifts
			// PredefinedType to index 10.
			string usageTypeData = 9 < data.Count ? data[9] : "$";
			if( !ImportIO.TryFromIfcString(usageTypeData, out Entry<IfcFacilityUsageEnum> usageType_10)) {
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcRoadPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcFacilityUsageEnum> from " + usageTypeData);
				usageType_10 = new Entry<IfcFacilityUsageEnum>(DataEntry.Null, IfcFacilityUsageEnum.NULL);
			}
			string predefinedTypeData = 10 < data.Count ? data[10] : "$";
			if( !ImportIO.TryFromIfcString(predefinedTypeData, out Entry<IfcRoadPartTypeEnum> predefinedType_11)) {
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcRoadPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcRoadPartTypeEnum> from " + predefinedTypeData);
				predefinedType_11 = new Entry<IfcRoadPartTypeEnum>(DataEntry.Null, IfcRoadPartTypeEnum.NULL);
			}
			// Construction and registration happen regardless of success, so callers that reject
			// failed parses must deal with an object already added to the database.
			return (success, new IfcRoadPart(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, usageType_10, predefinedType_11));
		}
		public override string ToString()
		{
			// Emits the attributes in parse order, from GlobalId to PredefinedType. Name,
			// Description, ObjectType and LongName are written through SelectToIfcString with the
			// Database, while the other references and the three enumerations use ToIfcString.
			return ImportIO.ToIfcString(IfcId) + "= IFCROADPART(" +
				global::ImportIO.ToIfcString(GlobalId) + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database ) + "," +
				ImportIO.SelectToIfcString(Description, Database ) + "," +
				ImportIO.SelectToIfcString(ObjectType, Database ) + "," +
				ImportIO.ToIfcString(ObjectPlacement) + "," +
				ImportIO.ToIfcString(Representation) + "," +
				ImportIO.SelectToIfcString(LongName, Database ) + "," +
				ImportIO.ToIfcString(CompositionType) + "," +
				ImportIO.ToIfcString(UsageType) + "," +
				ImportIO.ToIfcString(PredefinedType) +
				");";
		}
		/// <summary>
		/// Neither UsageType nor PredefinedType holds an id, so the inherited list of referenced
		/// ids stands.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
		/// <summary>
		/// Builds the equivalent road part in other: every id, including this object's own, is
		/// mapped through map, and the non-reference values are passed unchanged.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Each reference attribute is translated through the same map, so ids stay consistent
			// across all copied objects.
			IfcId id = this.IfcId.IfcIdCopy( map );
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy( map );
			Entry<IfcId> name_3 = Name.IfcIdCopy( map );
			Entry<IfcId> description_4 = Description.IfcIdCopy( map );
			Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy( map );
			Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy( map );
			Entry<IfcId> representation_7 = Representation.IfcIdCopy( map );
			Entry<IfcId> longName_8 = LongName.IfcIdCopy( map );
			// The object is not kept here; the public constructor's registration places it in
			// other.
			new IfcRoadPart(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, CompositionType, UsageType, PredefinedType);
		}
		/// <summary>
		/// GlobalId and OwnerHistory are checked here because SameContent deliberately skips them.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if( item is IfcRoadPart t) { if( GlobalId==t.GlobalId) { if( OwnerHistory==t.OwnerHistory) { return SameContent(t); } } }
			return false;
		}
		/// <summary>
		/// Attribute-by-attribute == check over the nine content attributes, short-circuiting at
		/// the first difference; a different runtime type gives false.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if( item is IfcRoadPart t) { if( Name==t.Name) { if( Description==t.Description) { if( ObjectType==t.ObjectType) { if( ObjectPlacement==t.ObjectPlacement) { if( Representation==t.Representation) { if( LongName==t.LongName) { if( CompositionType==t.CompositionType) { if( UsageType==t.UsageType) { if( PredefinedType==t.PredefinedType) { return true; } } } } } } } } } }
			return false;
		}
		/// <summary>
		/// Six reference attributes go through ImportIO.Add and three enumerations are added
		/// directly, in declaration order, so reordering these lines changes every hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcFacilityUsageEnum> usageType_10, Entry<IfcRoadPartTypeEnum> predefinedType_11) {
			Crc32 crc = new Crc32();
		 	ImportIO.Add(crc, name_3);
		 	ImportIO.Add(crc, description_4);
		 	ImportIO.Add(crc, objectType_5);
		 	ImportIO.Add(crc, objectPlacement_6);
		 	ImportIO.Add(crc, representation_7);
		 	ImportIO.Add(crc, longName_8);
			crc.Add((byte)compositionType_9.Data); if( compositionType_9.Data == DataEntry.Value ) { crc.Add((byte)compositionType_9.Value); }
			// For an unset UsageType only the state byte is added; for a set one its value
			// follows, so unset and set cannot collide merely because the value byte matches.
			crc.Add((byte)usageType_10.Data); if( usageType_10.Data == DataEntry.Value ) { crc.Add((byte)usageType_10.Value); }
			crc.Add((byte)predefinedType_11.Data); if( predefinedType_11.Data == DataEntry.Value ) { crc.Add((byte)predefinedType_11.Value); }
		 	// The hash is stored in the object by the base constructor, before the object is
		 	// registered.
		 	return crc.Inverse;
		}
		/// <summary>
		/// Reports no ids for this part.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Mirrors ComputeContentHash in field order, but the references go through AddDeepHash
		/// with the Database and add-on map instead of being added directly.
		/// </summary>
		public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
		{
		 	Crc32 crc = new Crc32();
			// Global id and owner history are left out here too, so the deep hash follows content
			// only.
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, LongName, addOns);
			crc.Add((byte)CompositionType.Data); if( CompositionType.Data == DataEntry.Value ) { crc.Add((byte)CompositionType.Value); }
			// Each of the three enumerations adds one state byte and, when set, one value byte,
			// exactly as in ComputeContentHash.
			crc.Add((byte)UsageType.Data); if( UsageType.Data == DataEntry.Value ) { crc.Add((byte)UsageType.Value); }
			crc.Add((byte)PredefinedType.Data); if( PredefinedType.Data == DataEntry.Value ) { crc.Add((byte)PredefinedType.Value); }
			// Looks up the add-on list under this object's id; a null dictionary or an absent key
			// yields null.
			List<IfcId>? myAO = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> a1) ? a1 : null;
			crc.Add( SharedDeepComparison.DeepHashExpressSet(Database, myAO, addOns, true) );
		 	return crc.Inverse;
		}
		/// <summary>
		/// Deep equality over the same attributes as DeepHash, so objects that compare equal here
		/// also agree on the attributes DeepHash covers.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
		{
			// A different runtime type ends the comparison at once, before any reference is
			// resolved.
			if( !(item is IfcRoadPart o) ) { return false; }
			if( !ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, o.Database, o.Name, itemAddOns ) ) { return false; }
			if( !ImportDeepComparison.DeepEquals( Database, Description, thisAddOns, o.Database, o.Description, itemAddOns ) ) { return false; }
			if( !ImportDeepComparison.DeepEquals( Database, ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns ) ) { return false; }
			if( !ImportDeepComparison.DeepEquals( Database, ObjectPlacement, thisAddOns, o.Database, o.ObjectPlacement, itemAddOns ) ) { return false; }
			if( !ImportDeepComparison.DeepEquals( Database, Representation, thisAddOns, o.Database, o.Representation, itemAddOns ) ) { return false; }
			if( !ImportDeepComparison.DeepEquals( Database, LongName, thisAddOns, o.Database, o.LongName, itemAddOns ) ) { return false; }
			if( CompositionType!=o.CompositionType) { return false; }
			// UsageType and PredefinedType hold no references, so they are compared directly
			// instead of through ImportDeepComparison.
			if( UsageType!=o.UsageType) { return false; }
			if( PredefinedType!=o.PredefinedType) { return false; }
			// Each side looks up its own id in its own add-on dictionary, and either result may be
			// null.
			List<IfcId>? myAO = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> a1) ? a1 : null;
			List<IfcId>? oAO = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> a2) ? a2 : null;
			// The add-on sets are compared last, after every attribute has matched.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, myAO, thisAddOns, o.Database, oAO, itemAddOns, true);
		}
	}
} // NotIfc.Ifc4x3Add2
