/*
 * Defines the IFCSLABELEMENTEDCASE kind of slab, which is built from parsed IFC step attributes or
 * through Spawn, written back as a step line, and copied between databases. The public constructor
 * computes a CRC32 content hash over the attributes other than GlobalId and OwnerHistory and
 * registers the object in its database. The private constructor takes that hash ready-made and
 * does not register. SpawnDeepCopyTo uses it to build probe objects and decides itself when to
 * register. The comparison methods work at three depths: SameData checks identity and content,
 * SameContent checks content, and DeepHash and DeepEquals follow references and add-ons.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using NotIfc;
using Obtevia;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// A IfcSlabElementedCase is a <see cref="IfcSlab" /> written as IFCSLABELEMENTEDCASE.
	/// </summary>
	public sealed class IfcSlabElementedCase : IfcSlab
	{
		/// <see cref="IfcBase.ClassId" />
		public override IfcClassId ClassId() { return IfcClassId.IfcSlabElementedCase; }
	
		/// <summary>
		/// Constructor, used internally during load from IFC.
		/// </summary>
		public IfcSlabElementedCase(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSlabTypeEnum> predefinedType_9)
		: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{ AddToDatabase(); }

		/// <summary>
		/// Private constructor
		/// </summary>
		private IfcSlabElementedCase(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSlabTypeEnum> predefinedType_9, uint contentHash)
		: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, contentHash)
		{ }

		/// <summary>
		/// Spawn method, used by external applications
		/// </summary>
		public static IfcSlabElementedCase Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSlabTypeEnum> predefinedType_9)
		{
			// A GlobalId may appear only once per database, so a guid that is already known is
			// rejected before any id is taken.
			if (db.GetIfcIdForGuid(globalId_1) != null)
				{ throw new Exception("IfcSlabElementedCase.Spawn : database already contains guid " + globalId_1.IfcGuid);}
			// The new id is one past the largest id in the database. For example, if MaxIfcId is
			// 41, the new id is 42. The public constructor then registers the object.
			return new IfcSlabElementedCase(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}
		
		/// <summary>
		/// Translates to IfcSlabElementedCase
		/// </summary>
		public static (bool, IfcBase) TrySlabElementedCaseFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// ok stays true only if every attribute parses. An attribute that fails is logged,
			// replaced with a null entry, and parsing goes on, so the caller still gets an object,
			// paired with false.
			bool ok = true;
			string parseString;
			
			// Index 0 is not read here because the GlobalId arrives already parsed as globalId_1.
			// An attribute missing from the end of a short list is parsed as "$", the IFC step
			// marker for an unset value.
			parseString = (1 < data.Count) ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if(!ImportIO.TryFromIfcString(parseString, out ownerHistory_2)){
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,"IfcSlabElementedCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parseString);
				ownerHistory_2 = new Entry<IfcId> (DataEntry.Null, NotIfc.IfcId.Null);
			}
			parseString = (2 < data.Count) ? data[2] : "$";
			Entry<IfcId> name_3;
			if(!ImportIO.TryFromIfcString(parseString, out name_3)){
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,"IfcSlabElementedCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parseString);
				name_3 = new Entry<IfcId> (DataEntry.Null, NotIfc.IfcId.Null);
			}
			parseString = (3 < data.Count) ? data[3] : "$";
			Entry<IfcId> description_4;
			if(!ImportIO.TryFromIfcString(parseString, out description_4)){
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,"IfcSlabElementedCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parseString);
				description_4 = new Entry<IfcId> (DataEntry.Null, NotIfc.IfcId.Null);
			}
			parseString = (4 < data.Count) ? data[4] : "$";
			Entry<IfcId> objectType_5;
			if(!ImportIO.TryFromIfcString(parseString, out objectType_5)){
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,"IfcSlabElementedCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parseString);
				objectType_5 = new Entry<IfcId> (DataEntry.Null, NotIfc.IfcId.Null);
			}
			parseString = (5 < data.Count) ? data[5] : "$";
			Entry<IfcId> objectPlacement_6;
			if(!ImportIO.TryFromIfcString(parseString, out objectPlacement_6)){
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,"IfcSlabElementedCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parseString);
				objectPlacement_6 = new Entry<IfcId> (DataEntry.Null, NotIfc.IfcId.Null);
			}
			parseString = (6 < data.Count) ? data[6] : "$";
			Entry<IfcId> representation_7;
			if(!ImportIO.TryFromIfcString(parseString, out representation_7)){
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,"IfcSlabElementedCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parseString);
				representation_7 = new Entry<IfcId> (DataEntry.Null, NotIfc.IfcId.Null);
			}
			parseString = (7 < data.Count) ? data[7] : "$";
			Entry<IfcId> tag_8;
			if(!ImportIO.TryFromIfcString(parseString, out tag_8)){
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,"IfcSlabElementedCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parseString);
				tag_8 = new Entry<IfcId> (DataEntry.Null, NotIfc.IfcId.Null);
			}
			// The predefined type is parsed as an enum entry rather than an id. If it fails, the
			// fallback is IfcSlabTypeEnum.NULL.
			parseString = (8 < data.Count) ? data[8] : "$";
			Entry<IfcSlabTypeEnum> predefinedType_9;
			if(!ImportIO.TryFromIfcString(parseString, out predefinedType_9)){
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,"IfcSlabElementedCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcSlabTypeEnum> from " + parseString);
				predefinedType_9 = new Entry<IfcSlabTypeEnum> (DataEntry.Null, IfcSlabTypeEnum.NULL);
			}
			// The object is built through the public constructor, so it is added to the database
			// even when ok is false.
			return (ok, new IfcSlabElementedCase(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}
		

		/// <see cref="IfcRoot.ToString" />
		public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCSLABELEMENTEDCASE("
			+ global::ImportIO.ToIfcString(GlobalId) + ","
			+ ImportIO.ToIfcString(OwnerHistory) + ","
			+ ImportIO.SelectToIfcString(Name, Database) + ","
			+ ImportIO.SelectToIfcString(Description, Database) + ","
			+ ImportIO.SelectToIfcString(ObjectType, Database) + ","
			+ ImportIO.ToIfcString(ObjectPlacement) + ","
			+ ImportIO.ToIfcString(Representation) + ","
			+ ImportIO.SelectToIfcString(Tag, Database) + ","
			+ ImportIO.ToIfcString(PredefinedType) + ");";}
		
		/// <see cref="IfcProduct.UpdateWithGeometry" />
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			// Builds a replacement object with the same IfcId, GlobalId and other attributes,
			// changing only placement and representation. Each id is wrapped as a Null entry when
			// the id is null and as a Value entry otherwise.
			return new IfcSlabElementedCase(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
		}

		/// <see cref="IfcProduct.ReferencedIfcIds" />
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// This type adds no references of its own, so the base list is returned unchanged.
			var result = base.ReferencedIfcIds();
			return result;
		}
		

		/// <inheritdoc cref="IfcBase.AddCopyTo" />
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id, this object's and its references', is translated through map. GlobalId and
			// PredefinedType are not ids, so they pass through as they are.
			IfcId copyId = IfcId.IfcIdCopy(map);
			Entry<IfcId> copyOwnerHistory = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> copyName = Name.IfcIdCopy(map);
			Entry<IfcId> copyDescription = Description.IfcIdCopy(map);
			Entry<IfcId> copyObjectType = ObjectType.IfcIdCopy(map);
			Entry<IfcId> copyObjectPlacement = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> copyRepresentation = Representation.IfcIdCopy(map);
			Entry<IfcId> copyTag = Tag.IfcIdCopy(map);
			// The public constructor registers the copy in other, so this method returns nothing.
			var copy = new IfcSlabElementedCase(other, copyId, GlobalId, copyOwnerHistory, copyName, copyDescription, copyObjectType, copyObjectPlacement, copyRepresentation, copyTag, PredefinedType);
		}

		/// <inheritdoc cref="IfcBase.SpawnDeepCopyTo" />
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An object already in map has been copied, so it is skipped. This stops it being
			// spawned twice when several objects reach it.
			if(map.ContainsKey(IfcId))
				{return;}
			
			// The referenced objects are spawned into target first. This is needed because their
			// target ids go into the hash, the probe and the copy.
			Entry<IfcId> copyOwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> copyName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> copyDescription = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> copyObjectType = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> copyObjectPlacement = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> copyRepresentation = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> copyTag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

			// The source guid is kept unless target already uses it, in which case target supplies
			// a fresh one.
			QGuid spawnGuid = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
			// The hash uses the remapped references. It therefore matches the hash an equal object
			// already stored in target would have.
			uint copyHash = ComputeContentHash(copyName, copyDescription, copyObjectType, copyObjectPlacement, copyRepresentation, copyTag, PredefinedType);
			// The probe is built with a null database through the private constructor, so it is
			// never registered. It only serves to ask target for candidate objects.
			IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcSlabElementedCase(null, IfcId.Null, spawnGuid, copyOwnerHistory, copyName, copyDescription, copyObjectType, copyObjectPlacement, copyRepresentation, copyTag, PredefinedType, copyHash));
			if(existing != null) {
				// Candidates are tried in ascending id order, so when several are deep-equal the
				// lowest id is reused.
				foreach(IfcId within in existing.OrderBy(x => x.Id)) {
					IfcSlabElementedCase existingWithin = (IfcSlabElementedCase)target.GetObject(within);
					// A deep-equal object already in target is reused: its id goes into map and
					// nothing new is created.
					if(DeepEquals(thisAddOns, existingWithin, targetAddOns, false)) {
						map.Add(IfcId, within);
						return;
					}
				}
			}

			// No match was found, so a new object is made at target's largest id plus one, reusing
			// the hash computed above. The private constructor does not register, which is why
			// AddToDatabase is called next.
			IfcSlabElementedCase copy = new IfcSlabElementedCase(target, new IfcId(target.MaxIfcId() + 1), spawnGuid, copyOwnerHistory, copyName, copyDescription, copyObjectType, copyObjectPlacement, copyRepresentation, copyTag, PredefinedType, copyHash);
			copy.AddToDatabase();
			// The mapping is recorded before the add-ons are spawned, so an add-on that refers
			// back to this object resolves to the copy.
			map.Add(IfcId, copy.IfcId);
			List<IfcId> thisAddOnIds;
			// Add-ons listed under this object's id are spawned and hooked onto the copy's id. Ids
			// that Database cannot resolve are skipped.
			if (thisAddOns.TryGetValue(IfcId, out thisAddOnIds) && thisAddOnIds != null) {
				foreach(IfcBase addon in thisAddOnIds.Select(id => Database.GetObject(id)).Where(x => x != null)) {
					addon.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
				}
			}
		}	

		/// <inheritdoc cref="IfcBase.SpawnAddOnTo" />
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
			// no unique add-ons
		}


		/// <inheritdoc cref="IfcBase.SameData" />
		public override bool SameData(IIfcBase item)
		{
			// Null input, or an object of another type, is never equal.
			if (item == null)
				{ return false; }
			IfcSlabElementedCase other = item as IfcSlabElementedCase;
			if (other == null)
				{ return false; }
			// SameData also requires matching GlobalId and OwnerHistory, which SameContent leaves
			// out.
			if(GlobalId != other.GlobalId)
				{ return false; }
			if(OwnerHistory != other.OwnerHistory)
				{ return false; }
			return SameContent(other);
		}

		/// <inheritdoc cref="IfcBase.SameContent" />
		public override bool SameContent(IIfcBase item)
		{
			if (item == null)
				{ return false; }
			IfcSlabElementedCase other = item as IfcSlabElementedCase;
			if (other == null)
				{ return false; }
			// Entries are compared with !=, one by one, so a reference matches only by its entry,
			// not by the content of the object it points to.
			if(Name != other.Name)
				{ return false; }
			if(Description != other.Description)
				{ return false; }
			if(ObjectType != other.ObjectType)
				{ return false; }
			if(ObjectPlacement != other.ObjectPlacement)
				{ return false; }
			if(Representation != other.Representation)
				{ return false; }
			if(Tag != other.Tag)
				{ return false; }
			if(PredefinedType != other.PredefinedType)
				{ return false; }
			return true;
		}

		/// <summary>
		/// The hash covers the same attributes as SameContent, and GlobalId and OwnerHistory are
		/// left out. Two objects that differ only in those two attributes therefore hash alike,
		/// which lets SpawnDeepCopyTo find a match in target.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSlabTypeEnum> predefinedType_9)
		{
			var crc = new Obtevia.Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, objectPlacement_6);
			ImportIO.Add(crc, representation_7);
			ImportIO.Add(crc, tag_8);
			// The Data flag byte is always added, and the enum byte only when Data is Value. So an
			// unset type adds one byte and a set type adds two, and an unset Value is never read.
			crc.Add((byte)predefinedType_9.Data);
			if(predefinedType_9.Data == DataEntry.Value) { crc.Add((byte)predefinedType_9.Value);}
			return crc.Inverse;
		}

		/// <inheritdoc cref="IfcBase.AddOnTo" />
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <inheritdoc cref="IfcBase.DeepHash" />
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			// Each reference is hashed through Database with AddDeepHash, with addOns passed
			// along, instead of being hashed by its entry as in ComputeContentHash. GlobalId and
			// OwnerHistory are again left out.
			var crc = new Obtevia.Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ObjectType, addOns);
			crc.AddDeepHash(Database, ObjectPlacement, addOns);
			crc.AddDeepHash(Database, Representation, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value) { crc.Add((byte)PredefinedType.Value);}

			List<IfcId> thisAddOns;
			// The add-ons listed for this id are folded in. When addOns is null or has no entry
			// for this id, null is passed instead.
			List<IfcId> validThisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out thisAddOns)) ? thisAddOns : null;
			crc.Add(Database.DeepHashExpressSet(validThisAddOns, addOns, true));
			
			return crc.Inverse;
		}

		/// <inheritdoc cref="IfcBase.DeepEquals" />
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item == null)
				{ return false; }
			IfcSlabElementedCase other = item as IfcSlabElementedCase;
			if(other == null)
				{ return false; }

			// Each reference is compared across the two databases with Database.DeepEquals. As in
			// DeepHash, GlobalId and OwnerHistory are not compared, so a target object with a
			// different guid can still count as equal.
			if(!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
				{ return false; }
			if(!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
				{ return false; }
			if(!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
				{ return false; }
			if(!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns))
				{ return false; }
			if(!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns))
				{ return false; }
			if(!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
				{ return false; }
			// PredefinedType holds no reference, so the entries are compared directly.
			if(PredefinedType != other.PredefinedType)
				{ return false; }

			List<IfcId> thisThisAddOns;
			// Each side's add-on list is looked up in its own dictionary, under its own id. A
			// missing dictionary or entry gives null, and the two sets are then compared.
			List<IfcId> validThisThisAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisThisAddOns)) ? thisThisAddOns : null;
			List<IfcId> itemThisAddOns;
			List<IfcId> validItemThisAddOns = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out itemThisAddOns)) ? itemThisAddOns : null;
			return Database.DeepEqualsExpressSet(validThisThisAddOns, thisAddOns, other.Database, validItemThisAddOns, itemAddOns, true);
		}
	}
}
