/*
 * Represents one bridge-part entity in an IfcDatabase and handles its parsing, STEP-style text
 * output, copying, hashing and comparison. The public constructor computes a CRC32 content hash
 * over every field except GlobalId and OwnerHistory, then registers the object in its database.
 * Spawn, the string parser and AddCopyTo all go through that constructor. SameContent checks the
 * same field set that the content hash covers, while SameData also requires a matching GlobalId
 * and OwnerHistory. DeepHash and DeepEquals follow referenced entities and this entity's add-on
 * list instead of comparing raw ids.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcBridgePart : IfcFacilityPart {
		/// <summary>
		/// This is the only field declared in this class; every other field comes from the base
		/// type.
		/// </summary>
		public readonly Entry<IfcBridgePartTypeEnum> PredefinedType;

		public override IfcClassId ClassId() {
			return IfcClassId.IfcBridgePart;
		}

		/// <summary>
		/// The content hash is computed from the arguments before the private constructor runs, and
		/// the finished object is then registered, so every object built this way ends up in the
		/// given database.
		/// </summary>
		public IfcBridgePart (IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcFacilityUsageEnum> usageType_10, Entry<IfcBridgePartTypeEnum> predefinedType_11)
		: this (database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, usageType_10, predefinedType_11, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, usageType_10, predefinedType_11))
		{
			AddToDatabase();
		}

		/// <summary>
		/// This constructor assigns fields only and does not call AddToDatabase; the public
		/// constructor chains here with the precomputed hash.
		/// </summary>
		IfcBridgePart (IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcFacilityUsageEnum> usageType_10, Entry<IfcBridgePartTypeEnum> predefinedType_11, uint contentHash)
		: base (database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, usageType_10, contentHash) 
		{ 
			PredefinedType = predefinedType_11;;
		}

		public static IfcBridgePart Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcFacilityUsageEnum> usageType_10, Entry<IfcBridgePartTypeEnum> predefinedType_11) {
			// Throws when the GlobalId is already mapped in the database, so that two entities
			// cannot share one guid.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new System.Exception("IfcBridgePart.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one above the current maximum: a database whose highest id is 120
			// gives 121. The constructor then adds the object to the database.
			return new IfcBridgePart(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, usageType_10, predefinedType_11);
		}

		/// <summary>
		/// Reads fields from data[1] to data[10]; data[0] is not read, and the global id comes in
		/// as its own argument. Any index past the end of the list is read as "$", so with a
		/// data.Count of 5, indices 5 to 10 all read "$". A field that fails to parse is logged as
		/// an error, replaced by a Null entry and clears the success flag. The object is still
		/// built, added to the database and returned alongside the flag.
		/// </summary>
		public static (bool, IfcBase) TryBridgePartFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			bool s = true;
			string item = 1 < data.Count ? data[1] : "$";

			if(!item.TryFromIfcString(out Entry<IfcId> ownerHistory_2)) {
				s = false; 
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBridgePart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 2 < data.Count ? data[2] : "$";

			if(!item.TryFromIfcString(out Entry<IfcId> name_3)) {
				s = false; 
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBridgePart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 3 < data.Count ? data[3] : "$";

			if(!item.TryFromIfcString(out Entry<IfcId> description_4)) {
				s = false; 
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBridgePart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 4 < data.Count ? data[4] : "$";

			if(!item.TryFromIfcString(out Entry<IfcId> objectType_5)) {
				s = false; 
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBridgePart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 5 < data.Count ? data[5] : "$";

			if(!item.TryFromIfcString(out Entry<IfcId> objectPlacement_6)) {
				s = false; 
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBridgePart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 6 < data.Count ? data[6] : "$";

			if(!item.TryFromIfcString(out Entry<IfcId> representation_7)) {
				s = false; 
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBridgePart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 7 < data.Count ? data[7] : "$";

			if(!item.TryFromIfcString(out Entry<IfcId> longName_8)) {
				s = false; 
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBridgePart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				longName_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 8 < data.Count ? data[8] : "$";

			if(!item.TryFromIfcString(out Entry<IfcElementCompositionEnum> compositionType_9)) {
				s = false; 
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBridgePart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcElementCompositionEnum> from " + item);
				// Enum fields fall back to the enum's NULL member with a Null data state, in the
				// same way that reference fields fall back to IfcId.Null.
				compositionType_9 = new Entry<IfcElementCompositionEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcElementCompositionEnum.NULL);
			}
			item = 9 < data.Count ? data[9] : "$";

			if(!item.TryFromIfcString(out Entry<IfcFacilityUsageEnum> usageType_10)) {
				s = false; 
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBridgePart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcFacilityUsageEnum> from " + item);
				usageType_10 = new Entry<IfcFacilityUsageEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcFacilityUsageEnum.NULL);
			}
			item = 10 < data.Count ? data[10] : "$";

			if(!item.TryFromIfcString(out Entry<IfcBridgePartTypeEnum> predefinedType_11)) {
				s = false; 
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBridgePart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcBridgePartTypeEnum> from " + item);
				predefinedType_11 = new Entry<IfcBridgePartTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcBridgePartTypeEnum.NULL);
			}

			return (s, new IfcBridgePart (database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, usageType_10, predefinedType_11));
		}

		public override string ToString() {
			// Writes the entity as one instance line: the id text, "= IFCBRIDGEPART(", the fields
			// in the same order the parser reads them, then ");". Name, Description, ObjectType
			// and LongName are formatted through SelectToIfcString with the database; the other
			// fields format themselves.
			return this.IfcId.ToIfcString() + "= IFCBRIDGEPART(" +
				GlobalId.ToIfcString() + "," +
				OwnerHistory.ToIfcString() + "," +
				Name.SelectToIfcString(Database) + "," +
				Description.SelectToIfcString(Database) + "," +
				ObjectType.SelectToIfcString(Database) + "," +
				ObjectPlacement.ToIfcString() + "," +
				Representation.ToIfcString() + "," +
				LongName.SelectToIfcString(Database) + "," +
				CompositionType.ToIfcString() + "," +
				UsageType.ToIfcString() + "," +
				PredefinedType.ToIfcString() +
				");";
		}

		/// <summary>
		/// Adds no references of its own; every referenced id comes from the base class fields.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}

		public override void AddCopyTo (Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// Each id is translated through map before the copy is built, while GlobalId and the
			// three enum fields are passed across unchanged. The public constructor registers the
			// copy in other, so no explicit add is needed.
			var id = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var objectType_5 = ObjectType.IfcIdCopy(map);
			var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			var representation_7 = Representation.IfcIdCopy(map);
			var longName_8 = LongName.IfcIdCopy(map);
			new IfcBridgePart(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, CompositionType, UsageType, PredefinedType);
		}

		public override bool SameData (IIfcBase item) {
			if(item == null)
				return false;
			if(!(item is IfcBridgePart i))
				return false;
			// GlobalId and OwnerHistory are checked only here. SameContent leaves them out, so two
			// parts with different guids can still have the same content.
			if (GlobalId != i.GlobalId)
				return false;
			if (OwnerHistory != i.OwnerHistory)
				return false;
			return SameContent(i);
		}

		/// <summary>
		/// Compares exactly the fields that ComputeContentHash covers. A field added to one must be
		/// added to the other, or objects with equal content could get different hashes.
		/// </summary>
		public override bool SameContent (IIfcBase item) {
			if(item == null)
				return false;
			if(!(item is IfcBridgePart i))
				return false;
			if (Name != i.Name)
				return false;
			if (Description != i.Description)
				return false;
			if (ObjectType != i.ObjectType)
				return false;
			if (ObjectPlacement != i.ObjectPlacement)
				return false;
			if (Representation != i.Representation)
				return false;
			if (LongName != i.LongName)
				return false;
			if (CompositionType != i.CompositionType)
				return false;
			if (UsageType != i.UsageType)
				return false;
			if (PredefinedType != i.PredefinedType)
				return false;
			return true;
		}

		static uint ComputeContentHash(Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> objectType_5,Entry<IfcId> objectPlacement_6,Entry<IfcId> representation_7,Entry<IfcId> longName_8,Entry<IfcElementCompositionEnum> compositionType_9,Entry<IfcFacilityUsageEnum> usageType_10,Entry<IfcBridgePartTypeEnum> predefinedType_11) {
			var crc32 = new Obtevia.Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(objectType_5);
			crc32.Add(objectPlacement_6);
			crc32.Add(representation_7);
			crc32.Add(longName_8);
			// Each enum adds its data-state byte first and its value only when the state is Value.
			// As a result, a Null or other non-Value entry hashes the same whatever enum member it
			// holds.
			crc32.Add((byte)compositionType_9.Data);
			if (compositionType_9.Data == DataEntry.Value) crc32.Add((byte)compositionType_9.Value);
			crc32.Add((byte)usageType_10.Data);
			if (usageType_10.Data == DataEntry.Value) crc32.Add((byte)usageType_10.Value);
			crc32.Add((byte)predefinedType_11.Data);
			if (predefinedType_11.Data == DataEntry.Value) crc32.Add((byte)predefinedType_11.Value);
			return crc32.Inverse;
		}

		/// <summary>
		/// Returns an empty sequence, so this type names no entity that it is an add-on to.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
			return System.Linq.Enumerable.Empty<IfcId> ();
		}

		/// <summary>
		/// Unlike ComputeContentHash, each reference field is hashed through AddDeepHash with the
		/// database and add-on map, and GlobalId and OwnerHistory are left out.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc32 = new Obtevia.Crc32();
			crc32.AddDeepHash(Database, Name, addOns);
			crc32.AddDeepHash(Database, Description, addOns);
			crc32.AddDeepHash(Database, ObjectType, addOns);
			crc32.AddDeepHash(Database, ObjectPlacement, addOns);
			crc32.AddDeepHash(Database, Representation, addOns);
			crc32.AddDeepHash(Database, LongName, addOns);
			crc32.Add((byte)CompositionType.Data);
			if (CompositionType.Data == DataEntry.Value)
				crc32.Add((byte)CompositionType.Value);
			crc32.Add((byte)UsageType.Data);
			if (UsageType.Data == DataEntry.Value)
				crc32.Add((byte)UsageType.Value);
			crc32.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				crc32.Add((byte)PredefinedType.Value);
			{
				List<IfcId> elem;
				// Looks up this entity's add-on list; a null map or a missing key yields null,
				// which is passed on to DeepHashExpressSet.
				List<IfcId> addon = (addOns == null || (!addOns.TryGetValue(this.IfcId, out elem))) ? null : elem;
				crc32.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addon, addOns, true));
			}
			return crc32.Inverse;
		}

		/// <summary>
		/// Covers the same fields as DeepHash: references are compared deeply across the two
		/// databases, enums are compared directly, and the add-on sets are compared last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item == null)
				return false;
			if(!(item is IfcBridgePart i))
				return false;
			if (ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns) == false)
				return false;
			if (ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns) == false)
				return false;
			if (ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, i.Database, i.ObjectType, itemAddOns) == false)
				return false;
			if (ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, i.Database, i.ObjectPlacement, itemAddOns) == false)
				return false;
			if (ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, i.Database, i.Representation, itemAddOns) == false)
				return false;
			if (ImportDeepComparison.DeepEquals(Database, LongName, thisAddOns, i.Database, i.LongName, itemAddOns) == false)
				return false;
			if (CompositionType != i.CompositionType)
				return false;
			if (UsageType != i.UsageType)
				return false;
			if (PredefinedType != i.PredefinedType)
				return false;
			{
				List<IfcId> elem;
				// Each side's add-on list is looked up in its own map under its own id, and either
				// list may be null when the map or the key is absent.
				List<IfcId> addOn = (thisAddOns == null || (!thisAddOns.TryGetValue(this.IfcId, out elem))) ? null : elem;
				List<IfcId> elem2;
				List<IfcId> itemAddOn = (itemAddOns == null || (!itemAddOns.TryGetValue(i.IfcId, out elem2))) ? null : elem2;
				if (SharedDeepComparison.DeepEqualsExpressSet(this.Database, addOn, thisAddOns, i.Database, itemAddOn, itemAddOns, true) == false)
					return false;
			}
			return true;
		}
	}
} // NotIfc.Ifc4x3Add2
