/*
 * Holds one footing-type record of an IfcDatabase: it is built from parsed fields or copied from
 * another record, written back out as an IFCFOOTINGTYPE line, and compared with other records. The
 * public constructor computes a content hash and then registers the object. The private
 * constructor only assigns fields, so SpawnDeepCopyTo can build an unregistered probe and register
 * the real copy itself. The content hash and SameContent cover the fields from Name onward.
 * SameData also checks GlobalId and OwnerHistory. DeepHash and DeepEquals follow references into
 * the database and include add-ons keyed by this record's id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
	//ENTITY IfcFootingType
	public sealed class IfcFootingType : IfcBuildingElementType
	{
		/// <summary>
		/// The one attribute this type adds to its base. It is an enum entry, not a reference, so
		/// copying passes it through unchanged and it takes no part in id remapping.
		/// </summary>
		public readonly Entry<IfcFootingTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcFootingType;
		}

		#region Constructor

		/// <summary>
		/// The content hash is computed before the private constructor runs, from the same
		/// arguments. AddToDatabase is called only after PredefinedType is assigned, so the
		/// registered object is complete. The parser and AddCopyTo both construct through this
		/// overload, so their results are registered at once.
		/// </summary>
		public IfcFootingType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFootingTypeEnum> predefinedType_10)
		 : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Assigns fields without registering. SpawnDeepCopyTo calls it with a null database to
		/// build a lookup probe, and again for the real copy, which it then registers explicitly.
		/// </summary>
		private IfcFootingType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFootingTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// A guid that is already present in db raises an exception rather than creating a
		/// duplicate. The new id is one above the current maximum: if MaxIfcId() returns 41, the
		/// record gets id 42.
		/// </summary>
		public static IfcFootingType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFootingTypeEnum> predefinedType_10)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcFootingType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcFootingType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		#endregion

		#region Parser

		/// <summary>
		/// Reads attributes from data positions 1 to 9 in order, one position per attribute;
		/// position 0 is not read here. A parse failure logs an error, substitutes a Null entry and
		/// carries on. The object is therefore always constructed and registered, and the flag only
		/// reports whether every field parsed.
		/// </summary>
		public static (bool, IfcBase) TryFootingTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			var success = true;
			// Positions past the end of data are read as "$". With five elements, for example,
			// positions 5 through 9 all get "$".
			var str = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFootingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFootingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFootingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> applicableOccurrence_5))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFootingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFootingType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
				// Collection fields fall back to the shared empty id collection rather than to a
				// single null id.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			str = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFootingType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			str = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFootingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> elementType_9))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFootingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcFootingTypeEnum> predefinedType_10))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFootingType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcFootingTypeEnum> from " + str);
				predefinedType_10 = new Entry<IfcFootingTypeEnum>(DataEntry.Null, IfcFootingTypeEnum.NULL);
			}
			// The record is returned together with the flag, so a caller that ignores a false flag
			// still gets an object with Null fields.
			return (success,
				new IfcFootingType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Select-typed attributes are rendered through the database, while OwnerHistory, the two
		/// collections and PredefinedType render directly. The order of attributes here matches the
		/// parser's positions 1 to 9.
		/// </summary>
		public override string ToString()
		{
			return IfcId.ToIfcString() + "= IFCFOOTINGTYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ElementType.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");";
		}

		#endregion

		/// <summary>
		/// PredefinedType holds no id, so the base list of references is complete for this type.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		#region Copy

		/// <summary>
		/// Each reference and this record's own id are translated through map. GlobalId and
		/// PredefinedType are kept as they are. Using the public constructor registers the copy in
		/// other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId idCopy = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
			new IfcFootingType(other, idCopy, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
		}

		#endregion

		#region Spawn

		/// <summary>
		/// Does nothing if this id is already mapped. Referenced objects are spawned first, so
		/// their target ids are known before this record's hash and probe are built.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				
				// A guid already used in target is replaced with a freshly spawned one, so the
				// copy never shares a guid there.
				Obtevia.QGuid idCopy = GlobalId;
				if (target.GetIfcIdForGuid(GlobalId).HasValue)
					idCopy = target.SpawnGuid();
				
				var hash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
								
				IfcId newId;
				// The probe has no database and a Null id; it only serves ExistingIfcId in looking
				// up candidates in target.
				var equalIds = target.ExistingIfcId(new IfcFootingType(null, NotIfc.IfcId.Null, idCopy, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9,
					PredefinedType, hash));
				if (equalIds != null)
				{
					// Candidates are tried in ascending id order, so when several match, the
					// lowest id is reused each time.
					foreach (var eqId in equalIds.OrderBy(x => x.Id))
					{
						var equal = (IfcFootingType)target.GetObject(eqId);
						if (DeepEquals(thisAddOns, equal, targetAddOns, false))
						{
							// An existing deep-equal record is reused instead of creating a copy,
							// and nothing more is spawned for this id.
							map.Add(IfcId, eqId);
							return;
						}
					}
				}
				{
					newId = new IfcId(target.MaxIfcId() + 1);
					var spawn = new IfcFootingType(target, newId, idCopy, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9,
						PredefinedType, hash);
					spawn.AddToDatabase();
					// The mapping is added before add-ons are spawned, so an add-on that refers
					// back to this record finds it already in map.
					map.Add(IfcId, newId);
					if ((thisAddOns).TryGetValue(IfcId, out var addOns) && addOns != null)
					{
						foreach (var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
							addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
					}
				}
			}
		}

		/// <summary>
		/// Intentionally empty: AddOnTo returns nothing, so this type never attaches to another
		/// record as an add-on.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
#endregion

		#region Compare/Equal/Hash

		/// <summary>
		/// Matches only when guid and owner history are equal as well as the content checked by
		/// SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null)
			{
				if (item is IfcFootingType ifc)
				{
					if (GlobalId == ifc.GlobalId && OwnerHistory == ifc.OwnerHistory)
						return SameContent(ifc);
				}
			}
			return false;
		}

		/// <summary>
		/// HasPropertySets uses the set comparison that matches AddExpressSet in the hash.
		/// RepresentationMaps uses plain ContentEquals, in line with plain Add in the hash.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				if (item is IfcFootingType ifc)
				{
					if (Name == ifc.Name)
						if (Description == ifc.Description)
							if (ApplicableOccurrence == ifc.ApplicableOccurrence)
								if (HasPropertySets.ContentEqualsExpressSet(ifc.HasPropertySets))
									if (RepresentationMaps.ContentEquals(ifc.RepresentationMaps))
										if (Tag == ifc.Tag)
											if (ElementType == ifc.ElementType)
												return PredefinedType == ifc.PredefinedType;
				}
			}
			return false;
		}

		/// <summary>
		/// Hashes the same fields that SameContent compares, in a fixed order. A change to one of
		/// them must be made in the other as well, or lookups through ExistingIfcId would miss
		/// equal records.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFootingTypeEnum> predefinedType_10)
		{
			var crc = new Obtevia.Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(applicableOccurrence_5);
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			crc.Add(tag_8);
			crc.Add(elementType_9);
			// The Data tag is hashed as one byte. The enum value is added only when Data is Value,
			// so every non-value entry hashes alike whatever value it stores.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
				crc.Add((byte)predefinedType_10.Value);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		
		/// <summary>
		/// Same field order as ComputeContentHash, but each reference is hashed through the objects
		/// it points to in Database rather than by its id.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Obtevia.Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			hash.AddDeepHash(Database, ApplicableOccurrence, addOns);
			hash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			hash.AddDeepHash(Database, RepresentationMaps, addOns);
			hash.AddDeepHash(Database, Tag, addOns);
			hash.AddDeepHash(Database, ElementType, addOns);
			hash.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				hash.Add((byte)PredefinedType.Value);
			// With no add-on dictionary, or no entry for this id, null is passed to the add-on
			// hash.
			var addOnTo = (addOns != null && (addOns).TryGetValue(IfcId, out var general)) ? general : null;
			hash.Add(Database.DeepHashExpressSet(addOnTo, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// Compares field by field, resolving references in each side's own database, and stops at
		/// the first difference. Add-on lists are compared last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcFootingType ifc))
				return false;
			if (!Database.DeepEquals(Name, thisAddOns, ifc.Database, ifc.Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, ifc.Database, ifc.Description, itemAddOns))
				return false;
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, ifc.Database, ifc.ApplicableOccurrence, itemAddOns))
				return false;
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, ifc.Database, ifc.HasPropertySets, itemAddOns))
				return false;
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, ifc.Database, ifc.RepresentationMaps, itemAddOns))
				return false;
			if (!Database.DeepEquals(Tag, thisAddOns, ifc.Database, ifc.Tag, itemAddOns))
				return false;
			if (!Database.DeepEquals(ElementType, thisAddOns, ifc.Database, ifc.ElementType, itemAddOns))
				return false;
			if (PredefinedType != ifc.PredefinedType)
				return false;
			var addOnOne = (thisAddOns != null && (thisAddOns).TryGetValue(IfcId, out var oneGeneral)) ? oneGeneral : null;
			// Each side looks up its add-ons under its own id in its own dictionary.
			var addOnTwo = (itemAddOns != null && (itemAddOns).TryGetValue(ifc.IfcId, out var twoGeneral)) ? twoGeneral : null;
			return Database.DeepEqualsExpressSet(addOnOne, thisAddOns, ifc.Database, addOnTwo, itemAddOns, true);
		}
		#endregion
	}
}
