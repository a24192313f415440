/*
 * Represents one communications-appliance record in an IfcDatabase: a set of references to other
 * records by id, plus a predefined-type enum. The public constructor computes a content hash over
 * every field except the global id and owner history, then registers the record in its database.
 * The private constructor only assigns fields, so callers can build an unregistered record or
 * register it themselves. Records can be parsed from a list of attribute strings, written back as
 * a single line by ToString, or copied into another database with references remapped. SameData
 * and SameContent compare reference ids directly, while DeepHash and DeepEquals follow the
 * references and the add-on sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcCommunicationsAppliance : Ifc4.IfcFlowTerminal
    {
        /// <summary>
        /// Set only in the private constructor. It takes part in the content hash, SameContent,
        /// DeepHash and DeepEquals, so two records differing only here are not treated as matches.
        /// </summary>
        public readonly Entry<IfcCommunicationsApplianceTypeEnum> PredefinedType;

        // >>>POST PredefinedType CUSTOM CODE>>>

        // <<<POST PredefinedType CUSTOM CODE<<<

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcCommunicationsAppliance;
        }

        /// <summary>
        /// Chains to the private constructor with a hash built from the content fields, then calls
        /// AddToDatabase. Every record created through this constructor is therefore registered,
        /// including those built by parsing, Spawn, UpdateWithGeometry and AddCopyTo. The global id
        /// and owner history are left out of the hash, which matches SameContent ignoring them.
        /// </summary>
        public IfcCommunicationsAppliance(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCommunicationsApplianceTypeEnum> predefinedType_9)
                : this(database,
                    id,
                    globalId_1,
                    ownerHistory_2,
                    name_3,
                    description_4,
                    objectType_5,
                    objectPlacement_6,
                    representation_7,
                    tag_8,
                    predefinedType_9,
                    ComputeContentHash(
                        name_3,
                        description_4,
                        objectType_5,
                        objectPlacement_6,
                        representation_7,
                        tag_8,
                        predefinedType_9))
        {
            // >>>POST CONSTRUCTOR CUSTOM CODE>>>

            // <<<POST CONSTRUCTOR CUSTOM CODE<<<

            AddToDatabase();
        }

        /// <summary>
        /// Does not call AddToDatabase. SpawnDeepCopyTo uses it to build a lookup probe with no
        /// database and a null id, and to build the record it then registers explicitly.
        /// </summary>
        IfcCommunicationsAppliance(
                IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
                Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6,
                Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCommunicationsApplianceTypeEnum> predefinedType_9,
            uint contentHash
                )
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            this.PredefinedType = predefinedType_9;

            // >>>POST EXTRA CONSTRUCTOR CUSTOM CODE>>>

            // <<<POST EXTRA CONSTRUCTOR CUSTOM CODE<<<
        }

        /// <summary>
        /// Creates and registers a new record under the next free id. For example, if MaxIfcId
        /// returns 41, the record gets id 42.
        /// </summary>
        public static IfcCommunicationsAppliance Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCommunicationsApplianceTypeEnum> predefinedType_9)
        {
            // A global id may appear only once per database. A duplicate throws instead of
            // creating a second record.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception($"IfcCommunicationsAppliance.Spawn : database already contains guid {globalId_1.IfcGuid}");
            return new IfcCommunicationsAppliance( db, new IfcId( db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Reads the attributes from data by position: 1 to 7 are the references from owner history
        /// through tag, and 8 is the predefined type. Index 0 is not read, since the global id
        /// arrives as globalId_1. A field that fails to parse is logged as a warning, set to a null
        /// entry and clears success, but parsing continues. The record is still built and
        /// registered in every case.
        /// </summary>
        public static (bool, IfcBase) TryCommunicationsApplianceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            
            var success = true;
            string str;
            
            // Positions beyond the end of data are read as "$". For example, if data has only 5
            // items, positions 5 to 8 all take this path.
            str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcCommunicationsAppliance {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                // Fallback null reference, so construction can still go ahead after the failure is
                // reported.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
            }
            str = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcCommunicationsAppliance {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                name_3 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
            }
            str = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcCommunicationsAppliance {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                description_4 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
            }
            str = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcCommunicationsAppliance {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                objectType_5 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
            }
            str = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcCommunicationsAppliance {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
            }
            str = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> representation_7))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcCommunicationsAppliance {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                representation_7 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
            }
            str = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcCommunicationsAppliance {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                tag_8 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
            }
            str = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcCommunicationsApplianceTypeEnum> predefinedType_9))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcCommunicationsAppliance {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcCommunicationsApplianceTypeEnum> from {str}");
                // The enum fallback uses the NULL member with a null entry state, in the same way
                // as the reference fallbacks.
                predefinedType_9 = new Entry<IfcCommunicationsApplianceTypeEnum>(DataEntry.Null, IfcCommunicationsApplianceTypeEnum.NULL);
            }

            // >>>SECONDARY DATA PARSING EXTRAS>>>

            // <<<SECONDARY DATA PARSING EXTRAS<<<

            return (success, new IfcCommunicationsAppliance(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        public override string ToString()
        { 
            // Attributes are written in the same order the parser reads them. Name, Description,
            // ObjectType and Tag go through SelectToIfcString with the database, while the other
            // references and the enum are written directly.
            return $"{ImportIO.ToIfcString(this.IfcId)}=" +
                $" IFCCOMMUNICATIONSAPPLIANCE(" +
                $"{(global::ImportIO.ToIfcString(GlobalId))}," +
                $"{ImportIO.ToIfcString(OwnerHistory)}," +
                $"{ImportIO.SelectToIfcString(Name, Database)}," +
                $"{ImportIO.SelectToIfcString(Description, Database)}," +
                $"{ImportIO.SelectToIfcString(ObjectType, Database)}," +
                $"{ImportIO.ToIfcString(ObjectPlacement)}," +
                $"{ImportIO.ToIfcString(Representation)}," +
                $"{ImportIO.SelectToIfcString(Tag, Database)}," +
                $"{ImportIO.ToIfcString(PredefinedType)}" +
                $");";
        }

        // >>>EXTRA CLASSES>>>
        
        // <<<EXTRA CLASSES<<<
    
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            // Returns a record with the same IfcId and all other fields unchanged, except
            // placement and representation. A null id becomes a null entry instead of a value
            // entry. Because the public constructor is used, the result is also passed to
            // AddToDatabase.
            return new IfcCommunicationsAppliance( Database, this.IfcId, 
                GlobalId, OwnerHistory, Name, Description, ObjectType, 
                new Entry<IfcId>( objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), 
                new Entry<IfcId>( representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), 
                Tag, 
                PredefinedType);
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Only the inherited references are returned. PredefinedType is an enum and refers to
            // no other record.
            return base.ReferencedIfcIds();
            // >>>ReferenceIfcIds EXTRA ENTRY>>>
            // <<<ReferenceIfcIds EXTRA ENTRY<<<
        }

        // >>>EXTRA MEMBERS>>>

        // <<<EXTRA MEMBERS<<<

        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each reference is translated through map. The global id and predefined type are
            // copied as they are. The new record is registered in other by the public constructor.
            var _0 = this.IfcId.IfcIdCopy(map); // IfcId
            var _1 = OwnerHistory.IfcIdCopy(map); // Entry<IfcId>
            var _2 = Name.IfcIdCopy(map); // Entry<IfcId>
            var _3 = Description.IfcIdCopy(map); // Entry<IfcId>
            var _4 = ObjectType.IfcIdCopy(map); // Entry<IfcId>
            var _5 = ObjectPlacement.IfcIdCopy(map); // Entry<IfcId>
            var _6 = Representation.IfcIdCopy(map); // Entry<IfcId>
            var _7 = Tag.IfcIdCopy(map); // Entry<IfcId>
            new IfcCommunicationsAppliance(other, _0, 
                GlobalId, _1, _2, _3, _4, _5, _6, _7, 
                PredefinedType);
        }

        public override void SpawnDeepCopyTo(
                    Dictionary<IfcId, IfcId> map,
                    System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, 
                    IfcDatabase target, 
                    System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns)
        {
            // A source record already in map has been copied or matched before, so it is not
            // copied a second time.
            if (map.ContainsKey(this.IfcId)) return;
            // Referenced records are spawned into the target first, so their target ids are known
            // before the hash and the duplicate lookup below.
            var _0 = this.OwnerHistory.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map); // Entry<IfcId>
            var _1 = this.Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map); // Entry<IfcId>
            var _2 = this.Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map); // Entry<IfcId>
            var _3 = this.ObjectType.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map); // Entry<IfcId>
            var _4 = this.ObjectPlacement.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map); // Entry<IfcId>
            var _5 = this.Representation.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map); // Entry<IfcId>
            var _6 = this.Tag.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map); // Entry<IfcId>
            // If the target already uses this global id, a fresh one is generated, which keeps
            // global ids unique in the target.
            var _7 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : this.GlobalId; // QGuid
            // The hash uses the mapped references, not the source ids, so it can be compared with
            // records already in the target. Owner history (_0) is left out, as in the public
            // constructor.
            var contentHash = ComputeContentHash(_1, _2, _3, _4, _5, _6, PredefinedType);
            // Find matching element in target db
            var candidates = target.ExistingIfcId(new IfcCommunicationsAppliance(default(IfcDatabase), global::NotIfc.IfcId.Null, _7, _0, _1, _2, _3, _4, _5, _6, PredefinedType, contentHash));
            // ExistingIfcId is queried with an unregistered probe record and may return null when
            // there are no candidates.
            if( candidates != null)
            { 
                // Ordering by Id means that when several candidates are deeply equal, the lowest
                // id is the one reused.
                foreach(var candidate in candidates.OrderBy(x=>x.Id))
                {
                    var candidateElem = (IfcCommunicationsAppliance)target.GetObject(candidate);
                    if (DeepEquals(thisAddOns, candidateElem, targetAddOns, false))
                    {
                        // An existing equal record is reused. In that case this record's add-ons
                        // are not spawned.
                        map.Add(this.IfcId, candidate);
                        return;
                    }
                }
            }
            // New records take MaxIfcId plus one in the target. The private constructor does not
            // register, so AddToDatabase is called explicitly on the next line.
            var res = new IfcCommunicationsAppliance(target, new IfcId(target.MaxIfcId() + 1), _7, _0, _1, _2, _3, _4, _5, _6, PredefinedType, contentHash);
            res.AddToDatabase();
            // The mapping is recorded before the add-ons are spawned, so each add-on can find this
            // record's target id in map.
            map.Add(this.IfcId, res.IfcId);

            if (thisAddOns.TryGetValue(this.IfcId, out var ids) && ids != null)
            {
                // Add-on ids that do not resolve to an object in the source database are skipped.
                foreach (var ifcBase in ids.Select(id => Database.GetObject(id)).Where(x => x != null))
                {
                    ifcBase.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, res.IfcId);

                }            
            }
        }

        /// <summary>
        /// Records of this type do nothing when spawned as an add-on, which matches AddOnTo
        /// returning no hooks.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        { }

        /// <summary>
        /// Extends SameContent with the global id and owner history, so it holds only for the same
        /// record identity as well as the same content.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcCommunicationsAppliance other)) return false;
            if (GlobalId != other.GlobalId) return false;
            if (OwnerHistory != other.OwnerHistory) return false;
            return SameContent(other);
        }

        /// <summary>
        /// Compares reference entries by value without following them. Two records pointing at
        /// distinct but identical sub-records are therefore not equal here.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcCommunicationsAppliance other)) return false;
            if (Name != other.Name) return false;
            if (Description != other.Description) return false;
            if (ObjectType != other.ObjectType) return false;
            if (ObjectPlacement != other.ObjectPlacement) return false;
            if (Representation != other.Representation) return false;
            if (Tag != other.Tag) return false;
            if (PredefinedType != other.PredefinedType) return false;
            
            return true;
        }
        
        /// <summary>
        /// The reference entries go in first in a fixed order. For the enum, the entry state byte
        /// is always added, and the value byte only when a value is present. This keeps a null
        /// entry from hashing like a present value.
        /// </summary>
        private static uint ComputeContentHash(
                Entry<IfcId> name_3, 
                Entry<IfcId> description_4, 
                Entry<IfcId> objectType_5, 
                Entry<IfcId> objectPlacement_6, 
                Entry<IfcId> representation_7, 
                Entry<IfcId> tag_8, 
                Entry<IfcCommunicationsApplianceTypeEnum> predefinedType_9)
        {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_9.Value);

            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Follows each reference through the database, so records whose sub-records are equal but
        /// have different ids can hash alike. The field order matches ComputeContentHash, and the
        /// hash then also covers the add-on set of this record.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(this.Database, this.Name, addOns);
            crc.AddDeepHash(this.Database, this.Description, addOns);
            crc.AddDeepHash(this.Database, this.ObjectType, addOns);
            crc.AddDeepHash(this.Database, this.ObjectPlacement, addOns);
            crc.AddDeepHash(this.Database, this.Representation, addOns);
            crc.AddDeepHash(this.Database, this.Tag, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);
            
            // When addOns is null or has no entry for this id, a null set is passed on.
            var aTm1 = addOns != null && addOns.TryGetValue(this.IfcId, out var xA) ? xA : null;
            crc.Add(this.Database.DeepHashExpressSet(aTm1, addOns, true));
            
            return crc.Inverse;
        }

        /// <summary>
        /// Compares references deeply across the two databases in the same order as DeepHash, then
        /// the enum, then the add-on sets of both records. The first difference found returns
        /// false.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if( item is null ) return false;
            if( !(item is IfcCommunicationsAppliance other) ) return false;
            
            if( !this.Database.DeepEquals(this.Name, thisAddOns, other.Database, other.Name, itemAddOns) ) return false;
            if( !this.Database.DeepEquals(this.Description, thisAddOns, other.Database, other.Description, itemAddOns) ) return false;
            if( !this.Database.DeepEquals(this.ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns) ) return false;
            if( !this.Database.DeepEquals(this.ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns) ) return false;
            if( !this.Database.DeepEquals(this.Representation, thisAddOns, other.Database, other.Representation, itemAddOns) ) return false;
            if( !this.Database.DeepEquals(this.Tag, thisAddOns, other.Database, other.Tag, itemAddOns) ) return false;
            if( this.PredefinedType != other.PredefinedType) return false;

            // The add-on set of each side is looked up in its own dictionary by its own id. A
            // missing dictionary or key gives null for that side.
            var aTm1 = thisAddOns !=null && thisAddOns.TryGetValue(this.IfcId, out var xA) ? xA : null; 
            var bTm1 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var xB) ? xB : null;
            if( !this.Database.DeepEqualsExpressSet(aTm1, thisAddOns, other.Database, bTm1, itemAddOns, true) ) return false;

            return true;
        }
    }
}
