/*
 * Models a dependency between two properties, stored in an IfcDatabase and identified by an IfcId,
 * with five attributes held as Entry<IfcId> values. Objects enter the database in one of three
 * ways: parsed from a STEP attribute list, copied from another database with ids remapped, or
 * produced by Spawn, which reuses an equal object if one exists. A CRC32 content hash over the
 * five attributes is computed before construction and passed to the base class. ReferencedIfcIds,
 * AddOnTo, DeepHash and DeepEquals walk the referenced ids; the dependant property is treated as
 * the object this relationship is attached to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NotIfc;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// IfcPropertyDependencyRelationship
    /// 
    /// A dependency of one property with respect to another. The dependency may be defined as a mathematical expression,
    /// or using some other textual description of an algorithm.
    ///
    /// NOTE - This relationship is shown in the concept diagram at the AnalysisModel level. However, it is a ResourceLevelRelationship 
    /// and thus may apply at any level and be associated with any objects that offer dependencies.
    ///
    /// HISTORY - New entity in IFC1.0. This took on the role of the IfcPropertyCollection prior to IFC 4. 
    /// Renamed from IfcPropertyDependency in IFC4.
    /// </summary>
    public sealed class IfcPropertyDependencyRelationship : IfcResourceLevelRelationship
    {
        /// <summary>
        /// Each attribute is an Entry whose Data says whether a value is present; only entries with
        /// Data == DataEntry.Value and a non-null id are reported by ReferencedIfcIds and AddOnTo.
        /// </summary>
        public readonly Entry<IfcId> DependingProperty;
        public readonly Entry<IfcId> DependantProperty;
        public readonly Entry<IfcId> Expression;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcPropertyDependencyRelationship;
        }

        /// <summary>
        /// Computes the content hash from the same five attributes, then registers the new object
        /// in the given database through AddToDatabase. The parser and AddCopyTo both build through
        /// this constructor, so their results are always added to a database.
        /// </summary>
        public IfcPropertyDependencyRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2,
            Entry<IfcId> dependingProperty_3, Entry<IfcId> dependantProperty_4, Entry<IfcId> expression_5)
            : this(database, id, name_1, description_2, dependingProperty_3, dependantProperty_4, expression_5,
                  ComputeContentHash(name_1, description_2, dependingProperty_3, dependantProperty_4, expression_5))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores the attributes without registering the object, which lets Spawn build a throwaway
        /// probe with a null database for the duplicate lookup.
        /// </summary>
        private IfcPropertyDependencyRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2,
            Entry<IfcId> dependingProperty_3, Entry<IfcId> dependantProperty_4, Entry<IfcId> expression_5, uint contentHash)
            : base(database, id, name_1, description_2, contentHash)
        {
            DependingProperty = dependingProperty_3;
            DependantProperty = dependantProperty_4;
            Expression = expression_5;
        }

        public static IfcPropertyDependencyRelationship Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2,
            Entry<IfcId> dependingProperty_3, Entry<IfcId> dependantProperty_4, Entry<IfcId> expression_5)
        {
            // The hash is computed once and shared by the probe and the created object, so a newly
            // created object carries the same hash the lookup used.
            uint hash = ComputeContentHash(name_1, description_2, dependingProperty_3, dependantProperty_4, expression_5);
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcPropertyDependencyRelationship(null, NotIfc.IfcId.Null, name_1, description_2, dependingProperty_3, dependantProperty_4, expression_5, hash));
            if (existing != null)
            {
                // When several stored objects match, the one with the smallest id is returned. For
                // example, matches with ids 7 and 3 give the object with id 3.
                return (IfcPropertyDependencyRelationship)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            // A fresh id is one past the current maximum. For example, a database whose highest id
            // is 120 gives the new object id 121.
            var created = new IfcPropertyDependencyRelationship(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, dependingProperty_3, dependantProperty_4, expression_5, hash);
            created.AddToDatabase();
            return created;
        }

        /// <summary>
        /// Parses the five positional STEP attributes in order; the QGuid argument is not read
        /// here. Each attribute that fails to parse logs an error, clears success and falls back to
        /// a Null entry, so later attributes are still parsed.
        /// </summary>
        public static (bool, IfcBase) TryPropertyDependencyRelationshipFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool success = true;

            // Missing trailing attributes default to "$", the STEP token for an unset value, so a
            // short data list parses as nulls instead of indexing past its end.
            string stringValue = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> name_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPropertyDependencyRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue);
                name_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            stringValue = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> description_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPropertyDependencyRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue);
                description_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            stringValue = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> dependingProperty_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPropertyDependencyRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue);
                dependingProperty_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            stringValue = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> dependantProperty_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPropertyDependencyRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue);
                dependantProperty_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            stringValue = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> expression_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPropertyDependencyRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue);
                expression_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            // The object is constructed and registered even when success is false, with Null
            // entries in place of the attributes that failed.
            return (success, new IfcPropertyDependencyRelationship(database, id, name_1, description_2, dependingProperty_3, dependantProperty_4, expression_5));
        }

        /// <summary>
        /// Writes a STEP instance line. The two property references are written as plain ids, while
        /// Name, Description and Expression go through SelectToIfcString with the database.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCPROPERTYDEPENDENCYRELATIONSHIP(" +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.ToIfcString(DependingProperty) + "," +
                ImportIO.ToIfcString(DependantProperty) + "," +
                ImportIO.SelectToIfcString(Expression, Database) + ");";
        }

        /// <summary>
        /// Yields the base class references first, then DependingProperty, DependantProperty and
        /// Expression in that order, skipping entries without a value and null ids.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var r in base.ReferencedIfcIds())
            {
                yield return r;
            }
            if (DependingProperty.Data == DataEntry.Value)
            {
                IfcId ifcid = DependingProperty.Value;
                if (!ifcid.IsNull)
                    yield return DependingProperty.Value;
            }
            if (DependantProperty.Data == DataEntry.Value)
            {
                IfcId ifcid = DependantProperty.Value;
                if (!ifcid.IsNull)
                    yield return DependantProperty.Value;
            }
            if (Expression.Data == DataEntry.Value)
            {
                IfcId ifcid = Expression.Value;
                if (!ifcid.IsNull)
                    yield return Expression.Value;
            }
        }

        /// <summary>
        /// Maps this object's id and every referenced id through the map, then constructs the copy
        /// in the other database; the public constructor registers it there.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> name_1 = Name.IfcIdCopy(map);
            Entry<IfcId> description_2 = Description.IfcIdCopy(map);
            Entry<IfcId> dependingProperty_3 = DependingProperty.IfcIdCopy(map);
            Entry<IfcId> dependantProperty_4 = DependantProperty.IfcIdCopy(map);
            Entry<IfcId> expression_5 = Expression.IfcIdCopy(map);
            new IfcPropertyDependencyRelationship(other, id, name_1, description_2, dependingProperty_3, dependantProperty_4, expression_5);
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Equal content means the same concrete type and all five attributes equal under ==; the
        /// database and own id are not compared.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcPropertyDependencyRelationship same)
            {
                return Name == same.Name && Description == same.Description && DependingProperty == same.DependingProperty && DependantProperty == same.DependantProperty && Expression == same.Expression;
            }
            return false;
        }

        /// <summary>
        /// The entries are fed in declaration order, so changing the order changes every hash and
        /// stops Spawn from matching objects that were hashed the old way.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> dependingProperty_3,
            Entry<IfcId> dependantProperty_4, Entry<IfcId> expression_5)
        {
            Crc32 crc = new Crc32();
            crc.Add(name_1);
            crc.Add(description_2);
            crc.Add(dependingProperty_3);
            crc.Add(dependantProperty_4);
            crc.Add(expression_5);
            return crc.Inverse;
        }

        /// <summary>
        /// Names the dependant property as the object this relationship is attached to, or nothing
        /// when that entry has no value or a null id.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (DependantProperty.Data == DataEntry.Value)
            {
                IfcId ifcId = DependantProperty.Value;
                if (!ifcId.IsNull)
                    return new[] { DependantProperty.Value };
            }
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Combines deep hashes of the referenced attributes with a hash of the add-on objects
        /// listed for this id in addOns.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, DependingProperty, addOns);
            // When hashed as an add-on, the dependant property is left out. That is the object
            // AddOnTo names, so it does not feed into a hash computed on its behalf.
            if (!callAsAddOn)
            {
                crc.AddDeepHash(Database, DependantProperty, addOns);
            }
            crc.AddDeepHash(Database, Expression, addOns);
            // A null addOns map, or one with no entry for this id, passes a null list to
            // DeepHashExpressSet.
            var addOnsList = addOns != null && addOns.TryGetValue(this.IfcId, out var list) ? list : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsList, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash: same type, then each attribute compared deeply across the two
        /// databases, then the add-on lists of both objects.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;

            if (!(item is IfcPropertyDependencyRelationship ifcPropertyDependencyRelationship))
                return false;

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, ifcPropertyDependencyRelationship.Database, ifcPropertyDependencyRelationship.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, ifcPropertyDependencyRelationship.Database, ifcPropertyDependencyRelationship.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, DependingProperty, thisAddOns, ifcPropertyDependencyRelationship.Database, ifcPropertyDependencyRelationship.DependingProperty, itemAddOns))
                return false;
            // Skipped when called as an add-on, for the same reason DeepHash leaves the dependant
            // property out.
            if (!callAsAddOn && !ImportDeepComparison.DeepEquals(Database, DependantProperty, thisAddOns, ifcPropertyDependencyRelationship.Database, ifcPropertyDependencyRelationship.DependantProperty, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Expression, thisAddOns, ifcPropertyDependencyRelationship.Database, ifcPropertyDependencyRelationship.Expression, itemAddOns))
                return false;
            // Each side's add-on list is looked up under that side's own id, so the two objects
            // may have different ids in different databases.
            var ifcPropertyDependencyRelationshipThisAddOnsList = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var ifcPropertyDependencyRelationshipThisList) ? ifcPropertyDependencyRelationshipThisList : null;
            var ifcPropertyDependencyRelationshipItemAddOnsList = itemAddOns != null && itemAddOns.TryGetValue(ifcPropertyDependencyRelationship.IfcId, out var ifcPropertyDependencyRelationshipItemList) ? ifcPropertyDependencyRelationshipItemList : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, ifcPropertyDependencyRelationshipThisAddOnsList, thisAddOns, ifcPropertyDependencyRelationship.Database, ifcPropertyDependencyRelationshipItemAddOnsList, itemAddOns, true))
                return false;
            return true;
        }
    }
}
