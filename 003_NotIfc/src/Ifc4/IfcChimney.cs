/*
 * Defines the IFC4 chimney entity: a sealed, immutable building element that adds a predefined
 * type to the inherited product attributes. It is built in four ways: the public constructor
 * (which registers the object), Spawn (fresh id and guid check), parsing from STEP attribute
 * strings, and copying between databases. Equality and hashing come in two levels. SameContent and
 * ComputeContentHash look at the stored attribute entries. DeepEquals and DeepHash go through the
 * database and follow references and add-on sets, which lets SpawnDeepCopyTo reuse an equivalent
 * chimney already in the target instead of creating a duplicate.
 */
namespace NotIfc.Ifc4
{
	public sealed class IfcChimney : IfcBuildingElement
	{
		/// <summary>
		/// Hashed and compared as a data-state byte, plus a value byte only when the state is
		/// DataEntry.Value.
		/// </summary>
		public readonly Entry<Ifc4.IfcChimneyTypeEnum> PredefinedType;

		public override IfcClassId ClassId() => IfcClassId.IfcChimney;

		/// <summary>
		/// Computes the content hash from every attribute except the guid and owner history, then
		/// registers the new object. Every caller of this overload therefore adds an object to the
		/// given database, including parsing, UpdateWithGeometry and AddCopyTo.
		/// </summary>
		public IfcChimney(
			IfcDatabase database, 
			IfcId id, 
			Obtevia.QGuid globalId_1,
			Entry<NotIfc.IfcId> ownerHistory_2,
			Entry<NotIfc.IfcId> name_3,
			Entry<NotIfc.IfcId> description_4,
			Entry<NotIfc.IfcId> objectType_5,
			Entry<NotIfc.IfcId> objectPlacement_6,
			Entry<NotIfc.IfcId> representation_7,
			Entry<NotIfc.IfcId> tag_8,
			Entry<Ifc4.IfcChimneyTypeEnum> predefinedType_9)
		: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) {
			AddToDatabase();
		}
		
