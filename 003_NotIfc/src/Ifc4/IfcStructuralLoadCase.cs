/*
 * Represents an IFC4 structural load case: it carries the inherited load group attributes plus a
 * list of self-weight coefficients. It is built in three ways: parsed from STEP attribute strings,
 * spawned fresh into a database, or copied between databases. A content hash is computed once at
 * construction and passed to the base class. Objects are registered by the public constructor or
 * by an explicit AddToDatabase call. Deep copying spawns the referenced objects first, then reuses
 * an existing equal object in the target when DeepEquals finds one, and otherwise creates a new
 * one and carries its add-ons across.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcStructuralLoadCase : IfcStructuralLoadGroup
    {
        /// <summary>
        /// The eleventh STEP attribute, read from data position 10. A parse failure stores a Null
        /// entry holding ImportIO.EmptyDoubleCollection. Equality checks compare it with
        /// ContentEquals rather than by reference.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<double>> SelfWeightCoefficients;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcStructuralLoadCase;
        }

        /// <summary>
        /// Computes the content hash from every attribute except GlobalId and OwnerHistory, chains
        /// to the private constructor, and then registers the object. Registration happens only
        /// after the private constructor body has set SelfWeightCoefficients, so the object is
        /// complete when it enters the database.
        /// </summary>
        public IfcStructuralLoadCase(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcLoadGroupTypeEnum> predefinedType_6, Entry<IfcActionTypeEnum> actionType_7, Entry<IfcActionSourceTypeEnum> actionSource_8, Entry<double> coefficient_9, Entry<IfcId> purpose_10, Entry<ReadOnlyCollection<double>> selfWeightCoefficients_11) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, actionType_7, actionSource_8, coefficient_9, purpose_10, selfWeightCoefficients_11, ComputeContentHash(name_3, description_4, objectType_5, predefinedType_6, actionType_7, actionSource_8, coefficient_9, purpose_10, selfWeightCoefficients_11))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores the fields but does not register the object. SpawnDeepCopyTo uses it both for a
        /// lookup probe with a null database and for a copy that it registers later itself.
        /// </summary>
        private IfcStructuralLoadCase(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcLoadGroupTypeEnum> predefinedType_6, Entry<IfcActionTypeEnum> actionType_7, Entry<IfcActionSourceTypeEnum> actionSource_8, Entry<double> coefficient_9, Entry<IfcId> purpose_10, Entry<ReadOnlyCollection<double>> selfWeightCoefficients_11, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, actionType_7, actionSource_8, coefficient_9, purpose_10, contentHash)
        {
            this.SelfWeightCoefficients = selfWeightCoefficients_11;
        }

        /// <summary>
        /// Creates a new registered object with the next free id. For example, if MaxIfcId() is 41,
        /// the new object gets 42.
        /// </summary>
        public static IfcStructuralLoadCase Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcLoadGroupTypeEnum> predefinedType_6, Entry<IfcActionTypeEnum> actionType_7, Entry<IfcActionSourceTypeEnum> actionSource_8, Entry<double> coefficient_9, Entry<IfcId> purpose_10, Entry<ReadOnlyCollection<double>> selfWeightCoefficients_11)
        {
            // Spawning with a guid the database already maps is an error, so each guid appears at
            // most once.
            if (db.GetIfcIdForGuid(globalId_1) != null)
            {
                throw new Exception("IfcStructuralLoadCase.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcStructuralLoadCase(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, actionType_7, actionSource_8, coefficient_9, purpose_10, selfWeightCoefficients_11);
        }

        /// <summary>
        /// Parses attribute positions 1 to 10 of data. Position 0 is not read here, because the
        /// global id arrives already parsed as globalId_1. A bad attribute does not stop parsing:
        /// it logs an error, clears noError and falls back to a Null entry, so one call reports
        /// every bad field and still returns an object.
        /// </summary>
        public static (bool, IfcBase) TryStructuralLoadCaseFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool noError = true;

            // A missing trailing position is read as "$", the STEP marker for an unset attribute.
            // For example, a list of 5 items yields "$" for positions 5 to 10.
            string dataString = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> ownerHistory_2))
            {
                noError = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> name_3))
            {
                noError = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> description_4))
            {
                noError = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> objectType_5))
            {
                noError = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcLoadGroupTypeEnum> predefinedType_6))
            {
                noError = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcLoadGroupTypeEnum> from " + dataString);
                predefinedType_6 = new Entry<IfcLoadGroupTypeEnum>(DataEntry.Null, IfcLoadGroupTypeEnum.NULL);
            }
            dataString = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcActionTypeEnum> actionType_7))
            {
                noError = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcActionTypeEnum> from " + dataString);
                actionType_7 = new Entry<IfcActionTypeEnum>(DataEntry.Null, IfcActionTypeEnum.NULL);
            }
            dataString = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcActionSourceTypeEnum> actionSource_8))
            {
                noError = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcActionSourceTypeEnum> from " + dataString);
                actionSource_8 = new Entry<IfcActionSourceTypeEnum>(DataEntry.Null, IfcActionSourceTypeEnum.NULL);
            }
            dataString = data.Count > 8 ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<double> coefficient_9))
            {
                noError = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataString);
                coefficient_9 = new Entry<double>(DataEntry.Null, 0.0);
            }
            dataString = data.Count > 9 ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> purpose_10))
            {
                noError = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
                purpose_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = data.Count > 10 ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<ReadOnlyCollection<double>> selfWeightCoefficients_11))
            {
                noError = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + dataString);
                // Falls back to an empty collection rather than null, so ContentEquals and the
                // hash functions receive a collection even after a failed parse.
                selfWeightCoefficients_11 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
            }
            // Goes through the public constructor, so the object is added to the database even
            // when noError is false.
            return (noError, new IfcStructuralLoadCase(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, actionType_7, actionSource_8, coefficient_9, purpose_10, selfWeightCoefficients_11));
        }

        /// <summary>
        /// Writes the attributes in the same order that TryStructuralLoadCaseFromIfcString reads
        /// them. Name, Description, ObjectType and Purpose are written with SelectToIfcString,
        /// which is also given the database.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(this.IfcId)
                + ("= IFCSTRUCTURALLOADCASE("
                + global::ImportIO.ToIfcString(GlobalId) + ","
                + ImportIO.ToIfcString(OwnerHistory) + ","
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.SelectToIfcString(Description, Database) + ","
                + ImportIO.SelectToIfcString(ObjectType, Database) + ","
                + ImportIO.ToIfcString(PredefinedType) + ","
                + ImportIO.ToIfcString(ActionType) + ","
                + ImportIO.ToIfcString(ActionSource) + ","
                + ImportIO.ToIfcString(Coefficient) + ","
                + ImportIO.SelectToIfcString(Purpose, Database) + ","
                + ImportIO.ToIfcString(SelfWeightCoefficients) + ");");
        }

        /// <summary>
        /// Adds nothing to the base list, because SelfWeightCoefficients holds plain numbers and no
        /// ids.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Copies the object into other under ids translated through map. The enum fields,
        /// Coefficient and SelfWeightCoefficients are passed as they are. The public constructor
        /// registers the result in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id_1 = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> purpose_10 = Purpose.IfcIdCopy(map);
            new IfcStructuralLoadCase(other, id_1, this.GlobalId, ownerHistory_2, name_3, description_4, objectType_5, this.PredefinedType, this.ActionType, this.ActionSource, this.Coefficient, purpose_10, this.SelfWeightCoefficients);
        }

        /// <summary>
        /// Does nothing if map already holds this id. That check also stops the recursion when an
        /// add-on or a referenced object leads back here during the same copy.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(this.IfcId))
            {
                // Referenced objects are spawned first, so the target-side ids they return can be
                // hashed and compared below.
                Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> purpose_10 = Purpose.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // The guid is kept unless the target already uses it, in which case the target
                // supplies a fresh one.
                QGuid globalId_1 = target.GetIfcIdForGuid(this.GlobalId) == null ? this.GlobalId : target.SpawnGuid();
                // The hash is computed over the target-side ids, so it matches what an equal
                // object already in the target would carry.
                uint contentHash = ComputeContentHash(name_3, description_4, objectType_5, PredefinedType, ActionType, ActionSource, Coefficient, purpose_10, SelfWeightCoefficients);
                // The probe has a null database and is never registered. It exists only to be
                // passed to ExistingIfcId. A null result means there are no candidates to check.
                var existingCopies = target.ExistingIfcId(new IfcStructuralLoadCase(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, PredefinedType, ActionType, ActionSource, Coefficient, purpose_10, SelfWeightCoefficients, contentHash));
                if (existingCopies != null)
                {
                    // Candidates are checked in ascending id order, so when several match, the
                    // lowest id is always the one reused.
                    foreach (IfcId existingCopyId in existingCopies.OrderBy(x => x.Id))
                    {
                        IfcStructuralLoadCase existingCopy = (IfcStructuralLoadCase)target.GetObject(existingCopyId);
                        // Compares this source object, with its add-ons, against the candidate and
                        // the target's add-ons. On a match, map points to the existing object, and
                        // neither a new object nor any add-ons are spawned.
                        if (DeepEquals(thisAddOns, existingCopy, targetAddOns, false))
                        {
                            map.Add(this.IfcId, existingCopyId);
                            return;
                        }
                    }
                }
                // The private constructor does not register, so the explicit AddToDatabase call
                // that follows is required.
                var copy = new IfcStructuralLoadCase(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, PredefinedType, ActionType, ActionSource, Coefficient, purpose_10, SelfWeightCoefficients, contentHash);
                copy.AddToDatabase();
                // The mapping is recorded before add-ons are spawned. Any path that reaches this
                // object again then hits the ContainsKey check instead of creating a second copy.
                map.Add(this.IfcId, copy.IfcId);
                // Each add-on listed under this id in the source is spawned with the new copy's id
                // as its hook. Ids that the source database cannot resolve to an object are
                // skipped.
                if (thisAddOns.TryGetValue(this.IfcId, out var ids) && ids != null)
                {
                    foreach (IfcBase addOn in ids.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// The body is empty: reaching a load case as an add-on spawns nothing.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Identity-level equality: it also requires the same GlobalId and OwnerHistory, which
        /// SameContent and both hashes leave out.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null && item is IfcStructuralLoadCase other && this.GlobalId == other.GlobalId && this.OwnerHistory == other.OwnerHistory)
            {
                return SameContent(other);
            }
            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            // Compares ids and enum entries directly, without following references. Coefficient
            // uses exact double equality.
            if (item != null && item is IfcStructuralLoadCase other && this.Name == other.Name && this.Description == other.Description && this.ObjectType == other.ObjectType && this.PredefinedType == other.PredefinedType && this.ActionType == other.ActionType && this.ActionSource == other.ActionSource && this.Coefficient == other.Coefficient && this.Purpose == other.Purpose && SelfWeightCoefficients.ContentEquals(other.SelfWeightCoefficients))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each enum contributes its Data tag byte, and its value byte only when Data is
        /// DataEntry.Value. A Null entry therefore hashes as one byte, while a set value hashes as
        /// two. The order of the Add calls defines the hash, so any change here alters every stored
        /// content hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcLoadGroupTypeEnum> predefinedType_6, Entry<IfcActionTypeEnum> actionType_7, Entry<IfcActionSourceTypeEnum> actionSource_8, Entry<double> coefficient_9, Entry<IfcId> purpose_10, Entry<ReadOnlyCollection<double>> selfWeightCoefficients_11)
        {
            Crc32 hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(objectType_5);
            hash.Add((byte)predefinedType_6.Data);
            if (predefinedType_6.Data == DataEntry.Value)
            {
                hash.Add((byte)predefinedType_6.Value);
            }
            hash.Add((byte)actionType_7.Data);
            if (actionType_7.Data == DataEntry.Value)
            {
                hash.Add((byte)actionType_7.Value);
            }
            hash.Add((byte)actionSource_8.Data);
            if (actionSource_8.Data == DataEntry.Value)
            {
                hash.Add((byte)actionSource_8.Value);
            }
            hash.Add(coefficient_9);
            hash.Add(purpose_10);
            hash.Add(selfWeightCoefficients_11);
            // Returns Inverse, the form that the constructors pass to the base class as
            // contentHash.
            return hash.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence: a load case names no object it is hooked onto.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike ComputeContentHash, this follows the referenced objects through AddDeepHash
        /// instead of hashing raw ids. It also folds in the add-on set keyed by this object's id.
        /// The result can therefore agree across databases whose ids differ.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ObjectType, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                hash.Add((byte)PredefinedType.Value);
            }
            hash.Add((byte)ActionType.Data);
            if (ActionType.Data == DataEntry.Value)
            {
                hash.Add((byte)ActionType.Value);
            }
            hash.Add((byte)ActionSource.Data);
            if (ActionSource.Data == DataEntry.Value)
            {
                hash.Add((byte)ActionSource.Value);
            }
            hash.Add(Coefficient);
            hash.AddDeepHash(Database, Purpose, addOns);
            hash.Add(SelfWeightCoefficients);
            // The list is null when there is no add-on dictionary or no entry for this id. In both
            // cases it is passed to DeepHashExpressSet unchanged.
            List<IfcId> selfWeightGroupIds = addOns != null && addOns.TryGetValue(this.IfcId, out var tmpList_22) ? tmpList_22 : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, selfWeightGroupIds, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Checks the fields in the same order that DeepHash hashes them, and returns at the first
        /// difference. Each side's references are resolved in its own Database, so the two objects
        /// may live in different databases.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcStructuralLoadCase otherT))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, otherT.Database, otherT.Name, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, otherT.Database, otherT.Description, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, otherT.Database, otherT.ObjectType, itemAddOns))
            {
                return false;
            }
            // The enum entries and Coefficient have no references, so direct comparison is enough
            // here.
            if (PredefinedType != otherT.PredefinedType)
            {
                return false;
            }
            if (ActionType != otherT.ActionType)
            {
                return false;
            }
            if (ActionSource != otherT.ActionSource)
            {
                return false;
            }
            if (Coefficient != otherT.Coefficient)
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Purpose, thisAddOns, otherT.Database, otherT.Purpose, itemAddOns))
            {
                return false;
            }
            if (!SelfWeightCoefficients.ContentEquals(otherT.SelfWeightCoefficients))
            {
                return false;
            }
            // Looks up each side's add-on list in that side's own dictionary. The list is null
            // when the dictionary or the entry is missing.
            List<IfcId> myForGroupIds = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var tmpList_62) ? tmpList_62 : null;
            List<IfcId> otherForGroupIds = itemAddOns != null && itemAddOns.TryGetValue(otherT.IfcId, out var tmpList_63) ? tmpList_63 : null;
            // The add-on sets are compared as unordered sets through DeepEqualsExpressSet. The
            // same flag, true, is passed here as to DeepHashExpressSet in DeepHash.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, myForGroupIds, thisAddOns, otherT.Database, otherForGroupIds, itemAddOns, true);
        }
    }
}
