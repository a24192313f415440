/*
 * Models an IFC4 building storey held in an IfcDatabase. It adds an Elevation value to the
 * spatial-structure fields it hands to its base class, along with a content hash computed from
 * those fields. Storeys are created in three ways: Spawn gives a new guid the next free id,
 * TryBuildingStoreyFromIfcString builds one from a list of attribute strings, and the copy methods
 * rebuild it in another database, remapping referenced ids through a shared id map. ToString
 * writes the entity back out in the same attribute order the parser reads. SameData and
 * SameContent compare stored fields directly, while DeepHash and DeepEquals go through references
 * and add-on lists so SpawnDeepCopyTo can match an equivalent storey in the target.
 */
using System;
using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcBuildingStorey : NotIfc.Ifc4.IfcSpatialStructureElement
    {
        /// <summary>
        /// Elevation is the only attribute this class adds. It is an Entry, so it can be Null, and
        /// it feeds the content hash, SameContent, DeepHash and DeepEquals.
        /// </summary>
        public readonly Entry<double> Elevation;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcBuildingStorey;
        }

        /// <summary>
        /// Computes the content hash from every attribute except GlobalId and OwnerHistory, passes
        /// it to the private constructor, then registers the object. Two storeys that differ only
        /// in guid or owner history therefore get the same content hash.
        /// </summary>
        public IfcBuildingStorey(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<double> elevation_10) :
            this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, elevation_10, IfcBuildingStorey.ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, elevation_10))
        {
            // Runs after the private constructor body has set Elevation, so the storey is fully
            // built before it is added to the database.
            this.AddToDatabase();
        }

        /// <summary>
        /// Never registers the object, which lets SpawnDeepCopyTo build an unregistered probe with
        /// a null database, or build a copy with a precomputed hash and register it explicitly.
        /// </summary>
        private IfcBuildingStorey(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<double> elevation_10, uint contentHash) :
            base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, contentHash)
        {
            this.Elevation = elevation_10;
        }

        /// <summary>
        /// Throws if the guid is already in the database. Otherwise the id is one above the current
        /// maximum: with a highest id of 41, the new storey gets 42. Registration happens in the
        /// public constructor.
        /// </summary>
        public static IfcBuildingStorey Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<double> elevation_10)
        {
            if(db.GetIfcIdForGuid(globalId_1) != null)
            {
                throw new System.Exception("IfcBuildingStorey.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            IfcBuildingStorey building = new IfcBuildingStorey(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, elevation_10);
            return building;
        }

        /// <summary>
        /// Index 0 of data is not read here because the global id arrives already parsed in
        /// globalId_1. Indices 1 to 9 map in order to owner history, name, description, object
        /// type, placement, representation, long name, composition type and elevation. When a field
        /// fails to parse, an error is reported, a Null entry is stored and parsing continues, so
        /// one bad field clears success without stopping the others.
        /// </summary>
        public static (bool, IfcBase) TryBuildingStoreyFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;

            // An index past the end of the list reads as "$". With five items, for example,
            // indices 5 to 9 are parsed as "$" and not reported as errors.
            string data_1 = (1 < data.Count) ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(data_1, out ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcBuildingStorey " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_1));
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            string data_2 = (2 < data.Count) ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(data_2, out name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcBuildingStorey " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_2));
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            string data_3 = (3 < data.Count) ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(data_3, out description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcBuildingStorey " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_3));
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            string data_4 = (4 < data.Count) ? data[4] : "$";
            Entry<IfcId> objectType_5;
            if (!ImportIO.TryFromIfcString(data_4, out objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcBuildingStorey " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_4));
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            string data_5 = (5 < data.Count) ? data[5] : "$";
            Entry<IfcId> objectPlacement_6;
            if (!ImportIO.TryFromIfcString(data_5, out objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcBuildingStorey " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_5));
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            string data_6 = (6 < data.Count) ? data[6] : "$";
            Entry<IfcId> representation_7;
            if (!ImportIO.TryFromIfcString(data_6, out representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcBuildingStorey " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_6));
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            string data_7 = (7 < data.Count) ? data[7] : "$";
            Entry<IfcId> longName_8;
            if (!ImportIO.TryFromIfcString(data_7, out longName_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcBuildingStorey " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_7));
                longName_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            string data_8 = (8 < data.Count) ? data[8] : "$";
            Entry<IfcElementCompositionEnum> compositionType_9;
            if (!ImportIO.TryFromIfcString(data_8, out compositionType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcBuildingStorey " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcElementCompositionEnum> from " + data_8));
                // A failed composition type falls back to a Null entry carrying the NULL enum
                // member.
                compositionType_9 = new Entry<IfcElementCompositionEnum>(DataEntry.Null, IfcElementCompositionEnum.NULL);
            }

            string data_9 = (9 < data.Count) ? data[9] : "$";
            Entry<double> elevation_10;
            if (!ImportIO.TryFromIfcString(data_9, out elevation_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcBuildingStorey " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + data_9));
                // A failed elevation falls back to a Null entry whose stored number is 0, so it
                // still feeds the hash and comparisons consistently.
                elevation_10 = new Entry<double>(DataEntry.Null, 0);
            }

            // The public constructor registers the storey even when success is false, so callers
            // must check the flag instead of assuming nothing was added.
            IfcBuildingStorey building = new IfcBuildingStorey(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, elevation_10);

            return (success, building);
        }

        /// <summary>
        /// Attributes are written in the order TryBuildingStoreyFromIfcString reads them. Name,
        /// description, object type and long name go through SelectToIfcString with the database,
        /// while the other references are written from their ids alone.
        /// </summary>
        public override string ToString()
        {
            string str = ImportIO.ToIfcString(this.IfcId) + "= IFCBUILDINGSTOREY(";
            str += global::ImportIO.ToIfcString(GlobalId) + ",";
            str += ImportIO.ToIfcString(OwnerHistory) + ",";
            str += ImportIO.SelectToIfcString(Name, this.Database) + ",";
            str += ImportIO.SelectToIfcString(Description, this.Database) + ",";
            str += ImportIO.SelectToIfcString(ObjectType, this.Database) + ",";
            str += ImportIO.ToIfcString(ObjectPlacement) + ",";
            str += ImportIO.ToIfcString(Representation) + ",";
            str += ImportIO.SelectToIfcString(LongName, this.Database) + ",";
            str += ImportIO.ToIfcString(CompositionType) + ",";
            str += ImportIO.ToIfcString(Elevation) + ");";
            return str;
        }

        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            // The replacement keeps the same id, and the constructor stores it in place of this
            // storey; a Null placement or representation id is stored as a null entry rather than a value.
            return new IfcBuildingStorey(this.Database, this.IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), LongName, CompositionType, Elevation);
        }

        /// <summary>
        /// Elevation and CompositionType are plain values, so the base class's references are the
        /// full set.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// The storey's own id and every id-valued attribute are translated through map, while
        /// GlobalId, CompositionType and Elevation are reused unchanged. The public constructor
        /// registers the copy in other without checking whether the guid is already there.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcid = SharedExtensions.IfcIdCopy(this.IfcId, map);
            Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
            Entry<IfcId> objectPlacement_6 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
            Entry<IfcId> representation_7 = ImportExtensions.IfcIdCopy(Representation, map);
            Entry<IfcId> longName_8 = ImportExtensions.IfcIdCopy(LongName, map);
            new NotIfc.Ifc4.IfcBuildingStorey(other, ifcid, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, CompositionType, Elevation);
        }

        /// <summary>
        /// Skipped when this id is already in map, so a storey reached by several paths is copied
        /// once. Referenced objects are spawned in the target first, giving their target-side ids.
        /// An existing equivalent storey is reused if one is found; otherwise a new one is created
        /// and this storey's add-ons are copied onto it.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(this.IfcId))
            {
                Entry<IfcId> ownerHistory = ImportExtensions.IfcIdSpawn(OwnerHistory, this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name = ImportExtensions.IfcIdSpawn(Name, this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description = ImportExtensions.IfcIdSpawn(Description, this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> objectType = ImportExtensions.IfcIdSpawn(ObjectType, this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> objectPlacement = ImportExtensions.IfcIdSpawn(ObjectPlacement, this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> representation = ImportExtensions.IfcIdSpawn(Representation, this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> longName = ImportExtensions.IfcIdSpawn(LongName, this.Database, thisAddOns, target, targetAddOns, map);
                // The original guid is kept unless the target already holds it, in which case the
                // target issues a fresh one.
                QGuid guid = target.GetIfcIdForGuid(this.GlobalId) != null ? target.SpawnGuid() : this.GlobalId;
                // Hashed on the remapped target ids so the value can match the content hashes of
                // storeys already living in the target.
                uint contentHash =  IfcBuildingStorey.ComputeContentHash(name, description, objectType, objectPlacement, representation, longName, CompositionType, Elevation);
                // The probe is built with the private constructor and a null database, so asking
                // the target for matching content never registers it.
                IEnumerable<IfcId> comparable = target.ExistingIfcId(new IfcBuildingStorey(null, NotIfc.IfcId.Null, guid, ownerHistory, name, description, objectType, objectPlacement, representation, longName, CompositionType, Elevation, contentHash));
                if(comparable != null)
                {
                    // Sorting by id makes the choice repeatable: the lowest-numbered candidate
                    // that passes DeepEquals wins.
                    foreach (NotIfc.IfcId item in comparable.OrderBy(x => x.Id))
                    {
                        NotIfc.Ifc4.IfcBuildingStorey candidate = (NotIfc.Ifc4.IfcBuildingStorey)target.GetObject(item);
                        // Compares this source storey, with its own database and add-ons, against
                        // the target candidate. GlobalId and OwnerHistory play no part, so a
                        // candidate with a different guid can still match.
                        if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
                        {
                            map.Add(this.IfcId, item);
                            return;
                        }
                    }
                }
                // The hash computed above is passed in directly, and the private constructor
                // leaves registration to the next line.
                NotIfc.Ifc4.IfcBuildingStorey other = new NotIfc.Ifc4.IfcBuildingStorey(target, new IfcId(target.MaxIfcId() + 1), guid, ownerHistory, name, description, objectType, objectPlacement, representation, longName, CompositionType, Elevation, contentHash);
                other.AddToDatabase();
                // The map already holds this storey's target id when its add-ons are spawned, and
                // each add-on is given other.IfcId as its hook.
                map.Add(this.IfcId, other.IfcId);
                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOns) && addOns != null)
                {
                    // Add-on ids that do not resolve to an object in this database are skipped.
                    foreach (IfcBase base2 in from id in addOns select Database.GetObject(id) into x where x != null select x)
                    {
                        base2.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, other.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// A storey never attaches itself to another object, which matches AddOnTo returning an
        /// empty sequence, so there is nothing to spawn here.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Requires an equal GlobalId and OwnerHistory on top of the SameContent fields. References
        /// are compared as stored ids, not as the objects they point to.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is NotIfc.Ifc4.IfcBuildingStorey other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
            {
                return SameContent(other);
            }
            return false;
        }

        /// <summary>
        /// Checks exactly the fields ComputeContentHash covers, so equal content here implies an
        /// equal content hash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcBuildingStorey other && Name == other.Name && Description == other.Description && ObjectType == other.ObjectType && ObjectPlacement == other.ObjectPlacement && Representation == other.Representation && LongName == other.LongName && CompositionType == other.CompositionType)
            {
                return Elevation == other.Elevation;
            }
            return false;
        }

        /// <summary>
        /// Fields are added in a fixed order. The composition type adds its Data flag byte and then
        /// its value byte only when the flag is Value, so a Null entry and a set entry never add
        /// the same bytes.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<double> elevation_10)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, longName_8);
            crc.Add((byte)compositionType_9.Data);
            if (compositionType_9.Data == DataEntry.Value)
            {
                crc.Add((byte)compositionType_9.Value);
            }
            ImportIO.Add(crc, elevation_10);
            return crc.Inverse;
        }
        /// <summary>
        /// The storey is never an add-on of another object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Follows the layout of ComputeContentHash, but each reference is hashed through
        /// ImportDeepComparison together with the database and add-on lists instead of being added
        /// as a raw entry. The hash of this storey's add-on set is appended last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            ImportDeepComparison.AddDeepHash(hash, this.Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, this.Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, this.Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(hash, this.Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(hash, this.Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(hash, this.Database, LongName, addOns);
            hash.Add((byte)CompositionType.Data);
            if (CompositionType.Data == DataEntry.Value) { hash.Add((byte)(CompositionType.Value)); }
            ImportIO.Add(hash, Elevation);
            // Stays null when no add-on dictionary is given or this id has no entry, and that null
            // list is what DeepHashExpressSet receives.
            List<IfcId> addOnsInside = null;
            if(addOns != null)
            {
                if (addOns.TryGetValue(IfcId, out List<IfcId> tmp)) addOnsInside = tmp;
            }
            hash.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOnsInside, addOns, true));
            return hash.Inverse;
        }
        /// <summary>
        /// Returns false at the first mismatch. It checks null and type, then the six references
        /// deeply across the two databases, then CompositionType and Elevation as entries, and
        /// finally the add-on sets. GlobalId and OwnerHistory are not compared.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is NotIfc.Ifc4.IfcBuildingStorey other))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(this.Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(this.Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(this.Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(this.Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(this.Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(this.Database, LongName, thisAddOns, other.Database, other.LongName, itemAddOns))
            {
                return false;
            }
            if (CompositionType != other.CompositionType)
            {
                return false;
            }
            if (Elevation != other.Elevation)
            {
                return false;
            }
            // Each side's add-on list is looked up by its own id in its own dictionary, because
            // the two storeys may live in different databases with different ids.
            List<IfcId> addOnsInside = null;
            if(thisAddOns != null)
            {
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> tmp)) addOnsInside = tmp;
            }
            List<IfcId> otherAddOnsInside = null;
            if(itemAddOns != null)
            {
                if (itemAddOns.TryGetValue(other.IfcId, out List<IfcId> tmp)) otherAddOnsInside = tmp;
            }
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, addOnsInside, thisAddOns, other.Database, otherAddOnsInside, itemAddOns, true);
        }
    }
}