		/// <summary>
		/// Takes a precomputed hash and does not register the object. SpawnDeepCopyTo relies on
		/// this both to build a lookup probe with a null database and to add the real copy only
		/// after the reuse check.
		/// </summary>
		private IfcChimney(
			IfcDatabase database, 
			IfcId id, 
			Obtevia.QGuid globalId_1,
			Entry<NotIfc.IfcId> ownerHistory_2,
			Entry<NotIfc.IfcId> name_3,
			Entry<NotIfc.IfcId> description_4,
			Entry<NotIfc.IfcId> objectType_5,
			Entry<NotIfc.IfcId> objectPlacement_6,
			Entry<NotIfc.IfcId> representation_7,
			Entry<NotIfc.IfcId> tag_8,
			Entry<Ifc4.IfcChimneyTypeEnum> predefinedType_9,
			uint contentHash)
		: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
			PredefinedType = predefinedType_9;
		}
		
		/// <summary>
		/// The id is one past the database's current maximum, so a database whose highest id is 41
		/// gives the chimney id 42.
		/// </summary>
		public static IfcChimney Spawn(
			IfcDatabase db,
			Obtevia.QGuid globalId_1,
			Entry<NotIfc.IfcId> ownerHistory_2,
			Entry<NotIfc.IfcId> name_3,
			Entry<NotIfc.IfcId> description_4,
			Entry<NotIfc.IfcId> objectType_5,
			Entry<NotIfc.IfcId> objectPlacement_6,
			Entry<NotIfc.IfcId> representation_7,
			Entry<NotIfc.IfcId> tag_8,
			Entry<Ifc4.IfcChimneyTypeEnum> predefinedType_9) {
			// A guid may appear only once per database; a repeat throws rather than creating a
			// second object.
			if(db.GetIfcIdForGuid(globalId_1) != null) {
				throw new System.Exception($"IfcChimney.Spawn : database already contains guid {globalId_1.IfcGuid}");
			}
			return new IfcChimney(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// Attribute 0 (the guid) is passed in already parsed, so parsing starts at index 1. Each
		/// missing trailing attribute is read as "$". A parse failure is logged and replaced by a
		/// null entry, and newItem becomes false. Even so, a chimney is still built and registered
		/// through the public constructor.
		/// </summary>
		public static (bool newItem, IfcBase ifcObject) TryChimneyFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data) {
			var newItem = true;
			var value = data.Count > 1 ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(value, out Entry<NotIfc.IfcId> ownerHistory_2)) {
				newItem = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcChimney {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {value}");
				ownerHistory_2 = new Entry<NotIfc.IfcId>(DataEntry.Null, IfcId.Null);
			}
			value = data.Count > 2 ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(value, out Entry<NotIfc.IfcId> name_3)) {
				newItem = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcChimney {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {value}");
				name_3 = new Entry<NotIfc.IfcId>(DataEntry.Null, IfcId.Null);
			}
			value = data.Count > 3 ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(value, out Entry<NotIfc.IfcId> description_4)) {
				newItem = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcChimney {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {value}");
				description_4 = new Entry<NotIfc.IfcId>(DataEntry.Null, IfcId.Null);
			}
			value = data.Count > 4 ? data[4] : "$";
			if(!ImportIO.TryFromIfcString(value, out Entry<NotIfc.IfcId> objectType_5)) {
				newItem = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcChimney {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {value}");
				objectType_5 = new Entry<NotIfc.IfcId>(DataEntry.Null, IfcId.Null);
			}
			value = data.Count > 5 ? data[5] : "$";
			if(!ImportIO.TryFromIfcString(value, out Entry<NotIfc.IfcId> objectPlacement_6)) {
				newItem = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcChimney {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {value}");
				objectPlacement_6 = new Entry<NotIfc.IfcId>(DataEntry.Null, IfcId.Null);
			}
			value = data.Count > 6 ? data[6] : "$";
			if(!ImportIO.TryFromIfcString(value, out Entry<NotIfc.IfcId> representation_7)) {
				newItem = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcChimney {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {value}");
				representation_7 = new Entry<NotIfc.IfcId>(DataEntry.Null, IfcId.Null);
			}
			value = data.Count > 7 ? data[7] : "$";
			if(!ImportIO.TryFromIfcString(value, out Entry<NotIfc.IfcId> tag_8)) {
				newItem = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcChimney {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {value}");
				tag_8 = new Entry<NotIfc.IfcId>(DataEntry.Null, IfcId.Null);
			}
			value = data.Count > 8 ? data[8] : "$";
			if(!ImportIO.TryFromIfcString(value, out Entry<Ifc4.IfcChimneyTypeEnum> predefinedType_9)) {
				newItem = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcChimney {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcChimneyTypeEnum> from {value}");
				predefinedType_9 = new Entry<Ifc4.IfcChimneyTypeEnum>(DataEntry.Null, Ifc4.IfcChimneyTypeEnum.NULL);
			}
			return (newItem, new IfcChimney(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		/// <summary>
		/// Name, Description, ObjectType and Tag go through SelectToIfcString with the database,
		/// while the other references and the enum are written directly. The argument order matches
		/// the parse indices.
		/// </summary>
		public override string ToString() => $"{ImportIO.ToIfcString(IfcId)}= IFCCHIMNEY({(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(ObjectType, Database)},{ImportIO.ToIfcString(ObjectPlacement)},{ImportIO.ToIfcString(Representation)},{ImportIO.SelectToIfcString(Tag, Database)},{ImportIO.ToIfcString(PredefinedType)});";

		/// <summary>
		/// Keeps the same IfcId and all other attributes and swaps only placement and
		/// representation. A null id becomes an entry whose state is Null instead of Value. The
		/// result goes through the public constructor and so is registered in Database.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(NotIfc.IfcId representationId, NotIfc.IfcId objectPlacementId) {
			return new IfcChimney(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<NotIfc.IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<NotIfc.IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
		}
		/// <summary>
		/// PredefinedType is an enum value, not a reference, so nothing is added to what the base
		/// reports.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}
		
		/// <summary>
		/// Remaps the own id and every reference through map but keeps GlobalId and PredefinedType
		/// unchanged. The new object is registered in other by the public constructor.
		/// </summary>
		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var newId = IfcId.IfcIdCopy(map);
			var newOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var newName_3 = Name.IfcIdCopy(map);
			var newDescription_4 = Description.IfcIdCopy(map);
			var newObjectType_5 = ObjectType.IfcIdCopy(map);
			var newObjectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			var newRepresentation_7 = Representation.IfcIdCopy(map);
			var newTag_8 = Tag.IfcIdCopy(map);
			new IfcChimney(other, newId, GlobalId, newOwnerHistory_2,newName_3,newDescription_4,newObjectType_5,newObjectPlacement_6,newRepresentation_7,newTag_8,PredefinedType );
		}

		public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
			// An entry already in map means this chimney was already copied or matched, so a
			// second call does nothing.
			if(!map.ContainsKey(IfcId)) {
				// References are spawned first so that their target ids are known before the hash
				// and the probe object are built from them.
				var newOwnerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns,map);
				var newName_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns,map);
				var newDescription_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns,map);
				var newObjectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns,map);
				var newObjectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns,map);
				var newRepresentation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns,map);
				var newTag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns,map);
				// The source guid is kept unless the target already uses it, in which case the
				// target generates a new one.
				var newGlobalId = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
				var contentHash = ComputeContentHash(newName_3, newDescription_4, newObjectType_5, newObjectPlacement_6, newRepresentation_7, newTag_8, PredefinedType);
				// The probe has no database and a null id. It exists only so the target can find
				// candidates with the same content.
				var existing = 
					target.ExistingIfcId(new IfcChimney(null, NotIfc.IfcId.Null, newGlobalId, newOwnerHistory_2,newName_3,newDescription_4,newObjectType_5,newObjectPlacement_6,newRepresentation_7,newTag_8,PredefinedType,contentHash));
				if(existing != null) {
					// Candidates are tried in ascending id order, so the lowest-id deep match wins
					// and is reused with no new object.
					foreach(var existingId in System.Linq.Enumerable.OrderBy(existing, x => x.Id)) {
						var other = (IfcChimney)target.GetObject(existingId);
						if(DeepEquals(thisAddOns, other, targetAddOns, false)) {
							map.Add(IfcId, existingId);
							return;
						}
					}
				}
				// Only when nothing matches is a fresh object created with the next free id and
				// explicitly added, since the private constructor does not register it.
				var result = new IfcChimney(target, new IfcId(target.MaxIfcId() + 1), newGlobalId, newOwnerHistory_2,newName_3,newDescription_4,newObjectType_5,newObjectPlacement_6,newRepresentation_7,newTag_8,PredefinedType,contentHash);
				result.AddToDatabase();
				map.Add(IfcId, result.IfcId);
				// Add-ons of the source are copied afterwards and hooked to the new id. Ids that
				// no longer resolve to an object are skipped.
				if(thisAddOns.TryGetValue(IfcId, out var addOns) && (addOns != null)) foreach(var addOn in System.Linq.Enumerable.Where(System.Linq.Enumerable.Select(addOns, id => Database.GetObject(id)), x => x != null)) {
					addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
				}
			}
		}

		/// <summary>
		/// A chimney is never hooked onto another object (AddOnTo is empty), so there is nothing to
		/// do here.
		/// </summary>
		public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, NotIfc.IfcId hookId) {
		}
	
		/// <summary>
		/// Identity-level comparison: guid and owner history must match, and then every content
		/// attribute as well.
		/// </summary>
		public override bool SameData(NotIfc.IIfcBase item) {
			if(item != null) {
				var other = item as IfcChimney;
				if(other != null && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory) {
					return SameContent(other);
				}
			}
			return false;
		}

		/// <summary>
		/// Compares exactly the attributes that feed ComputeContentHash, so objects equal here also
		/// have equal content hashes.
		/// </summary>
		public override bool SameContent(NotIfc.IIfcBase item) {
			if(item != null) {
				var other = item as IfcChimney;
				if(other != null && Name == other.Name && Description == other.Description && ObjectType == other.ObjectType && ObjectPlacement == other.ObjectPlacement && Representation == other.Representation && Tag == other.Tag &&
				PredefinedType == other.PredefinedType) {
					return true;
				}
			}
			return false;
		}

		private static uint ComputeContentHash(Entry<NotIfc.IfcId> name_3, Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> objectType_5, Entry<NotIfc.IfcId> objectPlacement_6, Entry<NotIfc.IfcId> representation_7, Entry<NotIfc.IfcId> tag_8, Entry<Ifc4.IfcChimneyTypeEnum> predefinedType_9) {
			var hash = new Obtevia.Crc32();
			hash.Add(name_3);
			hash.Add(description_4);
			hash.Add(objectType_5);
			hash.Add(objectPlacement_6);
			hash.Add(representation_7);
			hash.Add(tag_8);
			// The state byte keeps an absent value apart from a present one. For example, a null
			// entry adds one byte and a set value adds two.
			hash.Add((byte)predefinedType_9.Data);
			if(predefinedType_9.Data == DataEntry.Value) {
				hash.Add((byte)predefinedType_9.Value);
			}
			// Callers treat this hash only as a pre-filter; matches are confirmed with SameContent
			// or DeepEquals.
			return hash.Inverse;
		}

		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

		/// <summary>
		/// Unlike ComputeContentHash, the six references are hashed through Database.AddDeepHash
		/// together with the add-on map, and the chimney's own add-on set is folded in at the end.
		/// </summary>
		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) {
			var hash = new Obtevia.Crc32();
			hash.AddDeepHash(Database,Name, addOns);
			hash.AddDeepHash(Database,Description, addOns);
			hash.AddDeepHash(Database,ObjectType, addOns);
			hash.AddDeepHash(Database,ObjectPlacement, addOns);
			hash.AddDeepHash(Database,Representation, addOns);
			hash.AddDeepHash(Database,Tag, addOns);

			hash.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value) {
				hash.Add((byte)PredefinedType.Value);
			}
			// A missing map or no entry for this id gives a null set, which is passed on to
			// DeepHashExpressSet as is.
			var deepOur = addOns != null && addOns.TryGetValue(IfcId, out var deepOurIds) ? deepOurIds : null;
			hash.Add(Database.DeepHashExpressSet(deepOur, addOns, true));
			return hash.Inverse;
		}
	
		/// <summary>
		/// Checks stop at the first mismatch, in attribute order, with the cheap enum comparison
		/// placed after the reference comparisons. Guid and owner history are not compared, which
		/// is what allows SpawnDeepCopyTo to reuse a target object that has a different guid.
		/// </summary>
		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item == null) {
				return false;
			} else {
				var other = item as IfcChimney;
				if(other == null) {
					return false;
				} else {
					if(!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) {
						return false;
					} else if(!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) {
						return false;
					} else if(!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) {
						return false;
					} else if(!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) {
						return false;
					} else if(!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) {
						return false;
					} else if(!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) {
						return false;
					}

					if(PredefinedType != other.PredefinedType) {
						return false;
					}
					// Each side looks up its own add-ons in its own map, since the two objects may
					// live in different databases with different ids.
					var thisAddOnsForDeep = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisDeepIds) ? thisDeepIds : null;
					var itemAddOnsForDeep = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemDeepIds) ? itemDeepIds : null;
					if(!Database.DeepEqualsExpressSet(thisAddOnsForDeep, thisAddOns, other.Database, itemAddOnsForDeep, itemAddOns, true)) {
						return false;
					}
					return true;
				}
			}
		}
	}
}
