/*
 * Holds one tendon-anchor record of an IfcDatabase: it adds an optional predefined type to the
 * reference fields kept by its base, and instances come from Spawn, from parsing a positional
 * argument list, or from copying out of another database. The public constructor computes a CRC32
 * content hash over every field except the global id and owner history, then calls AddToDatabase.
 * The private constructor takes a precomputed hash and does not call AddToDatabase, so the
 * deep-copy path can build both a lookup probe and a real copy. SpawnDeepCopyTo copies referenced
 * ids first, reuses an equal entity already in the target when one exists, and otherwise adds a
 * new one and forwards its add-ons. ToString writes the fields in the same positional order the
 * parser reads them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4
{
    /* EXPRESS
    ENTITY IfcTendonAnchor
      SUBTYPE OF (IfcReinforcingElement) ;
        PredefinedType : OPTIONAL IfcTendonAnchorTypeEnum;
    END_ENTITY;
     */

    public sealed class IfcTendonAnchor : IfcReinforcingElement
    {
        /// <summary>
        /// Optional in the EXPRESS definition, so an Entry carries a DataEntry state next to the
        /// enum value; hashing looks at the value only when the state is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcTendonAnchorTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcTendonAnchor;
        }

        /// <summary>
        /// Computes the content hash from the arguments before chaining, so the stored hash always
        /// matches the fields that SameContent compares, then registers the instance; the id is
        /// taken as given, which is how the parser keeps ids read from a file.
        /// </summary>
        public IfcTendonAnchor(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<IfcTendonAnchorTypeEnum> predefinedType_10)
             : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, predefinedType_10, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, predefinedType_10))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Takes the hash ready-made and does not call AddToDatabase; callers that want the
        /// instance in a database must do that themselves.
        /// </summary>
        IfcTendonAnchor(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<IfcTendonAnchorTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// A duplicate global id throws instead of creating a second record; otherwise the new id
        /// is one above the current maximum, e.g. a database whose highest id is 41 gives the
        /// anchor 42.
        /// </summary>
        static public IfcTendonAnchor Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<IfcTendonAnchorTypeEnum> predefinedType_10)
        {
            if (db.GetIfcIdForGuid(globalId_1) != null)
            {
                throw new Exception("IfcTendonAnchor.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            else
            {
                return new IfcTendonAnchor(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, predefinedType_10);
            }
        }
        /// <summary>
        /// Positions in data line up with the EXPRESS attribute order, with position 0 being the
        /// global id that arrives already parsed as globalId_1; each local s_N is therefore one
        /// above the parameter suffix it feeds.
        /// </summary>
        static public (bool, IfcBase) TryTendonAnchorFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<String> data)
        {
            bool success = true;

            // A list too short to reach an index is read as the STEP unset marker "$", e.g. a list
            // of 5 items leaves positions 5 to 9, placement through predefined type, as "$".
            string s_3 = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s_3, out Entry<IfcId> ownerHistory_2))
            {
                // A bad field does not abort the parse: it logs a warning, marks the result as
                // failed and falls back to a null entry so construction can still go ahead.
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTendonAnchor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_3);
                ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            string s_4 = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s_4, out Entry<IfcId> name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTendonAnchor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_4);
                name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            string s_5 = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s_5, out Entry<IfcId> description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTendonAnchor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_5);
                description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            string s_6 = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s_6, out Entry<IfcId> objectType_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTendonAnchor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_6);
                objectType_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            string s_7 = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s_7, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTendonAnchor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_7);
                objectPlacement_6 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            string s_8 = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s_8, out Entry<IfcId> representation_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTendonAnchor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_8);
                representation_7 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            string s_9 = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s_9, out Entry<IfcId> tag_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTendonAnchor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_9);
                tag_8 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            string s_10 = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s_10, out Entry<IfcId> steelGrade_9))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTendonAnchor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_10);
                steelGrade_9 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            // Only this field parses into the enum type, and its fallback uses the enum's NULL
            // member instead of IfcId.Null.
            string s_11 = (9 < data.Count) ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s_11, out Entry<IfcTendonAnchorTypeEnum> predefinedType_10))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTendonAnchor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcTendonAnchorTypeEnum> from " + s_11);
                predefinedType_10 = new Entry<IfcTendonAnchorTypeEnum>( DataEntry.Null, IfcTendonAnchorTypeEnum.NULL );
            }

            // The instance is built and registered through the public constructor even when
            // success is false, so the caller gets a partly null entity together with the failure
            // flag.
            return (success, new IfcTendonAnchor(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, predefinedType_10));
        }

        /// <summary>
        /// Produces a STEP line such as "#12= IFCTENDONANCHOR(...);"; Name, Description,
        /// ObjectType, Tag and SteelGrade go through SelectToIfcString with the database, while
        /// owner history, placement, representation and predefined type are written directly.
        /// </summary>
        public override String ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= " + "IFCTENDONANCHOR" + "(" + global::ImportIO.ToIfcString(GlobalId) + "," +
                ImportIO.ToIfcString(OwnerHistory) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.SelectToIfcString(ObjectType, Database) + "," +
                ImportIO.ToIfcString(ObjectPlacement) + "," +
                ImportIO.ToIfcString(Representation) + "," +
                ImportIO.SelectToIfcString(Tag, Database) + "," +
                ImportIO.SelectToIfcString(SteelGrade, Database) + "," + 
                ImportIO.ToIfcString(PredefinedType) + ");";
        }

        /// <summary>
        /// Builds a replacement with the same IfcId and new placement and representation, leaving
        /// all other fields unchanged; a null id becomes an entry in the DataEntry.Null state, and
        /// the public constructor recomputes the hash and registers the result.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            return new IfcTendonAnchor(Database, this.IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, SteelGrade, PredefinedType);
        }

        /// <summary>
        /// Nothing is added to the base list because PredefinedType is an enum value, not a
        /// reference to another entity.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Every id field is translated through map, while GlobalId and PredefinedType pass through
        /// unchanged; the copy enters the other database through the public constructor's
        /// AddToDatabase call.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var thisIfcId_copy = this.IfcId.IfcIdCopy(map);
            var ownerHistory_2_copy = OwnerHistory.IfcIdCopy(map);
            var name_3_copy = Name.IfcIdCopy(map);
            var description_4_copy = Description.IfcIdCopy(map);
            var objectType_5_copy = ObjectType.IfcIdCopy(map);
            var objectPlacement_6_copy = ObjectPlacement.IfcIdCopy(map);
            var representation_7_copy = Representation.IfcIdCopy(map);
            var tag_8_copy = Tag.IfcIdCopy(map);
            var steelGrade_9_copy = SteelGrade.IfcIdCopy(map);

            var copy = new IfcTendonAnchor(other, thisIfcId_copy, GlobalId, ownerHistory_2_copy, name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, tag_8_copy, steelGrade_9_copy, PredefinedType);
        }

        /// <summary>
        /// The map check lets this run more than once per entity, since an entity that is already
        /// copied or matched is skipped; referenced entities are spawned first so their target ids
        /// are known before this one is built.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(this.IfcId))
            {
                var ownerHistory_2_copy = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3_copy = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4_copy = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectType_5_copy = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectPlacement_6_copy = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var representation_7_copy = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var tag_8_copy = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var steelGrade_9_copy = SteelGrade.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                // The source global id is kept when the target does not use it yet; otherwise the
                // target supplies a fresh one.
                var globalId_copy = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
                // Hashed on the translated ids, so it can match entities that already exist in the
                // target.
                var contentHash_copy = ComputeContentHash(name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, tag_8_copy, steelGrade_9_copy, PredefinedType);

                // This probe has no database and a null id and is never registered; it serves only
                // as the lookup key for ExistingIfcId.
                var existingIds = target.ExistingIfcId(new IfcTendonAnchor(null, IfcId.Null, globalId_copy, ownerHistory_2_copy, name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, tag_8_copy, steelGrade_9_copy, PredefinedType, contentHash_copy));
                if (existingIds != null)
                {
                    // Sorting by Id makes the choice deterministic, with the lowest matching id
                    // winning, e.g. candidates 17 and 9 are tried as 9 then 17.
                    var existingIdsArray = existingIds.OrderBy(x => x.Id).ToArray();
                    for (int i = 0; i < existingIdsArray.Length; ++i)
                    {
                        // A structurally equal anchor in the target is reused: this id maps onto
                        // it and the method returns without adding an entity or forwarding
                        // add-ons.
                        if (target.GetObject(existingIdsArray[i]) is IfcTendonAnchor candidate && DeepEquals(thisAddOns, candidate, targetAddOns, false))
                        {
                            map.Add(IfcId, existingIdsArray[i]);
                            return;
                        }
                    }
                }
                // No match was found, so a new id one above the target maximum is used; the
                // private constructor requires the explicit AddToDatabase that follows.
                var copy = new IfcTendonAnchor(target, new IfcId(target.MaxIfcId() + 1), globalId_copy, ownerHistory_2_copy, name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, tag_8_copy, steelGrade_9_copy, PredefinedType, contentHash_copy);
                copy.AddToDatabase();
                // Recorded before add-ons are processed, so add-ons, which receive the same map,
                // can resolve this entity to its copy.
                map.Add(this.IfcId, copy.IfcId);
                // Add-on lists may be missing or null and listed ids may not resolve to objects in
                // Database; such cases are skipped, and each remaining add-on is hooked onto the
                // new copy's id.
                if (thisAddOns.TryGetValue(this.IfcId, out var addOnsToThis) && addOnsToThis != null)
                {
                    foreach (var addOnToThis in addOnsToThis.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        addOnToThis.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// An anchor is never attached to another entity as an add-on (AddOnTo yields nothing), so
        /// there is nothing to spawn here.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Identity needs an equal global id and owner history on top of equal content, which
        /// SameContent alone does not check.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null && item is IfcTendonAnchor candidate && GlobalId == candidate.GlobalId && OwnerHistory == candidate.OwnerHistory)
            {
                return SameContent(candidate);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Compares the stored entries directly, so two anchors pointing at different but identical
        /// referenced entities count as different here, unlike in DeepEquals.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcTendonAnchor candidate
                && Name == candidate.Name
                && Description == candidate.Description
                && ObjectType == candidate.ObjectType
                && ObjectPlacement == candidate.ObjectPlacement
                && Representation == candidate.Representation
                && Tag == candidate.Tag
                && SteelGrade == candidate.SteelGrade
                && PredefinedType == candidate.PredefinedType)

            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Feeds the fields in a fixed order; changing that order or adding a field changes every
        /// hash and breaks matches against hashes computed before.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<IfcTendonAnchorTypeEnum> predefinedType_10)
        {
            var c = new Crc32();
            c.Add(name_3);
            c.Add(description_4);
            c.Add(objectType_5);
            c.Add(objectPlacement_6);
            c.Add(representation_7);
            c.Add(tag_8);
            c.Add(steelGrade_9);
            // The state byte is always hashed, but the enum value only when the state is Value, so
            // two unset entries hash alike whatever value they carry.
            c.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) { c.Add((byte)predefinedType_10.Value); }
            return c.Inverse;
        }

        /// <summary>
        /// Returns nothing, so this entity is never listed as an add-on of another one.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Follows each reference through AddDeepHash instead of hashing raw ids, so equal
        /// structures in different databases can hash alike; the add-on set for this id is folded
        /// in last, and a missing or null add-on map counts as no add-ons.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var c = new Crc32();
            c.AddDeepHash(Database, Name, addOns);
            c.AddDeepHash(Database, Description, addOns);
            c.AddDeepHash(Database, ObjectType, addOns);
            c.AddDeepHash(Database, ObjectPlacement, addOns);
            c.AddDeepHash(Database, Representation, addOns);
            c.AddDeepHash(Database, Tag, addOns);
            c.AddDeepHash(Database, SteelGrade, addOns);
            c.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) { c.Add((byte)PredefinedType.Value); }
            List<IfcId> addOnsToThis;
            c.Add(Database.DeepHashExpressSet((addOns != null && addOns.TryGetValue(this.IfcId, out addOnsToThis)) ? addOnsToThis : null, addOns, true));
            return c.Inverse;
        }

        /// <summary>
        /// Compares field by field across the two databases and stops at the first difference;
        /// GlobalId and OwnerHistory take no part, so a copy that received a new global id can
        /// still match.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcTendonAnchor other))
            {
                return false;
            }
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
            if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) { return false; }
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) { return false; }
            if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) { return false; }
            if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) { return false; }
            if (!Database.DeepEquals(SteelGrade, thisAddOns, other.Database, other.SteelGrade, itemAddOns)) { return false; }
            // The enum needs no database lookup, so it is compared directly.
            if (PredefinedType != other.PredefinedType) { return false; }
            List<IfcId> addOnsToThis;
            List<IfcId> addOnsToOther;
            // Runs last, after all fields match: the add-on sets of both sides, looked up by their
            // own ids in their own maps, must also be deep-equal.
            if (!Database.DeepEqualsExpressSet((thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out addOnsToThis)) ? addOnsToThis : null, thisAddOns, other.Database, (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out addOnsToOther)) ? addOnsToOther : null, itemAddOns, true)) { return false; }
            return true;
        }
    }
}
