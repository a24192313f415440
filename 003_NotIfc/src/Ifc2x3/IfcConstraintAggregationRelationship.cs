/*
 * Represents a relationship that links one relating constraint to a set of related constraints
 * under a logical operator, and stores it in an IfcDatabase. It follows the same content-addressed
 * pattern as the other entity classes. A CRC32 over all five attributes is computed before
 * construction, and Spawn reuses the lowest-id stored match before it allocates a new id. The text
 * importer parses the five attribute strings in order, and ToString writes them back in that
 * order. AddOnTo marks the relationship as an add-on of its relating constraint. That is why deep
 * hashing and deep equality leave out the relating reference when the call comes from the owner's
 * side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc2x3
{
    public sealed class IfcConstraintAggregationRelationship : IfcBase
    {
        public readonly Entry<IfcId> Name;
        public readonly Entry<IfcId> Description;
        public readonly Entry<IfcId> RelatingConstraint;
        /// <summary>
        /// A read-only collection of ids wrapped in an Entry, so the whole set can be Null or unset
        /// as well as empty or filled.
        /// </summary>
        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> RelatedConstraints;
        public readonly Entry<IfcLogicalOperatorEnum> LogicalAggregator;
        public override IfcClassId ClassId() => IfcClassId.IfcConstraintAggregationRelationship;
        /// <summary>
        /// Computes the content hash from all five entries and then registers the instance, so any
        /// object built this way is already in the database when the constructor returns.
        /// </summary>
        public IfcConstraintAggregationRelationship(
                        IfcDatabase database, IfcId id,
            Entry<IfcId> name_1,
                        Entry<IfcId> description_2,
                        Entry<IfcId> relatingConstraint_3,
                        Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedConstraints_4,
                        Entry<IfcLogicalOperatorEnum> logicalAggregator_5
            ) : this(database,id,
            name_1,
                        description_2,
                        relatingConstraint_3,
                        relatedConstraints_4,
                        logicalAggregator_5,
                        ComputeContentHash(
                        name_1,
                        description_2,
                        relatingConstraint_3,
                        relatedConstraints_4,
                        logicalAggregator_5)
            ) { AddToDatabase(); }

        /// <summary>
        /// Stores the fields and passes the precomputed hash to the base class without registering.
        /// It serves both the lookup probe in Spawn and the new item that Spawn adds itself.
        /// </summary>
        private IfcConstraintAggregationRelationship(
                        IfcDatabase database, IfcId id,
            Entry<IfcId> name_1,
                        Entry<IfcId> description_2,
                        Entry<IfcId> relatingConstraint_3,
                        Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedConstraints_4,
                        Entry<IfcLogicalOperatorEnum> logicalAggregator_5, uint contentHash) : base(database, id, contentHash)
        {
            Name = name_1;
            Description = description_2;
            RelatingConstraint = relatingConstraint_3;
            RelatedConstraints = relatedConstraints_4;
            LogicalAggregator = logicalAggregator_5;
        }
        public static IfcConstraintAggregationRelationship Spawn(IfcDatabase db,
            Entry<IfcId> name_1,
                        Entry<IfcId> description_2,
                        Entry<IfcId> relatingConstraint_3,
                        Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedConstraints_4,
                        Entry<IfcLogicalOperatorEnum> logicalAggregator_5
            )
        {
            // This hash must cover the same five values in the same order as the probe, or
            // ExistingIfcId could fail to find an equal entity.
            var hash = ComputeContentHash(
                name_1,
                                description_2,
                                relatingConstraint_3,
                                relatedConstraints_4,
                                logicalAggregator_5);
            // A throwaway probe with no database and IfcId.Null. It is never added and exists only
            // so the database can compare content and hash.
            var existingIds = db.ExistingIfcId(
                                    new IfcConstraintAggregationRelationship(null, IfcId.Null,
                    name_1,
                                    description_2,
                                    relatingConstraint_3,
                                    relatedConstraints_4,
                                    logicalAggregator_5,
                                    hash)
                                );
            if (existingIds != null)
            {
                // Of several equal stored relationships, the smallest id wins. For example, #7 and
                // #19 both matching returns #7, which keeps repeated Spawn calls stable.
                return (IfcConstraintAggregationRelationship)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
            }
            // A new relationship takes the id one above the database maximum, so a maximum of 100
            // gives 101.
            var item = new IfcConstraintAggregationRelationship(db,
                new IfcId(db.MaxIfcId() + 1),
                name_1,
                                description_2,
                                relatingConstraint_3,
                                relatedConstraints_4,
                                logicalAggregator_5,
                                hash
                                );
            item.AddToDatabase();
            return item;
        }

        public static (bool success, IfcBase entity) TryConstraintAggregationRelationshipFromIfcString(
            IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            var success = true;
            string str;
            // Attributes beyond the end of the list are parsed from "$". A list of three strings
            // therefore reads RelatedConstraints and LogicalAggregator from "$".
            str = (0 < data.Count) ? data[0] : "$";
            Entry<IfcId> name_1;
            // Name and Description are parsed with the plain TryFromIfcString overload, not the
            // select overload used by the surface geometry class.
            if (!ImportIO.TryFromIfcString(str, out name_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcConstraintAggregationRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (1 < data.Count) ? data[1] : "$";
            Entry<IfcId> description_2;
            if (!ImportIO.TryFromIfcString(str, out description_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcConstraintAggregationRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (2 < data.Count) ? data[2] : "$";
            Entry<IfcId> relatingConstraint_3;
            if (!ImportIO.TryFromIfcString(str, out relatingConstraint_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcConstraintAggregationRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                relatingConstraint_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (3 < data.Count) ? data[3] : "$";
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedConstraints_4;
            if (!ImportIO.TryFromIfcString(str, out relatedConstraints_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcConstraintAggregationRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {str}");
                // A failed set falls back to a Null entry that carries the shared empty id
                // collection rather than null, so later code that reads Value gets a collection.
                relatedConstraints_4 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            str = (4 < data.Count) ? data[4] : "$";
            Entry<IfcLogicalOperatorEnum> logicalAggregator_5;
            if (!ImportIO.TryFromIfcString(str, out logicalAggregator_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcConstraintAggregationRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcLogicalOperatorEnum> from {str}");
                // A failed operator falls back to a Null entry holding
                // IfcLogicalOperatorEnum.NULL. Parsing continues so every bad attribute is
                // reported.
                logicalAggregator_5 = new Entry<Ifc2x3.IfcLogicalOperatorEnum>(DataEntry.Null, Ifc2x3.IfcLogicalOperatorEnum.NULL);
            }
            // The relationship is created through the public constructor and so enters the
            // database even when some attribute failed and success is false.
            return (success, new IfcConstraintAggregationRelationship(database, id,
                name_1,description_2,relatingConstraint_3,relatedConstraints_4,logicalAggregator_5
                ));
        }

        public override string ToString()
        {
            // Name and Description are written with SelectToIfcString and the other three
            // attributes with ToIfcString, in constructor order and comma-separated.
            return $"{ImportIO.ToIfcString(IfcId)}= IFCCONSTRAINTAGGREGATIONRELATIONSHIP(" +
$"{ImportIO.SelectToIfcString(Name, Database)}," +
$"{ImportIO.SelectToIfcString(Description, Database)}," +
$"{ImportIO.ToIfcString(RelatingConstraint)}," +
$"{ImportIO.ToIfcString(RelatedConstraints)}," +
$"{ImportIO.ToIfcString(LogicalAggregator)});";
        }

        /// <summary>
        /// Yields Name, Description and RelatingConstraint when each holds a non-null id, and then
        /// every non-null id in the related set. The operator contributes nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Name.Data == DataEntry.Value)
            {
                var entId = Name.Value;
                if (!entId.IsNull)
                {
                    yield return Name.Value;
                }
            }
            if (Description.Data == DataEntry.Value)
            {
                var entId = Description.Value;
                if (!entId.IsNull)
                {
                    yield return Description.Value;
                }
            }
            if (RelatingConstraint.Data == DataEntry.Value)
            {
                var entId = RelatingConstraint.Value;
                if (!entId.IsNull)
                {
                    yield return RelatingConstraint.Value;
                }
            }
            // A value entry whose collection is null is skipped, and null ids inside the set are
            // filtered out one by one.
            if (RelatedConstraints.Data == DataEntry.Value && RelatedConstraints.Value != null)
            {
                foreach (var listEntIds in RelatedConstraints.Value.Where(id=>!id.IsNull))
                {
                    yield return listEntIds;
                }
            }
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // All id-valued attributes, this entity's id included, are remapped through the map
            // into ids of the other database.
            var copyId = IfcId.IfcIdCopy(map);
            var nameCopyId = Name.IfcIdCopy(map);
            var descriptionCopyId = Description.IfcIdCopy(map);
            var relatingConstraintCopyId = RelatingConstraint.IfcIdCopy(map);
            var relatedConstraintsCopyId = RelatedConstraints.IfcIdCopy(map);
            // LogicalAggregator is passed unchanged because it holds no id. The copy registers
            // itself through the public constructor.
            var _ = new IfcConstraintAggregationRelationship(other, copyId,
                nameCopyId,descriptionCopyId,relatingConstraintCopyId,relatedConstraintsCopyId,LogicalAggregator);
        }

        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcConstraintAggregationRelationship check)
            {
                return (Name == check.Name)
                     && (Description == check.Description)
                     && (RelatingConstraint == check.RelatingConstraint)
                     && (RelatedConstraints.ContentEquals(check.RelatedConstraints))
                     && (LogicalAggregator == check.LogicalAggregator);
            }
            else return false;
        }
        private static uint ComputeContentHash(
                                    Entry<IfcId> name_1,
                        Entry<IfcId> description_2,
                        Entry<IfcId> relatingConstraint_3,
                        Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedConstraints_4,
                        Entry<IfcLogicalOperatorEnum> logicalAggregator_5)
        {
            var crc = new Crc32();
            crc.Add(name_1);
            crc.Add(description_2);
            crc.Add(relatingConstraint_3);
            crc.Add(relatedConstraints_4);
            // The enum is hashed by hand: first the Data tag byte, then the value byte only when a
            // value is present. A Null or unset entry therefore hashes the same whatever
            // placeholder it holds.
            crc.Add((byte)logicalAggregator_5.Data);
            if (logicalAggregator_5.Data == DataEntry.Value)
            {
                crc.Add((byte)logicalAggregator_5.Value);
            }
            return crc.Inverse;
        }
        /// <summary>
        /// Names the relating constraint as the entity this relationship is attached to as an
        /// add-on. It returns nothing when that reference is unset or null.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() 
        {
            if (RelatingConstraint.Data==DataEntry.Value)
            {
                var ifcId = RelatingConstraint.Value;
                if (!ifcId.IsNull)
                {
                    return new IfcId[]{RelatingConstraint.Value};
                }
            }
            return Enumerable.Empty<IfcId>();
        }
        public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns,
                            bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            // When hashed as an add-on, the relating constraint is the owner being hashed, so the
            // link back to it is not followed.
            if (!callAsAddOn)
            {
                crc.AddDeepHash(Database, RelatingConstraint, addOns);
            }
            crc.AddDeepHash(Database, RelatedConstraints, addOns);
            crc.Add((byte)LogicalAggregator.Data);
            if (LogicalAggregator.Data == DataEntry.Value)
            {
                crc.Add((byte)LogicalAggregator.Value);
            }
            List<IfcId> childAddOns = null;
            if (addOns != null)
            {
                addOns.TryGetValue(this.IfcId, out childAddOns);
            }
            // The add-ons filed under this relationship's own id are hashed as a set and folded in
            // last.
            crc.Add(Database.DeepHashExpressSet(childAddOns,addOns, true));
            return crc.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns,
                    bool callAsAddOn)
        {
            if (item == null) return false;
            if (item is not IfcConstraintAggregationRelationship check) return false;
            if (!this.Database.DeepEquals(Name, thisAddOns, check.Database, check.Name, itemAddOns)) return false;
            if (!this.Database.DeepEquals(Description, thisAddOns, check.Database, check.Description, itemAddOns)) return false;
            // Mirrors DeepHash: the relating reference is skipped on the add-on path, so two
            // relationships under equal owners compare by their other attributes.
            if (!callAsAddOn)
            {
                if (!this.Database.DeepEquals(RelatingConstraint, thisAddOns, check.Database, check.RelatingConstraint, itemAddOns)) return false;
            }
            if (!this.Database.DeepEquals(RelatedConstraints, thisAddOns, check.Database, check.RelatedConstraints, itemAddOns)) return false;
            // The operator holds no reference, so it is compared directly with != and not through
            // the database.
            if (LogicalAggregator != check.LogicalAggregator) return false;
            List<IfcId> thisChildAddOns = null;
            List<IfcId> itemChildAddOns = null;
            if (thisAddOns != null)
            {
                thisAddOns.TryGetValue(this.IfcId, out thisChildAddOns);
            }
            if (itemAddOns != null)
            {
                itemAddOns.TryGetValue(check.IfcId, out itemChildAddOns);
            }
            // Finally compares the add-ons filed under each side's own id as sets across the two
            // databases.
            return Database.DeepEqualsExpressSet(thisChildAddOns, thisAddOns, check.Database, itemChildAddOns, itemAddOns, true);
        }
    }

}
