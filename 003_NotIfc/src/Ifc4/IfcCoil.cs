/*
 * Represents one coil entity held in an IfcDatabase and handles its construction, parsing,
 * serialization, copying between databases and comparison. The public constructor computes a
 * content hash and registers the instance in its database. The private constructor takes a
 * precomputed hash and does not register, so it can also build throwaway probe objects. Spawn and
 * the parse method both go through the public constructor, while SpawnDeepCopyTo builds its probe
 * with the private one and registers explicitly. The content hash and SameContent leave out
 * GlobalId and OwnerHistory, so they match by content alone; DeepHash and DeepEquals follow
 * references and add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcCoil : IfcEnergyConversionDevice
    {
        /// <summary>
        /// Pairs a data state with an enum value, so a null attribute can be told apart from a set
        /// one. It is part of the content hash, DeepHash and every equality check.
        /// </summary>
        public readonly Entry<IfcCoilTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcCoil;
        }
         /// <summary>
        /// Constructor. Call Spawn instead to spawn a new instance with type checking, null checking and autoincrementing id.
        /// </summary>
        public IfcCoil(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCoilTypeEnum> predefinedType_9)
            :this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            // Registration happens only after the private constructor has set every field, so the
            // database never sees a half-built instance.
            AddToDatabase();
        }

        /// <summary>
        /// Does not call AddToDatabase. This lets SpawnDeepCopyTo build a probe with a null
        /// database and IfcId.Null, and decide for itself when to register.
        /// </summary>
        private IfcCoil(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCoilTypeEnum> predefinedType_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// IfcCoil constructor
        /// </summary>
        public static IfcCoil Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCoilTypeEnum> predefinedType_9)
        {
            // Guids must be unique per database, so a repeated guid throws instead of creating a
            // second entity.
            if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcCoil.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current maximum; if MaxIfcId returns 41, the coil gets id
            // 42.
            return new IfcCoil(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }


        public static (bool, IfcBase) TryCoilFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // Stays true only if every attribute parses. A failure is logged and recorded here,
            // but the object is still built with a null entry for that attribute.
            bool constructedOk = true;
            Entry<IfcId> ownerHistory_2;
            { string part = data.Count > 1 ? data[1] : "$";
              if (!ImportIO.TryFromIfcString(part, out ownerHistory_2)) {
                 constructedOk = false; Messages.Handle(Messages.Type.Error, "IfcCoil " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + part);
            // The fallback is an explicit null entry, so the constructor below always receives a
            // defined value for this attribute.
            ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);} } 
            Entry<IfcId> name_3;
            { string part = data.Count > 2 ? data[2] : "$";
              if (!ImportIO.TryFromIfcString(part, out name_3)) {
                 constructedOk = false; Messages.Handle(Messages.Type.Error, "IfcCoil " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + part);
            name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);} } 
            Entry<IfcId> description_4;
            { string part = data.Count > 3 ? data[3] : "$";
              if (!ImportIO.TryFromIfcString(part, out description_4)) {
                 constructedOk = false; Messages.Handle(Messages.Type.Error, "IfcCoil " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + part);
            description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);} } 
            Entry<IfcId> objectType_5;
            { string part = data.Count > 4 ? data[4] : "$";
              if (!ImportIO.TryFromIfcString(part, out objectType_5)) {
                 constructedOk = false; Messages.Handle(Messages.Type.Error, "IfcCoil " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + part);
            objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);} } 
            Entry<IfcId> objectPlacement_6;
            { string part = data.Count > 5 ? data[5] : "$";
              if (!ImportIO.TryFromIfcString(part, out objectPlacement_6)) {
                 constructedOk = false; Messages.Handle(Messages.Type.Error, "IfcCoil " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + part);
            objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);} } 
            Entry<IfcId> representation_7;
            { string part = data.Count > 6 ? data[6] : "$";
              if (!ImportIO.TryFromIfcString(part, out representation_7)) {
                 constructedOk = false; Messages.Handle(Messages.Type.Error, "IfcCoil " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + part);
            representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);} } 
            Entry<IfcId> tag_8;
            { string part = data.Count > 7 ? data[7] : "$";
              if (!ImportIO.TryFromIfcString(part, out tag_8)) {
                 constructedOk = false; Messages.Handle(Messages.Type.Error, "IfcCoil " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + part);
            tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);} } 
            Entry<IfcCoilTypeEnum> predefinedType_9;
            { string part = data.Count > 8 ? data[8] : "$";
              if (!ImportIO.TryFromIfcString(part, out predefinedType_9)) {
                 constructedOk = false; Messages.Handle(Messages.Type.Error, "IfcCoil " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcCoilTypeEnum> from " + part);
            // The enum fallback pairs DataEntry.Null with IfcCoilTypeEnum.NULL, matching the
            // reference attributes above.
            predefinedType_9 = new Entry<IfcCoilTypeEnum>(DataEntry.Null, IfcCoilTypeEnum.NULL);} } 

            // The public constructor registers the instance in the database even when
            // constructedOk is false, so the caller gets both the flag and an already added
            // object.
            return (constructedOk, new IfcCoil(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        public override string ToString()
        {
            // Writes the attributes in the same order the parser reads them. Name, Description,
            // ObjectType and Tag go through SelectToIfcString with the database, while the other
            // references are written directly.
            return ImportIO.ToIfcString(IfcId) + "= IFCCOIL(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
        }

        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            // Builds a replacement with the same IfcId and GlobalId through the public
            // constructor, so it is registered without Spawn's guid check. A null id becomes a
            // Null entry rather than a Value entry that holds a null id.
            return new IfcCoil(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
        }
 
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType is an enum, not a reference, so the base references are the whole
            // set.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every reference, and the coil's own id, is translated through the map, so the map
            // must already hold entries for them. GlobalId and PredefinedType are copied
            // unchanged, and the public constructor registers the copy in the other database.
            IfcId t_IfcId = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> t_OwnerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> t_Name = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> t_Description = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> t_ObjectType = ImportExtensions.IfcIdCopy(ObjectType, map);
            Entry<IfcId> t_ObjectPlacement = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
            Entry<IfcId> t_Representation = ImportExtensions.IfcIdCopy(Representation, map);
            Entry<IfcId> t_Tag = ImportExtensions.IfcIdCopy(Tag, map);
            IfcCoil create = new IfcCoil(other, t_IfcId, GlobalId, t_OwnerHistory, t_Name, t_Description, t_ObjectType, t_ObjectPlacement, t_Representation, t_Tag, PredefinedType);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An item already in the map was copied or matched earlier, so repeated visits add
            // nothing to the target.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced items are spawned first so their ids in the target are known before
                // the content hash and match lookup use them.
                Entry<IfcId> t_OwnerHistory = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> t_Name = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> t_Description = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> t_ObjectType = ImportExtensions.IfcIdSpawn(ObjectType, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> t_ObjectPlacement = ImportExtensions.IfcIdSpawn(ObjectPlacement, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> t_Representation = ImportExtensions.IfcIdSpawn(Representation, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> t_Tag = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
                // If the target already holds this guid, a fresh one is spawned so the guid stays
                // unique there.
                QGuid t_GlobalId = target.GetIfcIdForGuid( GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                uint t_contentHash = ComputeContentHash(t_Name, t_Description, t_ObjectType, t_ObjectPlacement, t_Representation, t_Tag, PredefinedType);
                // The probe uses the private constructor with a null database, so it is never
                // registered; it only carries the remapped content and hash for the lookup.
                var t_match = target.ExistingIfcId(new IfcCoil(null, IfcId.Null, t_GlobalId, t_OwnerHistory, t_Name, t_Description, t_ObjectType, t_ObjectPlacement, t_Representation, t_Tag, PredefinedType, t_contentHash));
                if (t_match != null)
                {
                    // Candidates are tried in ascending id order, so the lowest id that matches
                    // deeply is the one reused.
                    foreach (IfcId matchId in from x in t_match orderby x.Id select x)
                    {
                        IfcCoil match = (IfcCoil)target.GetObject(matchId);
                        // A hash match is only a candidate; the map entry is added only after a
                        // full deep comparison, add-ons included.
                        if (DeepEquals(thisAddOns, match, targetAddOns, false))
                        {
                            map.Add(IfcId, matchId);
                            return;
                        }
                    }
                }
                // No deep match was found, so a new coil is made with the next free id. It is
                // registered explicitly because the private constructor does not.
                IfcCoil create = new IfcCoil(target, new IfcId(target.MaxIfcId() + 1), t_GlobalId, t_OwnerHistory, t_Name, t_Description, t_ObjectType, t_ObjectPlacement, t_Representation, t_Tag, PredefinedType, t_contentHash);
                create.AddToDatabase();
                map.Add(IfcId, create.IfcId);
                // Add-ons are spawned only after this coil is in the map, and each receives the
                // new id as its hook.
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addons) && addons != null)
                {
                    foreach (IfcBase add in from id in addons select Database.GetObject(id) into x where x != null select x)
                    {
                        // Let the add-ons do the deepcopying of the related item addons
                        add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, create.IfcId);
                    }
                }
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            // IfcCoil doesn't have add-ons
        }

        public override bool SameData(IIfcBase? item)
        {
            // SameData adds GlobalId and OwnerHistory to the content check, so two coils that
            // differ only in guid are SameContent but not SameData.
            if (item is IfcCoil f && GlobalId == f.GlobalId && OwnerHistory == f.OwnerHistory)
            {
                return SameContent(f);
            }
            return false;
        }

        public override bool SameContent(IIfcBase? item)
        {
            if (item is IfcCoil f && Name == f.Name && Description == f.Description && ObjectType == f.ObjectType && ObjectPlacement == f.ObjectPlacement && Representation == f.Representation && Tag == f.Tag && PredefinedType == f.PredefinedType)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Leaves out GlobalId and OwnerHistory, matching SameContent, so copies that differ only
        /// in guid share a hash for ExistingIfcId.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCoilTypeEnum> predefinedType_9)
        {
            Crc32 crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            // The state byte is always added and the value byte only for a Value entry, so a null
            // entry hashes differently from a set one.
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // A coil is never an add-on of another item, so it names no hook.
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Unlike ComputeContentHash, this hashes the referenced items through the database
            // rather than their raw ids. Equal structures in two databases can therefore hash
            // alike even when their ids differ.
            Crc32 t_crc = new Crc32();
            t_crc.AddDeepHash(Database, Name, addOns);
            t_crc.AddDeepHash(Database, Description, addOns);
            t_crc.AddDeepHash(Database, ObjectType, addOns);
            t_crc.AddDeepHash(Database, ObjectPlacement, addOns);
            t_crc.AddDeepHash(Database, Representation, addOns);
            t_crc.AddDeepHash(Database, Tag, addOns);
            t_crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) t_crc.Add((byte)PredefinedType.Value);
            // A null dictionary, or no entry for this id, counts as having no add-ons.
            List<IfcId>? t_addOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId>? add)) ? add : null;
            t_crc.Add(Database.DeepHashExpressSet(t_addOns, addOns, true));
            return t_crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Attributes are compared in declaration order and the first difference returns false.
            // References are compared structurally across the two databases, not by id.
            if (item == null)
                return false;
            if (item is not IfcCoil f)
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, f.Database, f.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, f.Database, f.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, f.Database, f.ObjectType, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, f.Database, f.ObjectPlacement, itemAddOns))
                return false;
            if (!Database.DeepEquals(Representation, thisAddOns, f.Database, f.Representation, itemAddOns))
                return false;
            if (!Database.DeepEquals(Tag, thisAddOns, f.Database, f.Tag, itemAddOns))
                return false;
            if (PredefinedType != f.PredefinedType)
                return false;
            // Each side looks up its own add-ons in its own dictionary under its own id, and a
            // missing entry counts as none.
            List<IfcId>? t_addOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId>? @this)) ? @this : null;
            List<IfcId>? f_addOns = (itemAddOns != null && itemAddOns.TryGetValue(f.IfcId, out List<IfcId>? foreign)) ? foreign : null;
            if (!Database.DeepEqualsExpressSet(t_addOns, thisAddOns, f.Database, f_addOns, itemAddOns, true))
                return false;
            return true;
        }
    }
}
