/*
 * Models one stair flight in an IFC4 object database: it is built from a parsed STEP record, from
 * Spawn, or as a copy in another database, and it writes itself back out as a STEP line. Every
 * instance carries a CRC32 content hash that is computed once in the constructor chain. The hash
 * covers every attribute except GlobalId and OwnerHistory. SpawnDeepCopyTo uses that hash,
 * together with DeepHash and DeepEquals, to find an equal object in a target database before
 * creating a new one. The public constructor registers the new object in its database; the private
 * one does not, so it can build unregistered probes.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc
{
    namespace Ifc4
    {
        /// <summary>
        /// Adds five stair attributes to those inherited from IfcBuildingElement. It holds only
        /// scalar and enum values, so its references to other objects are all the inherited ones.
        /// </summary>
        public sealed class IfcStairFlight : IfcBuildingElement
        {
            /// <summary>
            /// Each of these five fields is an Entry, which pairs a DataEntry state with a value.
            /// Parse failures store DataEntry.Null with a default value, so check the state before
            /// trusting the number.
            /// </summary>
            public readonly Entry<int> NumberOfRisers;
            public readonly Entry<int> NumberOfTreads;
            public readonly Entry<double> RiserHeight;
            public readonly Entry<double> TreadLength;
            public readonly Entry<IfcStairFlightTypeEnum> PredefinedType;
            public override IfcClassId ClassId() { return IfcClassId.IfcStairFlight; }

            /// <summary>
            /// Computes the content hash from the attributes and then registers the object. Any
            /// code that calls this constructor adds an object to the database as a side effect,
            /// even when it discards the returned reference.
            /// </summary>
            public IfcStairFlight(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<int> numberOfRisers_9, Entry<int> numberOfTreads_10, Entry<double> riserHeight_11, Entry<double> treadLength_12, Entry<IfcStairFlightTypeEnum> predefinedType_13)
                : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, numberOfRisers_9, numberOfTreads_10, riserHeight_11, treadLength_12, predefinedType_13, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, numberOfRisers_9, numberOfTreads_10, riserHeight_11, treadLength_12, predefinedType_13))
            {
                // Runs after the private constructor has set every field and the hash, so the
                // database only ever sees a complete object.
                AddToDatabase();
            }

            /// <summary>
            /// Sets fields without registering the object. SpawnDeepCopyTo uses this to build a
            /// probe with a null database and IfcId.Null, and to create the real copy before
            /// calling AddToDatabase itself.
            /// </summary>
            IfcStairFlight(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<int> numberOfRisers_9, Entry<int> numberOfTreads_10, Entry<double> riserHeight_11, Entry<double> treadLength_12, Entry<IfcStairFlightTypeEnum> predefinedType_13, uint contentHash)
                : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
            {
                NumberOfRisers = numberOfRisers_9;
                NumberOfTreads = numberOfTreads_10;
                RiserHeight = riserHeight_11;
                TreadLength = treadLength_12;
                PredefinedType = predefinedType_13;
            }

            /// <summary>
            /// Creates a brand-new flight with the next free id. For example, if MaxIfcId() returns
            /// 41, the flight gets id 42. Spawn throws if the GUID is already present, because
            /// GlobalId must be unique within one database.
            /// </summary>
            public static IfcStairFlight Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<int> numberOfRisers_9, Entry<int> numberOfTreads_10, Entry<double> riserHeight_11, Entry<double> treadLength_12, Entry<IfcStairFlightTypeEnum> predefinedType_13)
            {
                if (db.GetIfcIdForGuid(globalId_1) != null)
                {
                    throw new System.Exception("IfcStairFlight.Spawn : database already contains guid " + globalId_1.IfcGuid);
                }
                return new IfcStairFlight(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, numberOfRisers_9, numberOfTreads_10, riserHeight_11, treadLength_12, predefinedType_13);
            }

            /// <summary>
            /// Parses the attribute strings of one STEP record. Index 0 is not read, because the
            /// GUID arrives already parsed in globalId_1. Each later index maps to one attribute in
            /// declaration order. A failed attribute is logged, set to a Null entry and marks
            /// success false, but parsing continues. The object is always constructed through the
            /// public constructor, and therefore registered, even when success is false.
            /// </summary>
            public static (bool, IfcBase) TryStairFlightFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
            {
                bool success = true;
                string sData;
                // A record shorter than expected is not an error here: missing trailing attributes
                // fall back to "$", the STEP marker for an unset value, and are parsed like any
                // other token.
                sData = data.Count > 1 ? data[1] : "$";
                if (!ImportIO.TryFromIfcString(sData, out Entry<IfcId> ownerHistory_2))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Error, $"IfcStairFlight {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {sData}");
                    ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
                sData = data.Count > 2 ? data[2] : "$";
                if (!ImportIO.TryFromIfcString(sData, out Entry<IfcId> name_3))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Error, $"IfcStairFlight {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {sData}");
                    name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
                sData = data.Count > 3 ? data[3] : "$";
                if (!ImportIO.TryFromIfcString(sData, out Entry<IfcId> description_4))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Error, $"IfcStairFlight {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {sData}");
                    description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
                sData = data.Count > 4 ? data[4] : "$";
                if (!ImportIO.TryFromIfcString(sData, out Entry<IfcId> objectType_5))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Error, $"IfcStairFlight {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {sData}");
                    objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
                sData = data.Count > 5 ? data[5] : "$";
                if (!ImportIO.TryFromIfcString(sData, out Entry<IfcId> objectPlacement_6))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Error, $"IfcStairFlight {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {sData}");
                    objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
                sData = data.Count > 6 ? data[6] : "$";
                if (!ImportIO.TryFromIfcString(sData, out Entry<IfcId> representation_7))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Error, $"IfcStairFlight {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {sData}");
                    representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
                sData = data.Count > 7 ? data[7] : "$";
                if (!ImportIO.TryFromIfcString(sData, out Entry<IfcId> tag_8))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Error, $"IfcStairFlight {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {sData}");
                    tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
                // From here on the attributes are plain values rather than references, so the
                // fallback value is the type default (0 or 0.0) instead of IfcId.Null.
                sData = data.Count > 8 ? data[8] : "$";
                if (!ImportIO.TryFromIfcString(sData, out Entry<int> numberOfRisers_9))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Error, $"IfcStairFlight {ImportIO.ToIfcString(id)} : Cannot parse Entry<int> from {sData}");
                    numberOfRisers_9 = new Entry<int>(DataEntry.Null, default);
                }
                sData = data.Count > 9 ? data[9] : "$";
                if (!ImportIO.TryFromIfcString(sData, out Entry<int> numberOfTreads_10))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Error, $"IfcStairFlight {ImportIO.ToIfcString(id)} : Cannot parse Entry<int> from {sData}");
                    numberOfTreads_10 = new Entry<int>(DataEntry.Null, default);
                }
                sData = data.Count > 10 ? data[10] : "$";
                if (!ImportIO.TryFromIfcString(sData, out Entry<double> riserHeight_11))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Error, $"IfcStairFlight {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {sData}");
                    riserHeight_11 = new Entry<double>(DataEntry.Null, default);
                }
                sData = data.Count > 11 ? data[11] : "$";
                if (!ImportIO.TryFromIfcString(sData, out Entry<double> treadLength_12))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Error, $"IfcStairFlight {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {sData}");
                    treadLength_12 = new Entry<double>(DataEntry.Null, default);
                }
                sData = data.Count > 12 ? data[12] : "$";
                if (!ImportIO.TryFromIfcString(sData, out Entry<IfcStairFlightTypeEnum> predefinedType_13))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Error, $"IfcStairFlight {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcStairFlightTypeEnum> from {sData}");
                    // The enum fallback is the NULL member, not default. ComputeContentHash
                    // ignores the stored value of a Null entry anyway.
                    predefinedType_13 = new Entry<IfcStairFlightTypeEnum>(DataEntry.Null, IfcStairFlightTypeEnum.NULL);
                }
                return (success, new IfcStairFlight(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, numberOfRisers_9, numberOfTreads_10, riserHeight_11, treadLength_12, predefinedType_13));
            }

            /// <summary>
            /// Writes the STEP instance line, with attributes in the same order that
            /// TryStairFlightFromIfcString reads them. Name, Description, ObjectType and Tag go
            /// through SelectToIfcString, which is given the database. The other references are
            /// written from their ids alone.
            /// </summary>
            public override string ToString() { return $"{ImportIO.ToIfcString(IfcId)}= IFCSTAIRFLIGHT({(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(ObjectType, Database)},{ImportIO.ToIfcString(ObjectPlacement)},{ImportIO.ToIfcString(Representation)},{ImportIO.SelectToIfcString(Tag, Database)},{ImportIO.ToIfcString(NumberOfRisers)},{ImportIO.ToIfcString(NumberOfTreads)},{ImportIO.ToIfcString(RiserHeight)},{ImportIO.ToIfcString(TreadLength)},{ImportIO.ToIfcString(PredefinedType)});"; }

            /// <summary>
            /// Returns a new instance with the same IfcId and new placement and representation ids.
            /// A null id becomes a Null entry rather than a Value entry that holds IfcId.Null. The
            /// public constructor is used, so the hash is recomputed and the new instance is
            /// registered.
            /// </summary>
            public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
            {
                return new IfcStairFlight(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, NumberOfRisers, NumberOfTreads, RiserHeight, TreadLength, PredefinedType);
            }

            /// <summary>
            /// No extra ids are added because all five attributes declared here are values. Every
            /// reference comes from the base class.
            /// </summary>
            public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

            /// <summary>
            /// Copies this flight into another database, translating its own id and each reference
            /// through map. Scalars, the enum and GlobalId are copied unchanged. The resulting
            /// object is not kept, because registration happens inside the public constructor.
            /// </summary>
            public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
            {
                IfcId newIfcId = SharedExtensions.IfcIdCopy(IfcId, map);
                Entry<IfcId> newOwnerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
                Entry<IfcId> newName = ImportExtensions.IfcIdCopy(Name, map);
                Entry<IfcId> newDescription = ImportExtensions.IfcIdCopy(Description, map);
                Entry<IfcId> newObjectType = ImportExtensions.IfcIdCopy(ObjectType, map);
                Entry<IfcId> newObjectPlacement = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
                Entry<IfcId> newRepresentation = ImportExtensions.IfcIdCopy(Representation, map);
                Entry<IfcId> newTag = ImportExtensions.IfcIdCopy(Tag, map);
                new IfcStairFlight(other, newIfcId, GlobalId, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, NumberOfRisers, NumberOfTreads, RiserHeight, TreadLength, PredefinedType);
            }

            public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
            {
                // An entry in map means this object was already copied or matched, so repeated or
                // cyclic references through shared objects are copied only once.
                if (!map.ContainsKey(IfcId))
                {
                    // Referenced objects are spawned first, so the entries below hold ids that are
                    // valid in the target. The hash and the duplicate search further down depend
                    // on that.
                    Entry<IfcId> owner_history_new = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
                    Entry<IfcId> name_new = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
                    Entry<IfcId> description_new = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
                    Entry<IfcId> object_type_new = ImportExtensions.IfcIdSpawn(ObjectType, Database, thisAddOns, target, targetAddOns, map);
                    Entry<IfcId> object_placement_new = ImportExtensions.IfcIdSpawn(ObjectPlacement, Database, thisAddOns, target, targetAddOns, map);
                    Entry<IfcId> representation_new = ImportExtensions.IfcIdSpawn(Representation, Database, thisAddOns, target, targetAddOns, map);
                    Entry<IfcId> tag_new = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
                    // The source GUID is kept unless the target already uses it. In that case a
                    // fresh GUID is spawned, so target GUIDs stay unique.
                    QGuid globalid_new = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
                    // The hash is computed from the translated references, so it is comparable
                    // with hashes of objects already stored in the target.
                    uint contentHash = ComputeContentHash(name_new, description_new, object_type_new, object_placement_new, representation_new, tag_new, NumberOfRisers, NumberOfTreads, RiserHeight, TreadLength, PredefinedType);
                    // The probe is built with the private constructor, so it is never registered.
                    // ExistingIfcId receives it only to look up target objects with matching
                    // content.
                    IEnumerable<IfcId> existingIds = target.ExistingIfcId(new IfcStairFlight(null, NotIfc.IfcId.Null, globalid_new, owner_history_new, name_new, description_new, object_type_new, object_placement_new, representation_new, tag_new, NumberOfRisers, NumberOfTreads, RiserHeight, TreadLength, PredefinedType, contentHash));
                    if (existingIds != null)
                    {
                        // Candidates are tried in ascending id order, so when several target
                        // objects match, the one with the lowest id is reused every time.
                        foreach (IfcId existingId in existingIds.OrderBy(x => x.Id))
                        {
                            IfcStairFlight existingObject = (IfcStairFlight)target.GetObject(existingId);
                            // The deep comparison runs between this source object and the target
                            // candidate, each resolved in its own database and add-on map. This
                            // confirms a hash match and also compares add-ons.
                            if (DeepEquals(thisAddOns, existingObject, targetAddOns, false))
                            {
                                // When an existing object is reused, only the id mapping is
                                // recorded, and this object's add-ons are not spawned again.
                                map.Add(IfcId, existingId);
                                return;
                            }
                        }
                    }
                    // No match was found, so the object gets the next free target id, is
                    // registered explicitly, and is mapped before its add-ons are spawned. That
                    // lets add-ons that point back to it resolve through map.
                    IfcStairFlight newObject = new IfcStairFlight(target, new IfcId(target.MaxIfcId() + 1), globalid_new, owner_history_new, name_new, description_new, object_type_new, object_placement_new, representation_new, tag_new, NumberOfRisers, NumberOfTreads, RiserHeight, TreadLength, PredefinedType, contentHash);
                    newObject.AddToDatabase();
                    map.Add(IfcId, newObject.IfcId);
                    if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null)
                    {
                        // Add-on ids that no longer resolve in the source database are skipped.
                        // Each remaining add-on is attached to the new object's id.
                        foreach (IfcBase o in from id in addOns select Database.GetObject(id) into x where x != null select x)
                        {
                            o.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObject.IfcId);
                        }
                    }
                }
            }

            /// <summary>
            /// Intentionally does nothing because a stair flight is never an add-on itself, which
            /// matches AddOnTo returning an empty sequence.
            /// </summary>
            public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

            /// <summary>
            /// Identity plus content: GlobalId and OwnerHistory must match and then every other
            /// attribute must match. References are compared as ids, not resolved.
            /// </summary>
            public override bool SameData(IIfcBase item)
            {
                if (item != null && item is IfcStairFlight x && GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory) return SameContent(x);
                return false;
            }

            /// <summary>
            /// Compares exactly the attributes covered by ComputeContentHash, ignoring GlobalId and
            /// OwnerHistory. Two flights with the same content but different GUIDs therefore count
            /// as equal here.
            /// </summary>
            public override bool SameContent(IIfcBase item)
            {
                if (item != null && item is IfcStairFlight x && Name == x.Name && Description == x.Description && ObjectType == x.ObjectType && ObjectPlacement == x.ObjectPlacement && Representation == x.Representation && Tag == x.Tag && NumberOfRisers == x.NumberOfRisers && NumberOfTreads == x.NumberOfTreads && RiserHeight == x.RiserHeight && TreadLength == x.TreadLength) return PredefinedType == x.PredefinedType;
                return false;
            }

            /// <summary>
            /// Feeds the attributes into a CRC32 in a fixed order. Reordering the calls changes
            /// every stored hash, and the hashes of stored objects would then no longer match newly
            /// computed ones.
            /// </summary>
            static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<int> numberOfRisers_9, Entry<int> numberOfTreads_10, Entry<double> riserHeight_11, Entry<double> treadLength_12, Entry<IfcStairFlightTypeEnum> predefinedType_13)
            {
                Crc32 c = new Crc32();
                ImportIO.Add(c, name_3);
                ImportIO.Add(c, description_4);
                ImportIO.Add(c, objectType_5);
                ImportIO.Add(c, objectPlacement_6);
                ImportIO.Add(c, representation_7);
                ImportIO.Add(c, tag_8);
                ImportIO.Add(c, numberOfRisers_9);
                ImportIO.Add(c, numberOfTreads_10);
                ImportIO.Add(c, riserHeight_11);
                ImportIO.Add(c, treadLength_12);
                // The enum entry contributes its DataEntry state byte first and its value byte
                // only when the state is Value. Two Null entries therefore hash the same whatever
                // value they carry.
                c.Add((byte)predefinedType_13.Data);
                if (predefinedType_13.Data == DataEntry.Value) c.Add((byte)predefinedType_13.Value);
                return c.Inverse;
            }

            public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

            /// <summary>
            /// Like ComputeContentHash, except that references are hashed by the content of the
            /// objects they point to rather than by their ids. This lets objects in different
            /// databases with different ids hash the same. Keep the field order and coverage in
            /// step with DeepEquals.
            /// </summary>
            public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
            {
                Crc32 c = new Crc32();
                ImportDeepComparison.AddDeepHash(c, Database, Name, addOns);
                ImportDeepComparison.AddDeepHash(c, Database, Description, addOns);
                ImportDeepComparison.AddDeepHash(c, Database, ObjectType, addOns);
                ImportDeepComparison.AddDeepHash(c, Database, ObjectPlacement, addOns);
                ImportDeepComparison.AddDeepHash(c, Database, Representation, addOns);
                ImportDeepComparison.AddDeepHash(c, Database, Tag, addOns);
                ImportIO.Add(c, NumberOfRisers);
                ImportIO.Add(c, NumberOfTreads);
                ImportIO.Add(c, RiserHeight);
                ImportIO.Add(c, TreadLength);
                c.Add((byte)PredefinedType.Data);
                if (PredefinedType.Data == DataEntry.Value) c.Add((byte)PredefinedType.Value);
                List<IfcId> thisAddOns;
                // An object with no entry in addOns, or a null addOns map, contributes the hash of
                // an empty add-on set through a null list.
                thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOnTemp) ? addOnTemp : null;
                c.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
                return c.Inverse;
            }

            /// <summary>
            /// Deep counterpart of SameContent. Each reference is resolved in its own object's
            /// database and compared structurally. The scalars and the enum are then compared
            /// directly, and finally the two add-on sets are compared.
            /// </summary>
            public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
            {
                if (item == null) return false;
                if (!(item is IfcStairFlight other)) return false;
                if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
                if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
                if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
                if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
                if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
                if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
                if (NumberOfRisers != other.NumberOfRisers) return false;
                if (NumberOfTreads != other.NumberOfTreads) return false;
                if (RiserHeight != other.RiserHeight) return false;
                if (TreadLength != other.TreadLength) return false;
                if (PredefinedType != other.PredefinedType) return false;
                List<IfcId> thisitemList;
                // Each side looks up its add-ons under its own IfcId in its own map, because the
                // two objects may live in different databases with different ids.
                thisitemList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisitemTemp) ? thisitemTemp : null;
                List<IfcId> otherItemList;
                otherItemList = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherItemTemp) ? otherItemTemp : null;
                return SharedDeepComparison.DeepEqualsExpressSet(Database, thisitemList, thisAddOns, other.Database, otherItemList, itemAddOns, true);
            }
        }
    } // namespace Ifc4
} // namespace NotIfc
