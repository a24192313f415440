/*
 * Defines the humidifier entity: it is built from parsed STEP text, written back as a STEP line,
 * and copied between databases. Both construction paths funnel into one private constructor. The
 * public one first computes a CRC content hash and then registers the object. The private one does
 * not register it, so SpawnDeepCopyTo can build an unregistered probe for lookup. The content
 * hash, SameContent, DeepHash and DeepEquals all cover the same attributes: Name through Tag plus
 * PredefinedType. GlobalId and OwnerHistory are left out, so objects that differ only in identity
 * or history count as the same content.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcHumidifier : IfcEnergyConversionDevice
	{
		/// <summary>
		/// Enum-valued entry, not a reference. It adds no ids to ReferencedIfcIds, and copies carry
		/// it over unchanged instead of remapping it.
		/// </summary>
		public readonly Entry<IfcHumidifierTypeEnum> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcHumidifier; }



		/// <summary>
		/// Computes the content hash from the attributes before chaining, then registers the object
		/// through AddToDatabase. Every caller that uses this constructor therefore inserts into
		/// the given database.
		/// </summary>
		public IfcHumidifier(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcHumidifierTypeEnum> predefinedType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Assigns fields only and never calls AddToDatabase. The caller supplies the hash and
		/// decides whether the object is registered.
		/// </summary>
		IfcHumidifier(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcHumidifierTypeEnum> predefinedType_9, uint contentHash)
				: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// Allocates the next id after the database maximum, so a database whose highest id is 41
		/// gives the new humidifier id 42.
		/// </summary>
		public static IfcHumidifier Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcHumidifierTypeEnum> predefinedType_9)
		{
			// Rejects a duplicate GlobalId by throwing rather than creating a second object with
			// the same guid.
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new Exception("IfcHumidifier.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcHumidifier(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}



		/// <summary>
		/// Reads attributes from data by position, from index 1 to index 8. Index 0 is not read
		/// here, since the guid arrives already parsed as globalId_1.
		/// </summary>
		public static (bool, IfcBase) TryHumidifierFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// Stays true only if every attribute parses. A failed attribute is logged and replaced
			// by a null entry, and the object is still constructed and returned together with the
			// false flag.
			bool success = true;

			// A short list is tolerated: any missing trailing position is read as "$", the STEP
			// marker for an unset attribute.
			var txtOwnerHistory = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(txtOwnerHistory, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcHumidifier " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + txtOwnerHistory);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			var txtName = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(txtName, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcHumidifier " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + txtName);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			var txtDescription = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(txtDescription, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcHumidifier " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + txtDescription);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			var txtObjectType = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(txtObjectType, out Entry<IfcId> objectType_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcHumidifier " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + txtObjectType);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			var txtObjectPlacement = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(txtObjectPlacement, out Entry<IfcId> objectPlacement_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcHumidifier " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + txtObjectPlacement);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			var txtRepresentation = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(txtRepresentation, out Entry<IfcId> representation_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcHumidifier " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + txtRepresentation);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			var txtTag = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(txtTag, out Entry<IfcId> tag_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcHumidifier " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + txtTag);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// PredefinedType parses as an enum entry. On failure it falls back to
			// IfcHumidifierTypeEnum.NULL with a null data flag.
			var txtPredefinedType = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(txtPredefinedType, out Entry<IfcHumidifierTypeEnum> predefinedType_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcHumidifier " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcHumidifierTypeEnum> from " + txtPredefinedType);
				predefinedType_9 = new Entry<IfcHumidifierTypeEnum>(DataEntry.Null, IfcHumidifierTypeEnum.NULL);
			}

			// Uses the registering constructor, so a partly failed parse still adds the object to
			// the database.
			return (success, new IfcHumidifier(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		public override string ToString()
		{
			// Writes attributes in the same order the importer reads them. Name, Description,
			// ObjectType and Tag go through SelectToIfcString with the database, while the other
			// references are written with ToIfcString alone.
			return ImportIO.ToIfcString(IfcId) + "= IFCHUMIDIFIER(" +
					global::ImportIO.ToIfcString(GlobalId) + "," +
					ImportIO.ToIfcString(OwnerHistory) + "," +
					ImportIO.SelectToIfcString(Name, Database) + "," +
					ImportIO.SelectToIfcString(Description, Database) + "," +
					ImportIO.SelectToIfcString(ObjectType, Database) + "," +
					ImportIO.ToIfcString(ObjectPlacement) + "," +
					ImportIO.ToIfcString(Representation) + "," +
					ImportIO.SelectToIfcString(Tag, Database) + "," +
					ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// Returns a new object with the same IfcId and GlobalId. Only the placement and
		/// representation are replaced, and each entry is marked Null when its id IsNull. Because
		/// the registering constructor is used, the hash is recomputed and the object is added to
		/// the database.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			return new IfcHumidifier(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Nothing is added to the base set, because the only attribute declared here is an
			// enum.
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Remaps the object's own id and every reference through map and builds the copy in other.
		/// GlobalId and PredefinedType are copied as they are, without the guid check that Spawn
		/// performs.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id_0Prime = IfcId.IfcIdCopy(map);
			var ownerHistory_2Prime = OwnerHistory.IfcIdCopy(map);
			var name_3Prime = Name.IfcIdCopy(map);
			var description_4Prime = Description.IfcIdCopy(map);
			var objectType_5Prime = ObjectType.IfcIdCopy(map);
			var objectPlacement_6Prime = ObjectPlacement.IfcIdCopy(map);
			var representation_7Prime = Representation.IfcIdCopy(map);
			var tag_8Prime = Tag.IfcIdCopy(map);

			new IfcHumidifier(other, id_0Prime, GlobalId, ownerHistory_2Prime, name_3Prime, description_4Prime, objectType_5Prime, objectPlacement_6Prime, representation_7Prime, tag_8Prime, PredefinedType);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// A source id already in map has been copied or matched before, so repeated calls and
			// shared references produce one target object.
			if (!map.ContainsKey(IfcId))
			{
				// Referenced objects are spawned first so that their target ids are known before
				// the hash and the match search use them.
				var ownerHistory_2Prime = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var name_3Prime = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var description_4Prime = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectType_5Prime = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectPlacement_6Prime = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var representation_7Prime = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var tag_8Prime = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

				// A guid already present in the target is replaced by a freshly spawned one.
				// Otherwise the original guid is kept.
				var globalId_1Prime = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
				var hash = ComputeContentHash(name_3Prime, description_4Prime, objectType_5Prime, objectPlacement_6Prime, representation_7Prime, tag_8Prime, PredefinedType);
				// The probe has no database and a null id; it only serves as a key for
				// ExistingIfcId. The result may be null when no object in the target has an equal
				// hash.
				var existingIds = target.ExistingIfcId(new IfcHumidifier(null, IfcId.Null, globalId_1Prime, ownerHistory_2Prime, name_3Prime, description_4Prime, objectType_5Prime, objectPlacement_6Prime, representation_7Prime, tag_8Prime, PredefinedType, hash));
				if (existingIds != null)
					foreach (var item in existingIds.OrderBy(x => x.Id))
					{
						var existing = (IfcHumidifier)target.GetObject(item);
						if (DeepEquals(thisAddOns, existing, targetAddOns, false))
						{
							// Reusing an existing target object ends the call here, so this
							// object's add-ons are not spawned onto it.
							map.Add(IfcId, item);
							return;
						}
					}

				// No match was found, so the object is built with the next free target id and then
				// registered explicitly, because the private constructor skips registration.
				var created = new IfcHumidifier(target, new IfcId(target.MaxIfcId() + 1), globalId_1Prime, ownerHistory_2Prime, name_3Prime, description_4Prime, objectType_5Prime, objectPlacement_6Prime, representation_7Prime, tag_8Prime, PredefinedType, hash);
				created.AddToDatabase();
				map.Add(IfcId, created.IfcId);

				// Add-ons are spawned after the new object is mapped and are hooked to its id. A
				// null list or ids that no longer resolve to an object are skipped.
				if (thisAddOns.TryGetValue(IfcId, out var addOns))
					if (addOns != null)
						foreach (IfcBase addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
							addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, created.IfcId);
			}
		}
		/// <summary>
		/// Does nothing, consistent with AddOnTo returning no ids: a humidifier never acts as an
		/// add-on hooked onto another object.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		public override bool SameData(IIfcBase item)
		{
			// Extends SameContent with GlobalId and OwnerHistory, the two attributes that the
			// content hash omits.
			if (item is IfcHumidifier tItem)
				return GlobalId == tItem.GlobalId && OwnerHistory == tItem.OwnerHistory && SameContent(tItem);
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcHumidifier tItem)
				return Name == tItem.Name && Description == tItem.Description && ObjectType == tItem.ObjectType && ObjectPlacement == tItem.ObjectPlacement && Representation == tItem.Representation && Tag == tItem.Tag && PredefinedType == tItem.PredefinedType;
			return false;
		}
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcHumidifierTypeEnum> predefinedType_9)
		{
			// Feed order matters. Reordering these calls changes every hash and breaks
			// ExistingIfcId lookups against objects hashed earlier.
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, objectPlacement_6);
			ImportIO.Add(crc, representation_7);
			ImportIO.Add(crc, tag_8);
			// The data flag byte is hashed before the value, so a null entry and a set entry hash
			// differently. The value byte is added only when the flag is Value.
			crc.Add((byte)(predefinedType_9.Data));
			if (predefinedType_9.Data == DataEntry.Value)
				crc.Add((byte)(predefinedType_9.Value));
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Follows each reference into Database instead of hashing raw ids. This lets equal
		/// structures in different databases, with different ids, hash alike. It mirrors DeepEquals
		/// field for field and then folds in the hash of this object's add-on set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ObjectType, addOns);
			crc.AddDeepHash(Database, ObjectPlacement, addOns);
			crc.AddDeepHash(Database, Representation, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.Add((byte)(PredefinedType.Data));
			if (PredefinedType.Data == DataEntry.Value)
				crc.Add((byte)(PredefinedType.Value));
			// An id with no add-on list, or a null addOns dictionary, contributes the hash of a
			// null set.
			var thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var I) ? I : null);
			crc.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
			return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (item is IfcHumidifier tItem)
			{
				// Each reference is resolved in its own database, this one against Database and
				// the other against tItem.Database, so the two sides may come from different
				// models.
				if (!Database.DeepEquals(Name, thisAddOns, tItem.Database, tItem.Name, itemAddOns))
					return false;
				if (!Database.DeepEquals(Description, thisAddOns, tItem.Database, tItem.Description, itemAddOns))
					return false;
				if (!Database.DeepEquals(ObjectType, thisAddOns, tItem.Database, tItem.ObjectType, itemAddOns))
					return false;
				if (!Database.DeepEquals(ObjectPlacement, thisAddOns, tItem.Database, tItem.ObjectPlacement, itemAddOns))
					return false;
				if (!Database.DeepEquals(Representation, thisAddOns, tItem.Database, tItem.Representation, itemAddOns))
					return false;
				if (!Database.DeepEquals(Tag, thisAddOns, tItem.Database, tItem.Tag, itemAddOns))
					return false;
				// The enum entry is compared directly, because there is no referenced object to
				// resolve.
				if (PredefinedType != tItem.PredefinedType)
					return false;
				// Each side's add-ons are looked up by its own IfcId in its own dictionary,
				// because the two objects normally have different ids.
				var thisAddOns1 = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var vI) ? vI : null);
				var itemAddOns1 = (itemAddOns != null && itemAddOns.TryGetValue(tItem.IfcId, out var vAddOnsV) ? vAddOnsV : null);
				return Database.DeepEqualsExpressSet(thisAddOns1, thisAddOns, tItem.Database, itemAddOns1, itemAddOns, true);
			}
			return false;
		}
	}
}
