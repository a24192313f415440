/*
 * Represents one column entity in an IFC model database and moves it between three forms: a STEP
 * text line, an object registered in an IfcDatabase, and copies in another database. The public
 * constructor and the text parser register the new object in its database, while the private
 * constructor builds an unregistered object that callers register themselves. A content hash over
 * every attribute except GlobalId and OwnerHistory backs the lookup of existing equal objects
 * during deep copy. DeepHash and DeepEquals follow references and add-ons to compare whole object
 * graphs across databases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia        ;


namespace NotIfc.Ifc4
{


    public sealed class IfcColumnStandardCase : IfcColumn
    {   
        public override IfcClassId ClassId() { return IfcClassId.IfcColumnStandardCase; }

        /// <summary>
        /// Computes the content hash from the attributes first, then registers the finished object
        /// in the database. The private overload takes a ready hash and does not register, so
        /// callers of that overload must call AddToDatabase themselves.
        /// </summary>
        public IfcColumnStandardCase(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcColumnTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash( name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) => AddToDatabase();
        private IfcColumnStandardCase(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcColumnTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, contentHash) { }


        /// <summary>
        /// Creates a new column with the next free id, for example 42 when MaxIfcId returns 41. It
        /// throws when the GUID is already used in the database, so each GUID maps to at most one
        /// object.
        /// </summary>
        public static IfcColumnStandardCase Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcColumnTypeEnum> predefinedType_9)
        { 
            if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcColumnStandardCase.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcColumnStandardCase(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Parses attribute strings of a STEP record. Index 0 is the GlobalId, which the caller has
        /// already read and passes in, so parsing starts at index 1. A failed attribute is logged,
        /// replaced by a null entry and sets the returned flag to false. The object is still built
        /// and registered through the public constructor, so a partly read column stays in the
        /// database.
        /// </summary>
        public static (bool, IfcBase) TryColumnStandardCaseFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
             
            bool allPropertiesRead = true;


            // A record shorter than expected is read as "$", the STEP mark for an unset attribute,
            // so missing trailing fields count as null and are not treated as errors.
            string data_1 = 1 < data.Count? data[1] : "$";
            if (!ImportIO.TryFromIfcString(data_1, out Entry<IfcId> x_OwnerHistory_2))
            {
                allPropertiesRead = false;
                Messages.Handle(Messages.Type.Error, "IfcColumnStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_1);
                x_OwnerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            string data_2 = 2 < data.Count? data[2] : "$";
            if (!ImportIO.TryFromIfcString(data_2, out Entry<IfcId> x_Name_3))
            {
                allPropertiesRead = false;
                Messages.Handle(Messages.Type.Error, "IfcColumnStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_2);
                x_Name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            string data_3 = 3 < data.Count? data[3] : "$";
            if (!ImportIO.TryFromIfcString(data_3, out Entry<IfcId> x_Description_4))
            {
                allPropertiesRead = false;
                Messages.Handle(Messages.Type.Error, "IfcColumnStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_3);
                x_Description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            string data_4 = 4 < data.Count? data[4] : "$";
            if (!ImportIO.TryFromIfcString(data_4, out Entry<IfcId> x_ObjectType_5))
            {
                allPropertiesRead = false;
                Messages.Handle(Messages.Type.Error, "IfcColumnStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_4);
                x_ObjectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            string data_5 = 5 < data.Count? data[5] : "$";
            if (!ImportIO.TryFromIfcString(data_5, out Entry<IfcId> x_ObjectPlacement_6))
            {
                allPropertiesRead = false;
                Messages.Handle(Messages.Type.Error, "IfcColumnStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_5);
                x_ObjectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            string data_6 = 6 < data.Count? data[6] : "$";
            if (!ImportIO.TryFromIfcString(data_6, out Entry<IfcId> x_Representation_7))
            {
                allPropertiesRead = false;
                Messages.Handle(Messages.Type.Error, "IfcColumnStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_6);
                x_Representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            string data_7 = 7 < data.Count? data[7] : "$";
            if (!ImportIO.TryFromIfcString(data_7, out Entry<IfcId> x_Tag_8))
            {
                allPropertiesRead = false;
                Messages.Handle(Messages.Type.Error, "IfcColumnStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_7);
                x_Tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            string data_8 = 8 < data.Count? data[8] : "$";
            if (!ImportIO.TryFromIfcString(data_8, out Entry<IfcColumnTypeEnum> x_PredefinedType_9))
            {
                allPropertiesRead = false;
                Messages.Handle(Messages.Type.Error, "IfcColumnStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcColumnTypeEnum> from " + data_8);
                // The enum fallback uses IfcColumnTypeEnum.NULL because the id fallbacks above do
                // not apply to an enum entry.
                x_PredefinedType_9 = new Entry<IfcColumnTypeEnum>(DataEntry.Null, IfcColumnTypeEnum.NULL);
            }
        
            return (allPropertiesRead, new IfcColumnStandardCase(database, id, globalId_1, x_OwnerHistory_2, x_Name_3, x_Description_4, x_ObjectType_5, x_ObjectPlacement_6, x_Representation_7, x_Tag_8, x_PredefinedType_9));
        }   

        /// <summary>
        /// Writes attributes in the order that TryColumnStandardCaseFromIfcString reads them. Name,
        /// Description, ObjectType and Tag go through SelectToIfcString with the database, while
        /// the other attributes are written without it.
        /// </summary>
        public override string ToString() => (ImportIO.ToIfcString(this.IfcId) + "= IFCCOLUMNSTANDARDCASE("
             + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");");


            // virtual members
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        { 
            // Builds a new object with the same IfcId through the public constructor, so it
            // registers itself again under that id. A null id becomes a Null entry, not a Value
            // entry that holds a null id. Placement comes before representation here because that
            // is the constructor's order, which is the reverse of this method's parameters.
            return new IfcColumnStandardCase(this.Database, this.IfcId, this.GlobalId, this.OwnerHistory, this.Name, this.Description, this.ObjectType,
               new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
               new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
               Tag, PredefinedType);

        }

        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
        /// <summary>
        /// Copies this column into another database and remaps its own id and every reference
        /// through map. PredefinedType is an enum and is copied as is. GlobalId is kept, so it must
        /// not already be used in the target database. The new object registers itself through the
        /// public constructor.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) 
        { 
            var id = this.IfcId.IfcIdCopy(map);
            var x_OwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var x_Name_3 = Name.IfcIdCopy(map);
            var x_Description_4 = Description.IfcIdCopy(map);
            var x_ObjectType_5 = ObjectType.IfcIdCopy(map);
            var x_ObjectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var x_Representation_7 = Representation.IfcIdCopy(map);
            var x_Tag_8 = Tag.IfcIdCopy(map);
            var obj = new IfcColumnStandardCase(other, id, GlobalId, x_OwnerHistory_2, x_Name_3, x_Description_4, x_ObjectType_5, x_ObjectPlacement_6, x_Representation_7, x_Tag_8, PredefinedType);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) 
        { 
            // An id already in map has already been copied or matched. Skipping it stops shared or
            // cyclic references from creating duplicates.
            if (!map.ContainsKey(IfcId))
            {            
                // Referenced objects are spawned before this one, so the new attributes hold
                // target ids, and both the content hash and the existing-object lookup work on
                // target ids.
                var x_OwnerHistory_2 = OwnerHistory.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                var x_Name_3 = Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                var x_Description_4 = Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                var x_ObjectType_5 = ObjectType.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                var x_ObjectPlacement_6 = ObjectPlacement.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                var x_Representation_7 = Representation.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                var x_Tag_8 = Tag.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);

                // Keeps the GUID when the target does not have it yet, and otherwise draws a fresh
                // one, so GUIDs stay unique in the target.
                var newGuid = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
                var contentHash = ComputeContentHash(x_Name_3, x_Description_4, x_ObjectType_5, x_ObjectPlacement_6, x_Representation_7, x_Tag_8, PredefinedType);   
                // The probe object has no database and a Null id and is never registered. It
                // serves only as a key for the target's content lookup.
                if (target.ExistingIfcId(new IfcColumnStandardCase(null, IfcId.Null, newGuid, x_OwnerHistory_2, x_Name_3, x_Description_4, x_ObjectType_5, x_ObjectPlacement_6, x_Representation_7, x_Tag_8, PredefinedType, contentHash)) is IEnumerable<IfcId> existing)
                {
                    // Candidates are checked in ascending id order, so when several objects are
                    // equal, the lowest id becomes the match every time.
                    foreach (var existingId in existing.OrderBy(x => x.Id))
                    {
                        var ob = (IfcColumnStandardCase) target.GetObject(existingId);
                        if (DeepEquals(thisAddOns, ob, targetAddOns, false))
                        {
                            // A match reuses the existing object, and this column's add-ons are
                            // not spawned again.
                            map.Add(IfcId, existingId);
                            return; //> Existing match                     
                        }
                    }
                }



                // The private constructor is used so the precomputed hash is reused. AddToDatabase
                // must follow, because that constructor does not register.
                var copy = new IfcColumnStandardCase(target, new IfcId(target.MaxIfcId()+1), newGuid, x_OwnerHistory_2, x_Name_3, x_Description_4, x_ObjectType_5, x_ObjectPlacement_6, x_Representation_7, x_Tag_8, PredefinedType, contentHash);
                copy.AddToDatabase();
                // The map entry is added before add-ons are spawned, so add-ons that refer back to
                // this column resolve to the copy's id.
                map.Add(IfcId, copy.IfcId);

                if (thisAddOns.TryGetValue(IfcId, out var addon) && addon != null)
                    foreach (var x in addon.Select(id => Database.GetObject(id)).Where(x => x != null))
                        x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
            }
        }         

        /// <summary>
        /// Empty, and AddOnTo returns no ids, so this column never attaches to another object as an
        /// add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }


        /// <summary>
        /// Unlike SameContent, this also compares GlobalId and OwnerHistory, so two objects can
        /// share content while having different data.
        /// </summary>
        public override bool SameData(IIfcBase item)  =>  item is IfcColumnStandardCase x && GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory && SameContent(x);

        public override bool SameContent(IIfcBase item) => item is IfcColumnStandardCase x && Name == x.Name&& Description == x.Description&& ObjectType == x.ObjectType && ObjectPlacement == x.ObjectPlacement&& Representation == x.Representation&& Tag == x.Tag&& PredefinedType == x.PredefinedType;

        /// <summary>
        /// Covers the same attributes as SameContent, so objects that SameContent calls equal get
        /// equal hashes. The enum adds a presence byte, and adds its value only when that presence
        /// is Value, so null entries hash the same whatever value they store.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcColumnTypeEnum> predefinedType_9)
        {
            Crc32 c = new Crc32();
            ImportIO.Add(c, name_3);
            ImportIO.Add(c, description_4);
            ImportIO.Add(c, objectType_5);
            ImportIO.Add(c, objectPlacement_6);
            ImportIO.Add(c, representation_7);
            ImportIO.Add(c, tag_8);
            c.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) c.Add((byte)predefinedType_9.Value);
            return c.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Unlike ComputeContentHash, this follows each reference into Database and hashes the
        /// referenced content, so equal graphs with different ids hash the same. The add-ons stored
        /// under this id in addOns are hashed last, and a missing entry passes null.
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
            c.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) c.Add((byte)PredefinedType.Value);
            List<IfcId> thisAddOnIds;
            thisAddOnIds = addOns != null && addOns.TryGetValue(IfcId, out var l1) ? l1 : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOnIds, addOns, true));

            return c.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) 
        {
            // Compares attributes in the same order as DeepHash and stops at the first difference.
            // Each side resolves references in its own database with its own add-on map.
            if (item == null) return false; var o = item as IfcColumnStandardCase; if (o == null)  return false;

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns))  return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns))  return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns))  return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, o.Database, o.ObjectPlacement, itemAddOns))  return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, o.Database, o.Representation, itemAddOns))  return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, o.Database, o.Tag, itemAddOns))  return false;
            // PredefinedType holds no reference, so it is compared directly, not by deep
            // comparison.
            if (PredefinedType != o.PredefinedType)  return false;
            List<IfcId> thisAddOnIds;
            thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var l1) ? l1 : null;
            List<IfcId> othersAddOnIds;
            // The other object's add-ons are looked up by its own id in its own map, because the
            // two ids usually differ across databases.
            othersAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var l2) ? l2 : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, o.Database, othersAddOnIds, itemAddOns, true)) return false;

            return true;
        }
    }
}
