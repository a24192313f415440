/*
 * Models one resource-constraint relationship held in an IfcDatabase: a relating constraint id and
 * a set of related resource ids, added to the name and description kept by the base class. Objects
 * come from parsing an IFC argument list, from Spawn (which reuses an equal record if one exists)
 * or from AddCopyTo into another database, and the public constructor adds each one to its
 * database at once. A CRC32 content hash over all four fields is computed before construction and
 * passed to the base. SameContent, DeepHash and DeepEquals compare records field by field,
 * treating the related objects through the express-set helpers. The related objects are also
 * reported as add-ons, and DeepHash and DeepEquals skip that set when called in add-on mode.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// The class <c>IfcResourceConstraintRelationship</c> represents the IFC entity IfcResourceConstraintRelationship.
    /// </summary>
    public sealed class IfcResourceConstraintRelationship : IfcResourceLevelRelationship
    {
        /// <summary>
        /// Entry pairs a DataEntry state with a value, and Value is only read as an id when Data is
        /// DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcId> RelatingConstraint;

        /// <summary>
        /// On a failed parse this becomes a Null entry that holds an empty collection rather than
        /// null, although the readers still check for a null Value.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> RelatedResourceObjects;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcResourceConstraintRelationship;
        }

        /// <summary>
        /// This is a constructor for IfcResourceConstraintRelationship every time it will create a new IfcResourceConstraintRelationship
        /// </summary>
        public IfcResourceConstraintRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingConstraint_3, Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_4) : this(database, id, name_1, description_2, relatingConstraint_3, relatedResourceObjects_4, ComputeContentHash(name_1, description_2, relatingConstraint_3, relatedResourceObjects_4))
        {
            // Runs after the private constructor has set every field, so the object is complete
            // when it is added; parsing and AddCopyTo both build objects through here and are
            // therefore registered.
            AddToDatabase();
        }

        /// <summary>
        /// This is a constructor for IfcResourceConstraintRelationship every time it will create a new IfcResourceConstraintRelationship
        /// </summary>
        private IfcResourceConstraintRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingConstraint_3, Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_4, uint contentHash) : base(database, id, name_1, description_2, contentHash)
        {
            RelatingConstraint = relatingConstraint_3;
            RelatedResourceObjects = relatedResourceObjects_4;
        }

        /// <summary>
        /// This is a constructor for IfcResourceConstraintRelationship.
        /// If an identical IfcResourceConstraintRelationship already exists that value will be returned.
        /// Otherwise a new IfcResourceConstraintRelationship will be created
        /// </summary>
        public static IfcResourceConstraintRelationship Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingConstraint_3, Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_4)
        {
            uint hash = ComputeContentHash(name_1, description_2, relatingConstraint_3, relatedResourceObjects_4);
            // The probe gets a null database and IfcId.Null through the private constructor, which
            // does not register, so looking for a match adds nothing to db; a null result means
            // there is no equal record.
            var existing = db.ExistingIfcId(new IfcResourceConstraintRelationship(null, IfcId.Null, name_1, description_2, relatingConstraint_3, relatedResourceObjects_4, hash));
            if (existing != null)
            {
                // Several equal records can exist, so the lowest id is taken to make the result
                // the same every time; for example, matches 12 and 7 return 7.
                var minExistingIfcId = new IfcId(existing.Select(x => x.Id).Min());
                return (IfcResourceConstraintRelationship)db.GetObject(minExistingIfcId);
            }
            IfcResourceConstraintRelationship created = new IfcResourceConstraintRelationship(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2,  relatingConstraint_3, relatedResourceObjects_4, hash);
            // Needed because the private constructor does not register; without it the returned
            // object would be missing from db.
            created.AddToDatabase();
            return created;
        }

        /// <summary>
        /// Try to parse a IFC string into a IfcResourceConstraintRelationship
        /// </summary>
        public static (bool, IfcBase) TryResourceConstraintRelationshipFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            // Stays true only if all four arguments parse; each failure logs a warning, puts in a
            // Null entry and carries on, so an object is still built.
            bool success = true;
            Entry<IfcId> name_1;
            {
                // A missing argument is read as "$", the IFC unset marker, so a short list fails
                // no parse and leaves the field unset.
                string d = data.Count > 0 ? data[0] : "$";
                if (!ImportIO.TryFromIfcString(d, out name_1))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Warning, "IfcResourceConstraintRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                    name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }
            Entry<IfcId> description_2;
            {
                string d = data.Count > 1 ? data[1] : "$";
                if (!ImportIO.TryFromIfcString(d, out description_2))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Warning, "IfcResourceConstraintRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                    description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }
            Entry<IfcId> relatingConstraint_3;
            {
                string d = data.Count > 2 ? data[2] : "$";
                if (!ImportIO.TryFromIfcString(d, out relatingConstraint_3))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Warning, "IfcResourceConstraintRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                    relatingConstraint_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }
            Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_4;
            {
                string d = data.Count > 3 ? data[3] : "$";
                // The related objects are parsed as select values with the database, unlike the
                // three plain id arguments above.
                if (!ImportIO.TrySelectFromIfcString(d, database, out relatedResourceObjects_4))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Warning, "IfcResourceConstraintRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + d);
                    relatedResourceObjects_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
                }
            }
            // The object is built and added to the database even when success is false, so callers
            // must check the flag and not only the object.
            return (success, new IfcResourceConstraintRelationship(database, id, name_1, description_2, relatingConstraint_3, relatedResourceObjects_4));
        }

        /// <summary>
        /// Create a IFC string from the IfcResourceConstraintRelationship.
        /// </summary>
        public override string ToString()
        {
            // The arguments are written in the same order the parser reads them: name,
            // description, relating constraint, related objects.
            return
                ImportIO.ToIfcString(this.IfcId) + "= IFCRESOURCECONSTRAINTRELATIONSHIP(" +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.ToIfcString(RelatingConstraint) + "," +
                ImportIO.SelectToIfcString(RelatedResourceObjects, Database) + ");";
        }

        /// <summary>
        /// Yields the base ids first, then the relating constraint, then the related objects,
        /// skipping unset entries and null ids; duplicates are not removed.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId id in base.ReferencedIfcIds())
            {
                yield return id;
            }
            if (RelatingConstraint.Data == DataEntry.Value)
            {
                IfcId ifcId = RelatingConstraint.Value;
                if (!ifcId.IsNull)
                {
                    yield return RelatingConstraint.Value;
                }
            }
            if (RelatedResourceObjects.Data == DataEntry.Value && RelatedResourceObjects.Value != null)
            {
                foreach (IfcId id in RelatedResourceObjects.Value.Where((id) => !id.IsNull))
                {
                    yield return id;
                }
            }
        }

        /// <summary>
        /// The map turns each id into its id in the other database; the new object adds itself to
        /// other through the public constructor, so the reference is not kept.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcId = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> name_1 = Name.IfcIdCopy(map);
            Entry<IfcId> description_2 = Description.IfcIdCopy(map);
            Entry<IfcId> relatingConstraint_3 = RelatingConstraint.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_4 = RelatedResourceObjects.IfcIdCopy(map);
            new IfcResourceConstraintRelationship(other, ifcId, name_1, description_2, relatingConstraint_3, relatedResourceObjects_4);
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Name, Description and RelatingConstraint use Entry equality, while the related objects
        /// go through the express-set comparison; any other type or null gives false.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                IfcResourceConstraintRelationship c = item as IfcResourceConstraintRelationship;
                if (c != null)
                {
                    if (Name == c.Name && Description == c.Description)
                    {
                        if (RelatingConstraint != c.RelatingConstraint)
                            return false;

                        return RelatedResourceObjects.ContentEqualsExpressSet(c.RelatedResourceObjects);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The fields are added in a fixed order, so the same four values always give the same
        /// hash, and the public constructor and Spawn share it.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingConstraint_3, Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_4)
        {
            Crc32 crc = new Crc32();
            crc.Add(name_1);
            crc.Add(description_2);
            crc.Add(relatingConstraint_3);
            crc.AddExpressSet(relatedResourceObjects_4);
            return crc.Inverse;
        }

        /// <summary>
        /// The add-ons are the non-null related object ids, or none when that entry is unset or
        /// holds no collection.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (RelatedResourceObjects.Data == DataEntry.Value && RelatedResourceObjects.Value != null)
            {
                return RelatedResourceObjects.Value.Where((id) => !id.IsNull);
            }
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// In add-on mode the related set is left out of the hash, and the objects in that set are
        /// the ones that report this object as an add-on.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, RelatingConstraint, addOns);
            if (!callAsAddOn)
            {
                crc.AddDeepHashExpressSet(Database, RelatedResourceObjects, addOns);
            }
            // Lists the ids that name this object as an add-on, or null when there is no map or no
            // entry; their hash is added in both modes.
            List<IfcId> idsWhichCallThisAsAddOn = addOns != null && addOns.TryGetValue(this.IfcId, out var idToAdd) ? idToAdd : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, idsWhichCallThisAsAddOn, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks the same fields in the same order as DeepHash, and also skips the related set in
        /// add-on mode, so objects that compare equal here also hash equally there.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }

            IfcResourceConstraintRelationship asThis = item as IfcResourceConstraintRelationship;
            if (asThis == null)
            {
                return false;
            }

            if (!Database.DeepEquals(Name, thisAddOns, asThis.Database, asThis.Name, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(Description, thisAddOns, asThis.Database, asThis.Description, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(RelatingConstraint, thisAddOns, asThis.Database, asThis.RelatingConstraint, itemAddOns))
            {
                return false;
            }
            if (!callAsAddOn && !Database.DeepEqualsExpressSet(RelatedResourceObjects, thisAddOns, asThis.Database, asThis.RelatedResourceObjects, itemAddOns))
            {
                return false;
            }

            // Each side looks up its own add-on callers in its own map, since the two objects may
            // live in different databases with different ids.
            List<IfcId> thisIdsWhichCallThisAsAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisIdToAdd) ? thisIdToAdd : null;
            List<IfcId> itemIdsWhichCallThisAsAddOn = itemAddOns != null && itemAddOns.TryGetValue(asThis.IfcId, out var itemIdToAdd) ? itemIdToAdd : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisIdsWhichCallThisAsAddOn, thisAddOns, asThis.Database, itemIdsWhichCallThisAsAddOn, itemAddOns, true);
        }
    }
}
