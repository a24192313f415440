/*
 * Holds one protective device tripping unit type record and moves it between text, database and
 * copies. A record is built by parsing the comma-separated attribute texts of one entity line, by
 * Spawn with a fresh id, or by the copy methods. The public constructor registers the object in
 * its database, while the private one only builds it. Equality and hashing come at two depths:
 * SameData and SameContent compare the stored ids directly, while DeepHash and DeepEquals follow
 * references through the database and include attached add-ons. SpawnDeepCopyTo uses the content
 * hash to find and reuse an equal record in the target before it creates one.
 */
namespace NotIfc.Ifc4
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;

	using Obtevia;

	public sealed class IfcProtectiveDeviceTrippingUnitType : IfcDistributionControlElementType
	{
		/// <summary>
		/// The only attribute this class adds to its base. It is readonly and set once by the
		/// private constructor, so any change means building a new object.
		/// </summary>
		public readonly Entry<IfcProtectiveDeviceTrippingUnitTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcProtectiveDeviceTrippingUnitType;
		}

		/// <summary>
		/// Computes the content hash from the attributes and passes it to the private constructor.
		/// It then registers the object, so every caller of this overload, including the parser and
		/// AddCopyTo, adds it to the given database.
		/// </summary>
		public IfcProtectiveDeviceTrippingUnitType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcProtectiveDeviceTrippingUnitTypeEnum> predefinedType_10)
		 : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			this.AddToDatabase();
		}

		/// <summary>
		/// Builds the object without registering it. SpawnDeepCopyTo relies on this to make a probe
		/// object with a null database, and to delay registration of a new item until after its id
		/// is chosen.
		/// </summary>
		private IfcProtectiveDeviceTrippingUnitType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcProtectiveDeviceTrippingUnitTypeEnum> predefinedType_10, uint contentHash)
		 : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			this.PredefinedType = predefinedType_10;
		}

		public static IfcProtectiveDeviceTrippingUnitType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcProtectiveDeviceTrippingUnitTypeEnum> predefinedType_10)
		{
			// A global id may appear only once per database, so a duplicate throws instead of
			// creating a second record.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcProtectiveDeviceTrippingUnitType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			// The new id is one past the current maximum, so if MaxIfcId returns 41 the record
			// gets id 42.
			return new IfcProtectiveDeviceTrippingUnitType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Index 0 of data holds the GlobalId, which arrives already parsed as globalId_1, so
		/// parsing starts at index 1. Each failed attribute is reported and reset to an unset
		/// entry, and parsing goes on. This means the object is still built and registered even
		/// when success is false.
		/// </summary>
		public static (bool success, IfcBase item) TryProtectiveDeviceTrippingUnitTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// GlobalId

			// OwnerHistory
			var ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			string ownerHistory_2_data;
			bool success = true;
			// A missing slot is read as the text "$", so a short data list parses the same as a
			// list that spells out "$". The same fallback is used for every attribute below.
			ownerHistory_2_data = (1 < data.Count ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(ownerHistory_2_data, out ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcProtectiveDeviceTrippingUnitType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ownerHistory_2_data);
				// Resets the entry after a failed parse so that the constructor never sees
				// whatever the failed parse left in the out variable.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// Name
			var name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			string name_3_data;
			name_3_data = (2 < data.Count ? data[2] : "$");
			if (!ImportIO.TryFromIfcString(name_3_data, out name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcProtectiveDeviceTrippingUnitType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + name_3_data);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// Description
			var description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			string description_4_data;
			description_4_data = (3 < data.Count ? data[3] : "$");
			if (!ImportIO.TryFromIfcString(description_4_data, out description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcProtectiveDeviceTrippingUnitType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + description_4_data);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// ApplicableOccurrence
			var applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			string applicableOccurrence_5_data;
			applicableOccurrence_5_data = (4 < data.Count ? data[4] : "$");
			if (!ImportIO.TryFromIfcString(applicableOccurrence_5_data, out applicableOccurrence_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcProtectiveDeviceTrippingUnitType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + applicableOccurrence_5_data);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// HasPropertySets
			var hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			string hasPropertySets_6_data;
			hasPropertySets_6_data = (5 < data.Count ? data[5] : "$");
			if (!ImportIO.TryFromIfcString(hasPropertySets_6_data, out hasPropertySets_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcProtectiveDeviceTrippingUnitType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + hasPropertySets_6_data);
				// Unset collections fall back to the shared empty id collection rather than null.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			// RepresentationMaps
			var representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			string representationMaps_7_data;
			representationMaps_7_data = (6 < data.Count ? data[6] : "$");
			if (!ImportIO.TryFromIfcString(representationMaps_7_data, out representationMaps_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcProtectiveDeviceTrippingUnitType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + representationMaps_7_data);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			// Tag
			var tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			string tag_8_data;
			tag_8_data = (7 < data.Count ? data[7] : "$");
			if (!ImportIO.TryFromIfcString(tag_8_data, out tag_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcProtectiveDeviceTrippingUnitType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tag_8_data);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// ElementType
			var elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			string elementType_9_data;
			elementType_9_data = (8 < data.Count ? data[8] : "$");
			if (!ImportIO.TryFromIfcString(elementType_9_data, out elementType_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcProtectiveDeviceTrippingUnitType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + elementType_9_data);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// PredefinedType
			var predefinedType_10 = new Entry<IfcProtectiveDeviceTrippingUnitTypeEnum>(DataEntry.Null, IfcProtectiveDeviceTrippingUnitTypeEnum.NULL);
			string predefinedType_10_data;
			predefinedType_10_data = (9 < data.Count ? data[9] : "$");
			if (!ImportIO.TryFromIfcString(predefinedType_10_data, out predefinedType_10))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcProtectiveDeviceTrippingUnitType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcProtectiveDeviceTrippingUnitTypeEnum> from " + predefinedType_10_data);
				predefinedType_10 = new Entry<IfcProtectiveDeviceTrippingUnitTypeEnum>(DataEntry.Null, IfcProtectiveDeviceTrippingUnitTypeEnum.NULL);
			}

			// Returns the object together with the flag, so the caller gets an object whether or
			// not parsing succeeded and must check the flag.
			return (success, new IfcProtectiveDeviceTrippingUnitType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Writes the attributes in the same order the parser reads them from data, so parsing this
		/// output gives back the same slots. Name, Description, ApplicableOccurrence, Tag and
		/// ElementType are written through SelectToIfcString with the database, and the other
		/// attributes without it.
		/// </summary>
		public override string ToString()
		{
			return this.IfcId.ToIfcString() + "= IFCPROTECTIVEDEVICETRIPPINGUNITTYPE("
				+ GlobalId.ToIfcString() + ","
				+ OwnerHistory.ToIfcString() + ","
				+ Name.SelectToIfcString(Database) + ","
				+ Description.SelectToIfcString(Database) + ","
				+ ApplicableOccurrence.SelectToIfcString(Database) + ","
				+ HasPropertySets.ToIfcString() + ","
				+ RepresentationMaps.ToIfcString() + ","
				+ Tag.SelectToIfcString(Database) + ","
				+ ElementType.SelectToIfcString(Database) + ","
				+ PredefinedType.ToIfcString() + ");";
		}

		/// <summary>
		/// PredefinedType holds an enum and no id, so this class adds no references beyond those
		/// the base reports.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Every id-bearing attribute and the record's own id are translated through map. GlobalId
		/// and PredefinedType carry over unchanged. The public constructor registers the copy in
		/// other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id_copy = this.IfcId.IfcIdCopy(map);
			var ownerHistory_2_copy = OwnerHistory.IfcIdCopy(map);
			var name_3_copy = Name.IfcIdCopy(map);
			var description_4_copy = Description.IfcIdCopy(map);
			var applicableOccurrence_5_copy = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_6_copy = HasPropertySets.IfcIdCopy(map);
			var representationMaps_7_copy = RepresentationMaps.IfcIdCopy(map);
			var tag_8_copy = Tag.IfcIdCopy(map);
			var elementType_9_copy = ElementType.IfcIdCopy(map);
			new IfcProtectiveDeviceTrippingUnitType(other, id_copy, GlobalId, ownerHistory_2_copy, name_3_copy, description_4_copy, applicableOccurrence_5_copy, hasPropertySets_6_copy, representationMaps_7_copy, tag_8_copy, elementType_9_copy, PredefinedType);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An id already in map has been copied or matched earlier in this pass, so skipping it
			// keeps shared records from being copied twice.
			if (!map.ContainsKey(this.IfcId))
			{
				// Referenced records are spawned first, so that map already holds their target ids
				// when the copies of these attributes are built.
				var ownerHistory_2_copy = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var name_3_copy = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var description_4_copy = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var applicableOccurrence_5_copy = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var hasPropertySets_6_copy = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var representationMaps_7_copy = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var tag_8_copy = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var elementType_9_copy = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// If the target already uses this global id, a fresh one is drawn from the target,
				// which keeps ids unique there.
				var globalId_1_copy = target.GetIfcIdForGuid(this.GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
				var contentHash = ComputeContentHash(name_3_copy, description_4_copy, applicableOccurrence_5_copy, hasPropertySets_6_copy, representationMaps_7_copy, tag_8_copy, elementType_9_copy, PredefinedType);
				// The probe object has a null database and no id, and is never registered. It only
				// lets the target look up existing records with the same content hash.
				var candidates = target.ExistingIfcId(new IfcProtectiveDeviceTrippingUnitType(null, IfcId.Null, globalId_1_copy, ownerHistory_2_copy, name_3_copy, description_4_copy, applicableOccurrence_5_copy, hasPropertySets_6_copy, representationMaps_7_copy, tag_8_copy, elementType_9_copy, PredefinedType, contentHash));
				if (candidates != null)
				{
					// Candidates are tried in ascending id order, so when several are equal the
					// lowest id is reused each time. The comparison runs against this source
					// object, with references resolved in each object's own database.
					foreach (var i in candidates.OrderBy(x => x.Id))
					{
						var other = (IfcProtectiveDeviceTrippingUnitType)target.GetObject(i);
						if (DeepEquals(thisAddOns, other, targetAddOns, false))
						{
							map.Add(IfcId, i);
							return;
						}
					}
				}
				// Registration happens before the map entry and the add-ons, so the add-ons can
				// hook onto an id that already exists in target.
				var newItem = new IfcProtectiveDeviceTrippingUnitType(target, new IfcId(target.MaxIfcId() + 1), globalId_1_copy, ownerHistory_2_copy, name_3_copy, description_4_copy, applicableOccurrence_5_copy, hasPropertySets_6_copy, representationMaps_7_copy, tag_8_copy, elementType_9_copy, PredefinedType, contentHash);
				newItem.AddToDatabase();
				// Recording the mapping before the add-ons are spawned lets any add-on that refers
				// back to this record resolve to the new id.
				map.Add(IfcId, newItem.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out var addons))
				{
					if (addons != null)
					{
						// Add-on ids that no longer resolve to an object in the source database
						// are skipped.
						foreach (var add in addons.Select(id => Database.GetObject(id)).Where(x => x != null))
						{
							add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newItem.IfcId);
						}
					}
				}
			}
		}

		/// <summary>
		/// Records of this type attach to nothing as add-ons, which matches the empty AddOnTo, so
		/// there is nothing to hook here.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{

		}

		/// <summary>
		/// Extends SameContent with GlobalId and OwnerHistory, so two records with the same content
		/// but different global ids count as different here.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (!(item is IfcProtectiveDeviceTrippingUnitType other))
				return false;
			if (GlobalId != other.GlobalId)
				return false;
			if (OwnerHistory != other.OwnerHistory)
				return false;
			return SameContent(other);
		}

		/// <summary>
		/// Compares the stored ids without following them, so equal content held in different
		/// records does not match. HasPropertySets uses the set comparison, while
		/// RepresentationMaps uses the plain content comparison.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (!(item is IfcProtectiveDeviceTrippingUnitType other))
				return false;
			if (Name != other.Name)
				return false;
			if (Description != other.Description)
				return false;
			if (ApplicableOccurrence != other.ApplicableOccurrence)
				return false;
			if (!HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets))
				return false;
			if (!RepresentationMaps.ContentEquals(other.RepresentationMaps))
				return false;
			if (Tag != other.Tag)
				return false;
			if (ElementType != other.ElementType)
				return false;
			if (PredefinedType != other.PredefinedType)
				return false;
			return true;
		}

		/// <summary>
		/// Covers the same attributes that SameContent compares and leaves out GlobalId and
		/// OwnerHistory, so records equal under SameContent get equal hashes. The set and list
		/// variants for HasPropertySets and RepresentationMaps mirror those in SameContent and must
		/// stay paired with them.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcProtectiveDeviceTrippingUnitTypeEnum> predefinedType_10)
		{
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(applicableOccurrence_5);
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			crc.Add(tag_8);
			crc.Add(elementType_9);
			// The presence marker is always hashed, but the enum value is hashed only when one is
			// set. Two unset entries therefore hash alike whatever placeholder they hold.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
			{
				crc.Add((byte)predefinedType_10.Value);
			}
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes the same attributes in the same order as DeepEquals compares them, following
		/// references through Database. It then adds the add-ons attached at this id as a set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
			crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			crc.AddDeepHash(Database, RepresentationMaps, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.AddDeepHash(Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{
				crc.Add((byte)PredefinedType.Value);
			}
			// A null addOns map or an id with no entry both give null, which is passed on as no
			// add-ons.
			var includedAddOnsAt_this = addOns != null && addOns.TryGetValue(IfcId, out var ao) ? ao : null;
			crc.Add(Database.DeepHashExpressSet(includedAddOnsAt_this, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Follows references in both databases, so records in different databases can match when
		/// what they refer to is equal. GlobalId and OwnerHistory are not compared.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcProtectiveDeviceTrippingUnitType other))
				return false;
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
				return false;
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
				return false;
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
				return false;
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns))
				return false;
			if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
				return false;
			if (!Database.DeepEquals(ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns))
				return false;
			// PredefinedType holds no reference, so it is compared directly rather than through
			// the database.
			if (PredefinedType != other.PredefinedType)
				return false;
			var includedAddOnsAt_this = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var ao) ? ao : null;
			var includedAddOnsAt_other = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var aoo) ? aoo : null;
			// Add-ons attached at each record's own id must also match as sets. Records that are
			// otherwise equal but carry different add-ons are not treated as equal.
			if (!Database.DeepEqualsExpressSet(includedAddOnsAt_this, thisAddOns, other.Database, includedAddOnsAt_other, itemAddOns, true))
				return false;
			return true;
		}
	}
}
