using System;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// 
    /// Definition from IFC4: 
    /// 
    /// The IfcProcedureType defines a type of procedure, including any type 
    /// specific characteristics. The IfcProcedureType is a specification of 
    /// behaviour that shall be adopted throughout the project. A procedure 
    /// incorporates a sequence of tasks that are to be carried out in the time or 
    /// process sequence defined for that procedure. This entity is used to define 
    /// a procedure that is used in a number of related or similar circumstances, 
    /// and possesses attributes that are repeated for each occurrence of that 
    /// procedure. The part 26 (design management guide), defines clear 
    /// guidelines on how that construction process information is managed using 
    /// the concept of process breakdown structures.
    /// 

    ///  NOTE  When it is intended to specify the actual task sequence for a 
    ///  construction project, then the IFC schema provides the entity IfcTask that 
    ///  allows the definition of a task occurrence, its time, and some additional 
    ///  parameters. Tasks can be grouped and tasks can reference procedures to 
    ///  be carried out to accomplish the task. The procedure itself is not 
    ///  scheduled. Graphically a procedure will be represented with different 
    ///  symbols than tasks, as procedures will not exist in time. They will be 
    ///  common for all construction tasks of the same kind (just like a window or 
    ///  beam type defines all properties that are the same for a collection of 
    ///  windows or beams). When the procedure is to be included in a schedule, it 
    ///  can reference tasks. If the procedure inputs are also to be specified as part 
    ///  of the procedure, then the resource usage can be allocated to the 
    ///  procedure, also. However, a task shall not refer to the resource usage of 
    ///  its related procedure. Any resource requirement has to be defined locally 
    ///  at the task that is scheduled directly. Quantification of resource usage is 
    ///  very seldom for a procedure but mostly given for a task, therefore this 
    ///  procedure is added to the procedure type, while the same resource usage 
    ///  object would be assigned to the IfcTask. If no task schedule is given, the 
    ///  procedure can be also assigned to an IfcProject, 
    ///  IfcProjectLibrary, or IfcPlan as root occurrence entity. The use of 
    ///  procedures compared to task is similar to the concept of product types 
    ///  compared to individual element occurrences. Differences between 
    ///  procedures and tasks are shown in the following table:
    /// 

    ///  **Procedure** |** Task
    /// ---|---
    ///  Describes how to do something | Describes what to do
    ///  Lasts forever | Lasts for a period of time
    ///  Never does anything | «Does» things
    ///  Tool, Mould, Form Panel, Formwork | Form, Deck, Slab
    /// 
    /// 
    /// <see href="http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifcproceduretype.htm" />
    /// 
    public sealed class IfcProcedureType : IfcTypeProcess
    {
        /// <summary>
        /// Holds the procedure type attribute. It is copied as a value and never remapped, because
        /// it refers to no other entity.
        /// </summary>
        public readonly Entry<IfcProcedureTypeEnum> PredefinedType;
        public override IfcClassId ClassId() { return IfcClassId.IfcProcedureType; }

        /// <summary>
        /// Public constructor. It computes the content hash from the attributes and then registers
        /// the new instance with the database. Because of this, building an instance has a side
        /// effect on the database.
        /// </summary>
        public IfcProcedureType(
            IfcDatabase database, 
            IfcId id, 
            QGuid globalId_1, 
            Entry<IfcId> ownerHistory_2, 
            Entry<IfcId> name_3, 
            Entry<IfcId> description_4, 
            Entry<IfcId> applicableOccurrence_5, 
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
            Entry<IfcId> identification_7, 
            Entry<IfcId> longDescription_8, 
            Entry<IfcId> processType_9, 
            Entry<IfcProcedureTypeEnum> predefinedType_10)
            : this (database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, predefinedType_10, ComputeContentHash(name_3,description_4,applicableOccurrence_5,hasPropertySets_6,identification_7,longDescription_8,processType_9,predefinedType_10))
        {
            // Runs only after the private constructor has set every field, so the database only
            // ever sees a fully built entity.
            this.AddToDatabase();
        }

        /// <summary>
        /// Constructor that does not register the entity. SpawnDeepCopyTo uses it with a null
        /// database to build a probe for a content lookup, and only registers an instance once no
        /// match is found.
        /// </summary>
        private IfcProcedureType(
            IfcDatabase database, 
            IfcId id, 
            QGuid globalId_1, 
            Entry<IfcId> ownerHistory_2, 
            Entry<IfcId> name_3, 
            Entry<IfcId> description_4, 
            Entry<IfcId> applicableOccurrence_5, 
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
            Entry<IfcId> identification_7, 
            Entry<IfcId> longDescription_8, 
            Entry<IfcId> processType_9, 
            Entry<IfcProcedureTypeEnum> predefinedType_10,
            uint contentHash)
            : base (database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Creates a new entity with the next free id, one above the database's current maximum.
        /// For example, if MaxIfcId is 41, the new entity gets id 42.
        /// </summary>
        public static IfcProcedureType Spawn(
            IfcDatabase db, 
            QGuid globalId_1, 
            Entry<IfcId> ownerHistory_2, 
            Entry<IfcId> name_3, 
            Entry<IfcId> description_4, 
            Entry<IfcId> applicableOccurrence_5, 
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
            Entry<IfcId> identification_7, 
            Entry<IfcId> longDescription_8, 
            Entry<IfcId> processType_9, 
            Entry<IfcProcedureTypeEnum> predefinedType_10)
        {
            // A global id may appear only once per database, so a duplicate throws here and
            // nothing is added.
            if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcProcedureType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcProcedureType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, predefinedType_10);
        }

        /// <summary>
        /// Parses the attribute list of an entity record. Slot 0 is not read here because the
        /// caller passes the global id in separately. A missing slot is read as "$", the unset
        /// marker. An unparsable slot is logged, replaced by a null entry, and clears the success
        /// flag. An entity is still built and added to the database even when the flag is false.
        /// </summary>
        public static (bool, IfcBase) TryProcedureTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, System.Collections.Generic.List<string> data)
         {
            var result = true; 
            string txt;
            // Each line reads one slot by position. Slot n maps to attribute n+1, so for example
            // data[9] is PredefinedType. A short list falls back to "$" instead of throwing.
            txt = 1 < data.Count ? data[1] : "$"; if (!txt.TryFromIfcString(out Entry<IfcId> ownerHistory_2)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProcedureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            txt = 2 < data.Count ? data[2] : "$"; if (!txt.TryFromIfcString(out Entry<IfcId> name_3)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProcedureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            txt = 3 < data.Count ? data[3] : "$"; if (!txt.TryFromIfcString(out Entry<IfcId> description_4)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProcedureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            txt = 4 < data.Count ? data[4] : "$"; if (!txt.TryFromIfcString(out Entry<IfcId> applicableOccurrence_5)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProcedureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            // The set-valued attribute falls back to a shared empty collection rather than null,
            // so later set operations can still enumerate it.
            txt = 5 < data.Count ? data[5] : "$"; if (!txt.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProcedureType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + txt); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            txt = 6 < data.Count ? data[6] : "$"; if (!txt.TryFromIfcString(out Entry<IfcId> identification_7)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProcedureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt); identification_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            txt = 7 < data.Count ? data[7] : "$"; if (!txt.TryFromIfcString(out Entry<IfcId> longDescription_8)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProcedureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt); longDescription_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            txt = 8 < data.Count ? data[8] : "$"; if (!txt.TryFromIfcString(out Entry<IfcId> processType_9)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProcedureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt); processType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            txt = 9 < data.Count ? data[9] : "$"; if (!txt.TryFromIfcString(out Entry<IfcProcedureTypeEnum> predefinedType_10)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProcedureType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcProcedureTypeEnum> from " + txt); predefinedType_10 = new Entry<IfcProcedureTypeEnum>(DataEntry.Null, IfcProcedureTypeEnum.NULL); }
            return (result, new IfcProcedureType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, predefinedType_10));
        }

        /// <summary>
        /// Writes the record back in the same attribute order the parser reads it. Select-typed
        /// attributes are resolved through the database so that their referenced value is written.
        /// </summary>
        public override string ToString()
        {
            return "" + IfcId.ToIfcString() + "= IFCPROCEDURETYPE(" 
                + GlobalId.ToIfcString() + "," 
                + OwnerHistory.ToIfcString() + "," 
                + Name.SelectToIfcString(Database) + "," 
                + Description.SelectToIfcString(Database) + "," 
                + ApplicableOccurrence.SelectToIfcString(Database) + "," 
                + HasPropertySets.ToIfcString() + "," 
                + Identification.SelectToIfcString(Database) + "," 
                + LongDescription.SelectToIfcString(Database) + "," 
                + ProcessType.SelectToIfcString(Database) + "," 
                + PredefinedType.ToIfcString() + ");";
        }

        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Copies this entity into another database. Every reference is translated through the map,
        /// so all referenced entities must already be mapped before this is called. The global id
        /// is kept as it is.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> applicableOccurrence_5 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
            Entry<IfcId> identification_7 = ImportExtensions.IfcIdCopy(Identification, map);
            Entry<IfcId> longDescription_8 = ImportExtensions.IfcIdCopy(LongDescription, map);
            Entry<IfcId> processType_9 = ImportExtensions.IfcIdCopy(ProcessType, map);
            Entry<IfcProcedureTypeEnum> predefinedType_10 = PredefinedType;
            var _ = new IfcProcedureType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, predefinedType_10);
        }

        /// <summary>
        /// Copies this entity into the target database without creating duplicates. If the entity
        /// is already in the map, nothing is done. Otherwise, its references are spawned first so
        /// the target holds them, then an existing equal entity is reused if one exists, and only
        /// then is a new one added.
        /// </summary>
        public override void SpawnDeepCopyTo(
            System.Collections.Generic.Dictionary<IfcId, IfcId> map, 
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, 
            IfcDatabase target, 
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                // References are spawned before the lookup because the content hash and comparison
                // must use ids that are valid in the target database.
                var ownerHistory_2 = ImportExtensions.IfcIdSpawn(OwnerHistory, this.Database, thisAddOns, target, targetAddOns, map);
                var name_3 = ImportExtensions.IfcIdSpawn(Name, this.Database, thisAddOns, target, targetAddOns, map);
                var description_4 = ImportExtensions.IfcIdSpawn(Description, this.Database, thisAddOns, target, targetAddOns, map);
                var applicableOccurrence_5 = ImportExtensions.IfcIdSpawn(ApplicableOccurrence, this.Database, thisAddOns, target, targetAddOns, map);
                var hasPropertySets_6 = ImportExtensions.IfcIdSpawn(HasPropertySets, this.Database, thisAddOns, target, targetAddOns, map);
                var identification_7 = ImportExtensions.IfcIdSpawn(Identification, this.Database, thisAddOns, target, targetAddOns, map);
                var longDescription_8 = ImportExtensions.IfcIdSpawn(LongDescription, this.Database, thisAddOns, target, targetAddOns, map);
                var processType_9 = ImportExtensions.IfcIdSpawn(ProcessType, this.Database, thisAddOns, target, targetAddOns, map);
                var predefinedType_10 = PredefinedType;
                // If the target already holds this global id, a new guid is used so that Spawn's
                // rule of unique guids is not broken.
                var globalId_1 = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
                var contentHash = ComputeContentHash(name_3,description_4,applicableOccurrence_5,hasPropertySets_6,identification_7,longDescription_8,processType_9,predefinedType_10);
                // The probe has no database and a null id. It exists only to carry the content
                // hash into the lookup and is never registered.
                var toCheckContent = target.ExistingIfcId(new IfcProcedureType(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, predefinedType_10, contentHash));
                if (toCheckContent != null)
                {
                    // Candidates are checked in ascending id order, so when several match, the
                    // lowest id always wins and the result is repeatable.
                    foreach (var id in toCheckContent.OrderBy(x => x.Id))
                    {
                        var toCheck = (IfcProcedureType)target.GetObject(id);
                        // A matching hash can be a collision, so a full deep comparison, including
                        // add-ons, decides before anything is reused.
                        if (DeepEquals(thisAddOns,toCheck,targetAddOns,false))
                        {
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }
                // Built with the precomputed hash and then registered explicitly, because this
                // private constructor does not register by itself.
                var added = new IfcProcedureType(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, predefinedType_10, contentHash);
                added.AddToDatabase();
                // Mapped before the add-ons are spawned, so add-ons that refer back to this entity
                // resolve to the new copy.
                map.Add(IfcId, added.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out var addons))
                {
                    if (addons != null)
                    {
                        // Add-on ids that no longer resolve to an object are skipped instead of
                        // failing.
                        foreach (var ifcBase in addons.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            ifcBase.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, added.IfcId);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// A procedure type never attaches itself to another entity as an add-on, so there is
        /// nothing to copy when it is called as one.
        /// </summary>
        public override void SpawnAddOnTo(
            System.Collections.Generic.Dictionary<IfcId, IfcId> map, 
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, 
            IfcDatabase target, 
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId)
        {
            //nothing to spawn 
        }

        /// <summary>
        /// Identity plus content: global id and owner history must match before the content is
        /// compared.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                if ((item is IfcProcedureType x) && GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory)
                {
                    return SameContent(x); 
                }
            }
            return false;
        }

        /// <summary>
        /// Compares content only, not identity. The property set list is compared as an unordered
        /// set, so the same ids in a different order count as equal.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if ((item is IfcProcedureType x) 
                    && Name == x.Name 
                    && Description == x.Description 
                    && ApplicableOccurrence == x.ApplicableOccurrence 
                    && HasPropertySets.ContentEqualsExpressSet(x.HasPropertySets) 
                    && Identification == x.Identification 
                    && LongDescription == x.LongDescription 
                    && ProcessType == x.ProcessType 
                    && PredefinedType == x.PredefinedType) return true; 
            }
            return false; 
        }

        /// <summary>
        /// The hash covers exactly the attributes that SameContent compares. Equal content must
        /// give equal hashes for the lookup in SpawnDeepCopyTo to find matches. Global id and owner
        /// history are left out.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_3,            
            Entry<IfcId> description_4, 
            Entry<IfcId> applicableOccurrence_5, 
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
            Entry<IfcId> identification_7, 
            Entry<IfcId> longDescription_8, 
            Entry<IfcId> processType_9, 
            Entry<IfcProcedureTypeEnum> predefinedType_10)
        {
            var crc = new Obtevia.Crc32();
            // The enum's presence flag is hashed before its value, and the value only when it is
            // present. An unset entry and an entry set to the first enum member therefore hash
            // differently.
            crc.Add(name_3);crc.Add(description_4);crc.Add(applicableOccurrence_5);crc.AddExpressSet(hasPropertySets_6);crc.Add(identification_7);crc.Add(longDescription_8);crc.Add(processType_9); crc.Add((byte)predefinedType_10.Data); if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);return crc.Inverse;
        }

        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>(); 
        }

        /// <summary>
        /// Deep hash that follows references into their target entities. It also mixes in the
        /// entities attached to this one as add-ons, so two equal procedure types with different
        /// add-ons hash differently.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            crc.AddDeepHash(this.Database, Name, addOns);crc.AddDeepHash(this.Database, Description, addOns);crc.AddDeepHash(this.Database, ApplicableOccurrence, addOns);crc.AddDeepHashExpressSet(this.Database, HasPropertySets, addOns);crc.AddDeepHash(this.Database, Identification, addOns);crc.AddDeepHash(this.Database, LongDescription, addOns);crc.AddDeepHash(this.Database, ProcessType, addOns); crc.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            // If there is no add-on dictionary, or this entity has no entry in it, the list is
            // null and is hashed as an empty set.
            var covered = IfcId; System.Collections.Generic.List<IfcId> coveredList; if (! ((addOns != null) && addOns.TryGetValue(covered, out coveredList))) coveredList = null;
            crc.Add(this.Database.DeepHashExpressSet(coveredList, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Deep comparison across two databases. It follows references on both sides and finally
        /// compares the attached add-ons as unordered sets.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            
            if (item == null) return false; 
            if (!(item is IfcProcedureType casted)) return false; 
            if (!this.Database.DeepEquals(Name, thisAddOns, casted.Database, casted.Name, itemAddOns)) return false; 
            if (!this.Database.DeepEquals(Description, thisAddOns, casted.Database, casted.Description, itemAddOns)) return false; 
            if (!this.Database.DeepEquals(ApplicableOccurrence, thisAddOns, casted.Database, casted.ApplicableOccurrence, itemAddOns)) return false; 
            if (!this.Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, casted.Database,casted.HasPropertySets, itemAddOns)) return false; 
            if (!this.Database.DeepEquals(Identification, thisAddOns, casted.Database, casted.Identification, itemAddOns)) return false; 
            if (!this.Database.DeepEquals(LongDescription, thisAddOns, casted.Database, casted.LongDescription, itemAddOns)) return false; 
            if (!this.Database.DeepEquals(ProcessType, thisAddOns, casted.Database, casted.ProcessType, itemAddOns)) return false; 
            // The enum holds no reference, so plain equality is enough here.
            if (PredefinedType != casted.PredefinedType) return false;

            // A missing add-on entry on either side is treated as a null list, just as DeepHash
            // treats it, so hash and equality stay consistent.
            var covered = IfcId; System.Collections.Generic.List<IfcId> coveredList; if (! ((thisAddOns != null) && thisAddOns.TryGetValue(covered, out coveredList))) coveredList = null;
            var coveredOther = casted.IfcId; System.Collections.Generic.List<IfcId> coveredOtherList; if (!((itemAddOns != null) && itemAddOns.TryGetValue(coveredOther, out coveredOtherList))) coveredOtherList = null;

            return this.Database.DeepEqualsExpressSet(coveredList, thisAddOns, casted.Database, coveredOtherList, itemAddOns, true);
            
         }

    }
}
