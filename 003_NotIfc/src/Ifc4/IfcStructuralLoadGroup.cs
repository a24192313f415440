/*
 * Models a structural load group entity in an in-memory IFC database, adding predefined type,
 * action type, action source, coefficient and purpose to the group fields held by the base class.
 * An object comes from Spawn with a fresh id, from parsed STEP attribute strings, or from a copy
 * into another database, either by id remapping (AddCopyTo) or by a deduplicating deep copy
 * (SpawnDeepCopyTo). A CRC32 content hash over every field except GlobalId and OwnerHistory is
 * computed before construction and handed to the base. ComputeContentHash, SameContent, DeepHash
 * and DeepEquals each walk the same eight content fields in the same order. The two inverse
 * properties scan the database for entities whose references point back at this id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public class IfcStructuralLoadGroup : IfcGroup
    {
        /// <summary>
        /// Each Entry pairs a DataEntry state with a value, and the code reads the value only when
        /// the state is DataEntry.Value.
        /// </summary>
        public readonly NotIfc.Entry<IfcLoadGroupTypeEnum> PredefinedType;
        public readonly NotIfc.Entry<IfcActionTypeEnum> ActionType;
        public readonly NotIfc.Entry<IfcActionSourceTypeEnum> ActionSource;
        public readonly NotIfc.Entry<double> Coefficient;
        /// <summary>
        /// Purpose holds the id of another entity. It is written as a select and remapped whenever
        /// the object is copied, unlike the enum and coefficient fields.
        /// </summary>
        public readonly NotIfc.Entry<IfcId> Purpose;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcStructuralLoadGroup;
        }
        /// <summary>
        /// Registers the new object in the database through AddToDatabase as soon as it is built.
        /// The caller must therefore supply an id that is not yet in use, which Spawn and the
        /// parser take care of.
        /// </summary>
        public IfcStructuralLoadGroup(IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, NotIfc.Entry<IfcId> ownerHistory_2, NotIfc.Entry<IfcId> name_3, NotIfc.Entry<IfcId> description_4, NotIfc.Entry<IfcId> objectType_5, NotIfc.Entry<IfcLoadGroupTypeEnum> predefinedType_6, NotIfc.Entry<IfcActionTypeEnum> actionType_7, NotIfc.Entry<IfcActionSourceTypeEnum> actionSource_8, NotIfc.Entry<double> coefficient_9, NotIfc.Entry<IfcId> purpose_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, actionType_7, actionSource_8, coefficient_9, purpose_10, ComputeContentHash(name_3, description_4, objectType_5, predefinedType_6, actionType_7, actionSource_8, coefficient_9, purpose_10))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Leaves the object unregistered. SpawnDeepCopyTo relies on this both for a throwaway
        /// probe with a null database and for a copy it registers explicitly afterwards.
        /// </summary>
        protected IfcStructuralLoadGroup(IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, NotIfc.Entry<IfcId> ownerHistory_2, NotIfc.Entry<IfcId> name_3, NotIfc.Entry<IfcId> description_4, NotIfc.Entry<IfcId> objectType_5, NotIfc.Entry<IfcLoadGroupTypeEnum> predefinedType_6, NotIfc.Entry<IfcActionTypeEnum> actionType_7, NotIfc.Entry<IfcActionSourceTypeEnum> actionSource_8, NotIfc.Entry<double> coefficient_9, NotIfc.Entry<IfcId> purpose_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
        {
            this.PredefinedType = predefinedType_6;
            this.ActionType = actionType_7;
            this.ActionSource = actionSource_8;
            this.Coefficient = coefficient_9;
            this.Purpose = purpose_10;
        }
        public static IfcStructuralLoadGroup Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, NotIfc.Entry<IfcId> ownerHistory_2, NotIfc.Entry<IfcId> name_3, NotIfc.Entry<IfcId> description_4, NotIfc.Entry<IfcId> objectType_5, NotIfc.Entry<IfcLoadGroupTypeEnum> predefinedType_6, NotIfc.Entry<IfcActionTypeEnum> actionType_7, NotIfc.Entry<IfcActionSourceTypeEnum> actionSource_8, NotIfc.Entry<double> coefficient_9, NotIfc.Entry<IfcId> purpose_10)
        {
            // A global id may appear only once per database, so a clash raises an exception
            // instead of producing a second entity.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new System.Exception("IfcStructuralLoadGroup.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            else
            {
                // The new id is one above the current maximum. For example, if the highest id is
                // 41, the new group gets 42.
                return new IfcStructuralLoadGroup(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, actionType_7, actionSource_8, coefficient_9, purpose_10);
            }
        }
        /// <summary>
        /// Parses attribute strings in STEP order and always builds and registers an object. The
        /// bool is false if any field failed to parse. In that case a warning is logged and the
        /// field becomes a Null entry.
        /// </summary>
        public static (bool, NotIfc.Ifc4.IfcBase) TryStructuralLoadGroupFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            string s;
            bool ret = true;
            // Index 0 holds the global id, which the caller passes in already parsed, so parsing
            // starts at index 1. A missing position is read as "$", the STEP unset marker. For
            // example, with only 5 strings, indices 5 to 9 are all read as "$".
            s = (data.Count > 1) ? data[1] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<IfcId> ownerHistory_2))
            {
                ret = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralLoadGroup " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new NotIfc.Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = (data.Count > 2) ? data[2] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<IfcId> name_3))
            {
                ret = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralLoadGroup " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new NotIfc.Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = (data.Count > 3) ? data[3] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<IfcId> description_4))
            {
                ret = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralLoadGroup " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new NotIfc.Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = (data.Count > 4) ? data[4] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<IfcId> objectType_5))
            {
                ret = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralLoadGroup " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new NotIfc.Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = (data.Count > 5) ? data[5] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<IfcLoadGroupTypeEnum> predefinedType_6))
            {
                ret = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralLoadGroup " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcLoadGroupTypeEnum> from " + s);
                predefinedType_6 = new NotIfc.Entry<IfcLoadGroupTypeEnum>(DataEntry.Null, IfcLoadGroupTypeEnum.NULL);
            }
            s = (data.Count > 6) ? data[6] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<IfcActionTypeEnum> actionType_7))
            {
                ret = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralLoadGroup " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcActionTypeEnum> from " + s);
                actionType_7 = new NotIfc.Entry<IfcActionTypeEnum>(DataEntry.Null, IfcActionTypeEnum.NULL);
            }
            s = (data.Count > 7) ? data[7] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<IfcActionSourceTypeEnum> actionSource_8))
            {
                ret = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralLoadGroup " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcActionSourceTypeEnum> from " + s);
                actionSource_8 = new NotIfc.Entry<IfcActionSourceTypeEnum>(DataEntry.Null, IfcActionSourceTypeEnum.NULL);
            }
            s = (data.Count > 8) ? data[8] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<double> coefficient_9))
            {
                ret = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralLoadGroup " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                // A failed coefficient gets the Null state. The 0.0 beside it is never read while
                // the state is not Value.
                coefficient_9 = new NotIfc.Entry<double>(DataEntry.Null, 0.0);
            }
            s = (data.Count > 9) ? data[9] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<IfcId> purpose_10))
            {
                ret = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralLoadGroup " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                purpose_10 = new NotIfc.Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // The public constructor adds the object to the database even when ret is false, so a
            // partial parse still leaves an entity behind.
            return (ret, new IfcStructuralLoadGroup(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, actionType_7, actionSource_8, coefficient_9, purpose_10));
        }
        public override string ToString()
        {
            // Writes the attributes in the same order the parser reads them. Name, Description,
            // ObjectType and Purpose go through SelectToIfcString with the database so that each
            // referenced value can be resolved. The enums and the coefficient are written
            // directly.
            return ImportIO.ToIfcString(this.IfcId) + "= IFCSTRUCTURALLOADGROUP(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + "," + ImportIO.ToIfcString(ActionType) + "," + ImportIO.ToIfcString(ActionSource) + "," + ImportIO.ToIfcString(Coefficient) + "," + ImportIO.SelectToIfcString(Purpose, Database) + ");";
        }
        /// <summary>
        /// Yields the ids collected by the base class, then adds Purpose only if it holds a value
        /// that is not the null id.
        /// </summary>
        public override IEnumerable<NotIfc.IfcId> ReferencedIfcIds()
        {
            foreach (var item_1 in base.ReferencedIfcIds())
            {
                yield return item_1;
            }
            if (Purpose.Data == DataEntry.Value)
            {
                var item_2 = Purpose.Value;
                if (!item_2.IsNull)
                    yield return Purpose.Value;
            }
        }
        /// <summary>
        /// Maps the object's own id and every reference field through map, keeps the GlobalId, and
        /// copies the enums and the coefficient unchanged. The public constructor recomputes the
        /// hash from the remapped ids and registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, IfcDatabase other)
        {
            var v_1 = this.IfcId.IfcIdCopy(map);
            NotIfc.Entry<NotIfc.IfcId> v_2 = (OwnerHistory).IfcIdCopy(map);
            NotIfc.Entry<NotIfc.IfcId> v_3 = (Name).IfcIdCopy(map);
            NotIfc.Entry<NotIfc.IfcId> v_4 = (Description).IfcIdCopy(map);
            NotIfc.Entry<NotIfc.IfcId> v_5 = (ObjectType).IfcIdCopy(map);
            NotIfc.Entry<NotIfc.IfcId> v_9 = (Purpose).IfcIdCopy(map);
            new IfcStructuralLoadGroup(other, v_1, this.GlobalId, v_2, v_3, v_4, v_5, this.PredefinedType, this.ActionType, this.ActionSource, this.Coefficient, v_9);
        }
        public override void SpawnDeepCopyTo(Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> thisAddOns, IfcDatabase target, Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> targetAddOns)
        {
            // An entry already in map means this object was copied or matched earlier. Returning
            // here avoids duplicates when several parents share this group.
            if (map.ContainsKey(this.IfcId)) return;
            // The referenced entities are spawned first, so that their target ids exist before the
            // hash and the probe are built from them.
            NotIfc.Entry<NotIfc.IfcId> _2 = ((OwnerHistory).IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map));
            NotIfc.Entry<NotIfc.IfcId> _3 = ((Name).IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map));
            NotIfc.Entry<NotIfc.IfcId> _4 = ((Description).IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map));
            NotIfc.Entry<NotIfc.IfcId> _5 = ((ObjectType).IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map));
            NotIfc.Entry<NotIfc.IfcId> _9 = ((Purpose).IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map));
            // Keeps the source guid unless the target already uses it, in which case the target
            // issues a fresh one.
            var _8 = (target.GetIfcIdForGuid(this.GlobalId)).HasValue ? target.SpawnGuid() : this.GlobalId;
            // The hash is computed from the mapped reference ids, so it can be compared with
            // objects that already live in the target.
            var contentHash = ComputeContentHash(_3, _4, _5, PredefinedType, ActionType, ActionSource, Coefficient, _9);
            // The probe has a null database and comes from the protected constructor, so it is
            // never registered. ExistingIfcId returns candidate ids, or null when there are none.
            var searchSpace = target.ExistingIfcId(new IfcStructuralLoadGroup(null, NotIfc.IfcId.Null, _8, _2, _3, _4, _5, this.PredefinedType, this.ActionType, this.ActionSource, this.Coefficient, _9, contentHash));
            if (searchSpace != null)
            {
                // Going through candidates in ascending id order makes the match repeatable: the
                // lowest matching id wins.
                foreach (var item_1 in searchSpace.OrderBy((x) => x.Id))
                {
                    var candidate_2 = (IfcStructuralLoadGroup)target.GetObject(item_1);
                    if (this.DeepEquals(thisAddOns, candidate_2, targetAddOns, false))
                    {
                        // When an equal object is reused, only the mapping is recorded, and this
                        // object's add-ons are not copied again.
                        map.Add(this.IfcId, item_1);
                        return;
                    }
                }
            }
            // Uses the protected constructor and then calls AddToDatabase, because the hash was
            // already computed above.
            var copy_1 = new IfcStructuralLoadGroup(target, new IfcId(target.MaxIfcId() + 1), _8, _2, _3, _4, _5, this.PredefinedType, this.ActionType, this.ActionSource, this.Coefficient, _9, contentHash);
            copy_1.AddToDatabase();
            // The mapping is recorded before the add-ons are spawned, so an add-on that refers
            // back to this group finds the copy in map.
            map.Add(this.IfcId, copy_1.IfcId);
            // Add-ons recorded for this source id are spawned onto the new copy, with its id as
            // the hook. Ids that no longer resolve to an object are skipped.
            if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOns) && addOns != null)
            {
                foreach (var item_1 in addOns.Select((id) => this.Database.GetObject(id)).Where((x) => x != null))
                {
                    item_1.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy_1.IfcId);
                }
            }
        }
        /// <summary>
        /// Does nothing, which matches AddOnTo returning an empty set: this entity is never
        /// attached to another entity as an add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> thisAddOns, IfcDatabase target, Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> targetAddOns, NotIfc.IfcId hookId)
        {
            return;
        }
        /// <summary>
        /// Compares GlobalId and OwnerHistory first and then defers to SameContent for the
        /// remaining fields.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null)
                return false;
            var sameObject = item as IfcStructuralLoadGroup;
            if (sameObject == null)
                return false;
            if (GlobalId != sameObject.GlobalId)
                return false;
            if (OwnerHistory != sameObject.OwnerHistory)
                return false;
            return SameContent(sameObject);
        }
        /// <summary>
        /// Compares the reference fields by raw id. Two groups whose names are equal in text but
        /// stored under different ids therefore differ here, whereas DeepEquals would treat them as
        /// equal.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;
            var sameObject = item as IfcStructuralLoadGroup;
            if (sameObject == null)
                return false;
            if (IfcClassId.IfcStructuralLoadGroup != sameObject.ClassId())
                return false;
            if (Name != sameObject.Name)
                return false;
            if (Description != sameObject.Description)
                return false;
            if (ObjectType != sameObject.ObjectType)
                return false;
            if (PredefinedType != sameObject.PredefinedType)
                return false;
            if (ActionType != sameObject.ActionType)
                return false;
            if (ActionSource != sameObject.ActionSource)
                return false;
            if (Coefficient != sameObject.Coefficient)
                return false;
            if (Purpose != sameObject.Purpose)
                return false;
            return true;
        }
        /// <summary>
        /// Hashes the enums as a state byte, followed by a value byte only in the Value state. Null
        /// and unset therefore hash differently, and a leftover value behind a non-Value state has
        /// no effect. The reference fields and the coefficient go through ImportIO.Add.
        /// </summary>
        static private uint ComputeContentHash(NotIfc.Entry<IfcId> name_3, NotIfc.Entry<IfcId> description_4, NotIfc.Entry<IfcId> objectType_5, NotIfc.Entry<IfcLoadGroupTypeEnum> predefinedType_6, NotIfc.Entry<IfcActionTypeEnum> actionType_7, NotIfc.Entry<IfcActionSourceTypeEnum> actionSource_8, NotIfc.Entry<double> coefficient_9, NotIfc.Entry<IfcId> purpose_10)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            NotIfc.ImportIO.Add(crc, name_3);
            NotIfc.ImportIO.Add(crc, description_4);
            NotIfc.ImportIO.Add(crc, objectType_5);
            crc.Add((byte)predefinedType_6.Data);
            if (predefinedType_6.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_6.Value);
            crc.Add((byte)actionType_7.Data);
            if (actionType_7.Data == DataEntry.Value)
                crc.Add((byte)actionType_7.Value);
            crc.Add((byte)actionSource_8.Data);
            if (actionSource_8.Data == DataEntry.Value)
                crc.Add((byte)actionSource_8.Value);
            NotIfc.ImportIO.Add(crc, coefficient_9);
            NotIfc.ImportIO.Add(crc, purpose_10);
            // The finalized CRC is returned through Inverse. Any field added here also has to be
            // added to SameContent, or objects with equal hashes could still compare unequal.
            return crc.Inverse;
        }
        public override IEnumerable<NotIfc.IfcId> AddOnTo()
        {
            return Enumerable.Empty<NotIfc.IfcId>();
        }
        /// <summary>
        /// Mirrors ComputeContentHash, except that references are hashed through the content of the
        /// entities they point to, together with their add-ons. The hash is then combined with a
        /// set hash of this object's own add-ons. The result therefore does not depend on id
        /// numbering.
        /// </summary>
        public override uint DeepHash(Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);
            crc.Add((byte)ActionType.Data);
            if (ActionType.Data == DataEntry.Value)
                crc.Add((byte)ActionType.Value);
            crc.Add((byte)ActionSource.Data);
            if (ActionSource.Data == DataEntry.Value)
                crc.Add((byte)ActionSource.Value);
            NotIfc.ImportIO.Add(crc, Coefficient);
            ImportDeepComparison.AddDeepHash(crc, Database, Purpose, addOns);
            List<NotIfc.IfcId> thisAddOns;
            // When the map is null or has no entry for this id, the add-on list becomes null. The
            // set hash then runs with no add-ons.
            if (!(addOns == null || !addOns.TryGetValue(this.IfcId, out thisAddOns)))
            {
            }
            else
            {
                thisAddOns = null;
            }
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Compares the references structurally across both databases, which may be different
        /// databases, and compares the enums and the coefficient by value. It then compares the
        /// add-on sets of both instances as unordered sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> thisAddOns, NotIfc.IIfcBase item, Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            var sameObject = item as IfcStructuralLoadGroup;
            if (sameObject == null)
                return false;
            if (IfcClassId.IfcStructuralLoadGroup != sameObject.ClassId())
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, sameObject.Database, sameObject.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, sameObject.Database, sameObject.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, sameObject.Database, sameObject.ObjectType, itemAddOns))
                return false;
            if (PredefinedType != sameObject.PredefinedType)
                return false;
            if (ActionType != sameObject.ActionType)
                return false;
            if (ActionSource != sameObject.ActionSource)
                return false;
            if (Coefficient != sameObject.Coefficient)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Purpose, thisAddOns, sameObject.Database, sameObject.Purpose, itemAddOns))
                return false;
            List<NotIfc.IfcId> thisAddOns_thisInstance;
            // Looks up each side's add-on list in that side's own dictionary, by that side's own
            // id. A missing dictionary or a missing entry gives null.
            if (!(thisAddOns == null || !thisAddOns.TryGetValue(this.IfcId, out thisAddOns_thisInstance)))
            {
            }
            else
            {
                thisAddOns_thisInstance = null;
            }
            List<NotIfc.IfcId> itemAddOns_otherInstance;
            if (!(itemAddOns == null || !itemAddOns.TryGetValue(sameObject.IfcId, out itemAddOns_otherInstance)))
            {
            }
            else
            {
                itemAddOns_otherInstance = null;
            }
            // The last argument is true in this call, the same value that DeepHash passes to its
            // set hash.
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns_thisInstance, thisAddOns, sameObject.Database, itemAddOns_otherInstance, itemAddOns, true))
                return false;
            return true;
        }
        /// <summary>
        /// Lazily filters every result group in the database whose ResultForLoadGroup is set to
        /// this id. Each enumeration scans all result groups again.
        /// </summary>
        public IEnumerable<IfcStructuralResultGroup> SourceOfResultGroup
        {
            get
            {
                return from x in Database.GetAllEntitiesOfType(IfcClassId.IfcStructuralResultGroup).Select((x) => (IfcStructuralResultGroup)x)
                       where x.ResultForLoadGroup.Data == DataEntry.Value && x.ResultForLoadGroup.Value == this.IfcId
                       select x;
            }
        }
        /// <summary>
        /// Returns the analysis models whose LoadedBy collection is set, not null, and contains
        /// this id. Each enumeration scans all analysis models again.
        /// </summary>
        public IEnumerable<IfcStructuralAnalysisModel> LoadGroupFor
        {
            get
            {
                return from x in Database.GetAllEntitiesOfType(IfcClassId.IfcStructuralAnalysisModel).Select((x) => (IfcStructuralAnalysisModel)x)
                       where x.LoadedBy.Data == DataEntry.Value && x.LoadedBy.Value != null && x.LoadedBy.Value.Contains(this.IfcId)
                       select x;
            }
        }
    }
}
