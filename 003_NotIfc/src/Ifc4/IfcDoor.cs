/*
 * Represents one door entity in an IfcDatabase and handles reading it from parsed attribute
 * strings, writing it back as a text line, copying it into another database and comparing or
 * hashing it against other doors. Building a door through the public constructor computes a
 * content hash over every attribute except GlobalId and OwnerHistory and registers the door in its
 * database; the protected constructor takes a ready hash and registers nothing.
 * ComputeContentHash, SameContent, DeepHash and DeepEquals all walk the attributes in the same
 * order. SpawnDeepCopyTo relies on the shared id map, the content hash and DeepEquals to reuse an
 * existing equal door before it creates a new one.
 */
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Adds five door attributes to the inherited building-element attributes. Attribute numbers in
    /// parameter names follow their position in the text form, with GlobalId as 1.
    /// </summary>
    public class IfcDoor : IfcBuildingElement
    {
        // IfcDoor
        // OverallHeight
        // OverallWidth
        // PredefinedType
        // OperationType
        // UserDefinedOperationType

        public readonly Entry<double> OverallHeight;
        public readonly Entry<double> OverallWidth;
        public readonly Entry<IfcDoorTypeEnum> PredefinedType;
        public readonly Entry<IfcDoorTypeOperationEnum> OperationType;
        /// <summary>
        /// This is the only door-specific attribute that holds an IfcId. It is therefore the only
        /// one that ReferencedIfcIds reports, AddCopyTo remaps and SpawnDeepCopyTo copies
        /// recursively; the other four are copied by value.
        /// </summary>
        public readonly Entry<IfcId> UserDefinedOperationType;

        /// <summary>
        /// SameContent and DeepEquals compare this value, so a derived type that reports a
        /// different class id never counts as equal to a plain door.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcDoor;

        /// <summary>
        /// Hashes name through userDefinedOperationType before base construction, because the base
        /// constructor receives the finished hash.
        /// </summary>
        public IfcDoor(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> overallHeight_9, Entry<double> overallWidth_10, Entry<IfcDoorTypeEnum> predefinedType_11, Entry<IfcDoorTypeOperationEnum> operationType_12, Entry<IfcId> userDefinedOperationType_13) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, overallHeight_9, overallWidth_10, predefinedType_11, operationType_12, userDefinedOperationType_13, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, overallHeight_9, overallWidth_10, predefinedType_11, operationType_12, userDefinedOperationType_13))
        {
            // Registration happens only in this constructor. Every path that calls it (Spawn,
            // TryDoorFromIfcString, UpdateWithGeometry, AddCopyTo) therefore adds the new door to
            // the database it was given.
            AddToDatabase();
        }

        /// <summary>
        /// Stores the fields without registering the door. SpawnDeepCopyTo uses this to build a
        /// probe with a null database and to create a door with a precomputed hash that it
        /// registers itself.
        /// </summary>
        protected IfcDoor(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> overallHeight_9, Entry<double> overallWidth_10, Entry<IfcDoorTypeEnum> predefinedType_11, Entry<IfcDoorTypeOperationEnum> operationType_12, Entry<IfcId> userDefinedOperationType_13, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            OverallHeight = overallHeight_9;
            OverallWidth = overallWidth_10;
            PredefinedType = predefinedType_11;
            OperationType = operationType_12;
            UserDefinedOperationType = userDefinedOperationType_13;
        }

        /// <summary>
        /// Creates and registers a door under a new id in db. It fails rather than allow a second
        /// entity with the same GlobalId.
        /// </summary>
        public static IfcDoor Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> overallHeight_9, Entry<double> overallWidth_10, Entry<IfcDoorTypeEnum> predefinedType_11, Entry<IfcDoorTypeOperationEnum> operationType_12, Entry<IfcId> userDefinedOperationType_13)
        {
            // A non-null lookup result means the guid is already mapped to an entity in db.
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new System.Exception("IfcDoor.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current maximum: if MaxIfcId returns 41, the door gets id
            // 42.
            return new IfcDoor(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, overallHeight_9, overallWidth_10, predefinedType_11, operationType_12, userDefinedOperationType_13);
        }

        /// <summary>
        /// Parses attributes 2 to 13 from data[1] to data[12]; data[0] is not read because the
        /// caller passes GlobalId already parsed. A failed attribute is logged, replaced by a Null
        /// entry, and makes the first tuple item false. Parsing still goes on, and a door is always
        /// constructed, and so registered, even when some attributes failed.
        /// </summary>
        public static (bool, IfcBase) TryDoorFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
            string iString;
            bool rv = true;
            // A short list is padded with "$". With data.Count of 9, OverallWidth, PredefinedType,
            // OperationType and UserDefinedOperationType are all parsed from "$" instead of
            // raising an index error.
            iString = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(iString, out Entry<IfcId> attr2))
            {
                // This failure pattern repeats for every attribute below: clear rv, report through
                // Obtevia.Messages, then substitute a Null entry so construction can go ahead.
                rv = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + iString);
                attr2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            iString = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(iString, out Entry<IfcId> attr3))
            {
                rv = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + iString);
                attr3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            iString = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(iString, out Entry<IfcId> attr4))
            {
                rv = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + iString);
                attr4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            iString = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(iString, out Entry<IfcId> attr5))
            {
                rv = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + iString);
                attr5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            iString = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(iString, out Entry<IfcId> attr6))
            {
                rv = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + iString);
                attr6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            iString = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(iString, out Entry<IfcId> attr7))
            {
                rv = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + iString);
                attr7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            iString = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(iString, out Entry<IfcId> attr8))
            {
                rv = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + iString);
                attr8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            iString = data.Count > 8 ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(iString, out Entry<double> attr9))
            {
                rv = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + iString);
                // A failed length becomes Null with value 0. ComputeContentHash and equality still
                // see the stored Entry, so two doors with the same failure compare alike.
                attr9 = new Entry<double>(DataEntry.Null, 0);
            }
            iString = data.Count > 9 ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(iString, out Entry<double> attr10))
            {
                rv = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + iString);
                attr10 = new Entry<double>(DataEntry.Null, 0);
            }
            iString = data.Count > 10 ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(iString, out Entry<IfcDoorTypeEnum> attr11))
            {
                rv = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcDoorTypeEnum> from " + iString);
                attr11 = new Entry<IfcDoorTypeEnum>(DataEntry.Null, IfcDoorTypeEnum.NULL);
            }
            iString = data.Count > 11 ? data[11] : "$";
            if (!ImportIO.TryFromIfcString(iString, out Entry<IfcDoorTypeOperationEnum> attr12))
            {
                rv = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcDoorTypeOperationEnum> from " + iString);
                attr12 = new Entry<IfcDoorTypeOperationEnum>(DataEntry.Null, IfcDoorTypeOperationEnum.NULL);
            }
            iString = data.Count > 12 ? data[12] : "$";
            if (!ImportIO.TryFromIfcString(iString, out Entry<IfcId> attr13))
            {
                rv = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + iString);
                attr13 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The tuple reports whether every attribute parsed. The IfcDoor is returned in both
            // cases.
            return (rv, new IfcDoor(database, id, globalId_1, attr2, attr3, attr4, attr5, attr6, attr7, attr8, attr9, attr10, attr11, attr12, attr13));
        }

        /// <summary>
        /// Writes the door as one text line in the attribute order TryDoorFromIfcString reads,
        /// prefixed with its own id. Name, Description, ObjectType, Tag and
        /// UserDefinedOperationType go through SelectToIfcString with the database; the rest use
        /// plain ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCDOOR(" +
                global::ImportIO.ToIfcString(GlobalId) + "," +
                ImportIO.ToIfcString(OwnerHistory) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.SelectToIfcString(ObjectType, Database) + "," +
                ImportIO.ToIfcString(ObjectPlacement) + "," +
                ImportIO.ToIfcString(Representation) + "," +
                ImportIO.SelectToIfcString(Tag, Database) + "," +
                ImportIO.ToIfcString(OverallHeight) + "," +
                ImportIO.ToIfcString(OverallWidth) + "," +
                ImportIO.ToIfcString(PredefinedType) + "," +
                ImportIO.ToIfcString(OperationType) + "," +
                ImportIO.SelectToIfcString(UserDefinedOperationType, Database) + ");";
        }

        /// <summary>
        /// Builds a replacement door through the public constructor, with the same id and every
        /// other attribute kept. Note that the arguments are swapped into constructor order,
        /// placement before representation. A null id becomes a Null entry instead of a Value entry
        /// that holds a null id.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) => new IfcDoor(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, OverallHeight, OverallWidth, PredefinedType, OperationType, UserDefinedOperationType);

        /// <summary>
        /// Lists the ids this door points to: the inherited references, plus
        /// UserDefinedOperationType when it holds a non-null id.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var item in base.ReferencedIfcIds())
                yield return item;
            // Both checks are needed: an entry marked Value can still carry a null IfcId, and that
            // id is not reported.
            if (UserDefinedOperationType.Data == DataEntry.Value)
            {
                IfcId id;
                id = UserDefinedOperationType.Value;
                if (!id.IsNull)
                    yield return UserDefinedOperationType.Value;
            }
        }

        /// <summary>
        /// Copies this door into other under ids taken from map. Each IfcId-valued entry is
        /// translated with IfcIdCopy, while GlobalId and the four value attributes are passed on
        /// unchanged. Because the public constructor is used, the copy registers itself in other.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId newIfcId = SharedExtensions.IfcIdCopy(IfcId, map);
            var newOwnerHistory = OwnerHistory.IfcIdCopy(map);
            var newName = Name.IfcIdCopy(map);
            var newDescription = Description.IfcIdCopy(map);
            var newObjectType = ObjectType.IfcIdCopy(map);
            var newObjectPlacement = ObjectPlacement.IfcIdCopy(map);
            var newRepresentation = Representation.IfcIdCopy(map);
            var newTag = Tag.IfcIdCopy(map);
            var newUserDefinedOperationType = UserDefinedOperationType.IfcIdCopy(map);
            new IfcDoor(other, newIfcId, GlobalId, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, OverallHeight, OverallWidth, PredefinedType, OperationType, newUserDefinedOperationType);
        }

        /// <summary>
        /// Copies this door and everything it references into target, unless an equal door already
        /// exists there. The result is recorded in map so that later calls reuse it. A door already
        /// in map is skipped, which also stops repeated work when the same door is reached from
        /// several referrers.
        /// </summary>
        public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                // Referenced entities are spawned first so that each returned entry holds a
                // target-side id. The hash and the equality probe below depend on those translated
                // ids.
                Entry<IfcId> iOwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> iName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> iDescription = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> iObjectType = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> iObjectPlacement = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> iRepresentation = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> iTag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> iUserDefinedOperationType = UserDefinedOperationType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // The GlobalId is kept when target does not use it yet; otherwise target issues a
                // fresh guid so that the copy cannot clash with an existing entity.
                Obtevia.QGuid gGlobalId = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
                // The hash is computed from the translated entries so that it matches the hashes
                // of doors that already live in target.
                uint gContentHash = ComputeContentHash(iName, iDescription, iObjectType, iObjectPlacement, iRepresentation, iTag, OverallHeight, OverallWidth, PredefinedType, OperationType, iUserDefinedOperationType);
                // The probe has no database and a null id and is never registered. It only lets
                // target look up candidate doors by content; the possible result is null.
                var equalIds = target.ExistingIfcId(new IfcDoor(null, IfcId.Null, gGlobalId, iOwnerHistory, iName, iDescription, iObjectType, iObjectPlacement, iRepresentation, iTag, OverallHeight, OverallWidth, PredefinedType, OperationType, iUserDefinedOperationType, gContentHash));
                if (equalIds != null)
                {
                    // Sorting by Id makes the choice deterministic when several candidates match:
                    // the lowest id wins.
                    foreach (var id in equalIds.OrderBy(x => x.Id))
                    {
                        var other = (IfcDoor)target.GetObject(id);
                        // The candidate is compared with this source door, not with the probe, so
                        // referenced entities and add-ons are compared deeply across the two
                        // databases.
                        if (DeepEquals(thisAddOns, other, targetAddOns, false))
                        {
                            // A matching door is reused: only the map entry is added, and this
                            // door's add-ons are not spawned again.
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }
                // No equal door was found, so a new one is created under the next free id with the
                // precomputed hash and then registered explicitly.
                var impl = new IfcDoor(target, new IfcId(target.MaxIfcId() + 1), gGlobalId, iOwnerHistory, iName, iDescription, iObjectType, iObjectPlacement, iRepresentation, iTag, OverallHeight, OverallWidth, PredefinedType, OperationType, iUserDefinedOperationType, gContentHash);
                impl.AddToDatabase();
                // The map entry is added before add-ons are spawned. Any add-on that reaches this
                // door again through the map finds it already copied and is not copied a second
                // time.
                map.Add(IfcId, impl.IfcId);
                // Add-ons attached to this door in the source are spawned into target and hooked
                // to the new door's id; ids that do not resolve to an object are skipped.
                if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null)
                {
                    foreach (var item in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, impl.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing for a door; AddOnTo below also reports no hosts.
        /// </summary>
        public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Full identity check: GlobalId and OwnerHistory must match, then every content attribute
        /// compared by SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is null)
                return false;
            if (!(item is IfcDoor castItem))
                return false;
            if (GlobalId != castItem.GlobalId)
                return false;
            if (OwnerHistory != castItem.OwnerHistory)
                return false;
            return SameContent(castItem);
        }

        /// <summary>
        /// Compares only the attributes that feed ComputeContentHash, leaving out GlobalId and
        /// OwnerHistory. Two doors that differ only in guid or owner history therefore count as the
        /// same content. Reference attributes are compared as raw ids, not by the entities they
        /// point to.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is null)
                return false;
            if (!(item is IfcDoor castItem))
                return false;
            if (!(IfcClassId.IfcDoor == castItem.ClassId()))
                return false;
            if (Name != castItem.Name)
                return false;
            if (Description != castItem.Description)
                return false;
            if (ObjectType != castItem.ObjectType)
                return false;
            if (ObjectPlacement != castItem.ObjectPlacement)
                return false;
            if (Representation != castItem.Representation)
                return false;
            if (Tag != castItem.Tag)
                return false;
            if (OverallHeight != castItem.OverallHeight)
                return false;
            if (OverallWidth != castItem.OverallWidth)
                return false;
            if (PredefinedType != castItem.PredefinedType)
                return false;
            if (OperationType != castItem.OperationType)
                return false;
            if (UserDefinedOperationType != castItem.UserDefinedOperationType)
                return false;
            return true;
        }

        /// <summary>
        /// Builds a CRC32 over the content attributes in a fixed order. Every caller must pass
        /// entries in this same order for equal doors to get equal hashes.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> overallHeight_9, Entry<double> overallWidth_10, Entry<IfcDoorTypeEnum> predefinedType_11, Entry<IfcDoorTypeOperationEnum> operationType_12, Entry<IfcId> userDefinedOperationType_13)
        {
            var impl = new Obtevia.Crc32();
            ImportIO.Add(impl, name_3);
            ImportIO.Add(impl, description_4);
            ImportIO.Add(impl, objectType_5);
            ImportIO.Add(impl, objectPlacement_6);
            ImportIO.Add(impl, representation_7);
            ImportIO.Add(impl, tag_8);
            ImportIO.Add(impl, overallHeight_9);
            ImportIO.Add(impl, overallWidth_10);
            // The enum attributes are hashed as one byte for the entry state and a second byte for
            // the value only when the state is Value. An unset entry therefore hashes the same
            // whatever value it happens to carry.
            impl.Add((byte)predefinedType_11.Data);
            if (predefinedType_11.Data == DataEntry.Value)
                impl.Add((byte)predefinedType_11.Value);
            impl.Add((byte)operationType_12.Data);
            if (operationType_12.Data == DataEntry.Value)
                impl.Add((byte)operationType_12.Value);
            ImportIO.Add(impl, userDefinedOperationType_13);
            return impl.Inverse;
        }

        /// <summary>
        /// A door never hangs off another entity as an add-on.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

        /// <summary>
        /// Like ComputeContentHash, but each referenced entity is hashed by its deep content
        /// through the database instead of by its raw id. This lets doors in different databases
        /// that reference equal structures hash alike.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var impl = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(impl, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(impl, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(impl, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(impl, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(impl, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(impl, Database, Tag, addOns);
            ImportIO.Add(impl, OverallHeight);
            ImportIO.Add(impl, OverallWidth);
            impl.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                impl.Add((byte)PredefinedType.Value);
            impl.Add((byte)OperationType.Data);
            if (OperationType.Data == DataEntry.Value)
                impl.Add((byte)OperationType.Value);
            ImportDeepComparison.AddDeepHash(impl, Database, UserDefinedOperationType, addOns);
            // The hash of this door's own add-on set is folded in last. A missing addOns
            // dictionary, or no entry for this id, is passed on as a null list.
            var currAddOns = addOns != null && addOns.TryGetValue(IfcId, out var aO) ? aO : null;
            impl.Add(SharedDeepComparison.DeepHashExpressSet(Database, currAddOns, addOns, true));
            return impl.Inverse;
        }

        /// <summary>
        /// Deep version of SameContent: reference attributes are compared by what they point to in
        /// each door's own database, and value attributes directly. The add-on sets attached to the
        /// two doors must also match.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
                return false;
            if (!(item is IfcDoor castItem))
                return false;
            if (!(IfcClassId.IfcDoor == castItem.ClassId()))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, castItem.Database, castItem.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, castItem.Database, castItem.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, castItem.Database, castItem.ObjectType, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, castItem.Database, castItem.ObjectPlacement, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, castItem.Database, castItem.Representation, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, castItem.Database, castItem.Tag, itemAddOns))
                return false;
            // These four attributes hold values, not ids, so direct comparison is enough here as
            // well.
            if (OverallHeight != castItem.OverallHeight)
                return false;
            if (OverallWidth != castItem.OverallWidth)
                return false;
            if (PredefinedType != castItem.PredefinedType)
                return false;
            if (OperationType != castItem.OperationType)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, UserDefinedOperationType, thisAddOns, castItem.Database, castItem.UserDefinedOperationType, itemAddOns))
                return false;
            // Each side's add-on list is looked up by its own IfcId in its own dictionary. A null
            // dictionary or a missing key yields a null list, which is then compared like any
            // other set.
            var currAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var aO) ? aO : null;
            var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(castItem.IfcId, out var aOO) ? aOO : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, currAddOns, thisAddOns, castItem.Database, otherAddOns, itemAddOns, true))
                return false;
            return true;
        }
    }
}
