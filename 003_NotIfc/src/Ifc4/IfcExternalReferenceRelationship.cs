using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// <para>
    /// The IfcExternalReferenceRelationship is a resource level relationship that associates an external reference with
    /// one or more objects as defined externally to the information defined within this specification. More than one
    /// instance of this relationship may be used between a single instance of an external reference and one or more
    /// resource objects.
    /// </para>
    /// <para>
    /// Express definition:
    /// <code>
    /// ENTITY IfcExternalReferenceRelationship
    ///   SUBTYPE OF (IfcResourceLevelRelationship);
    ///     RelatingReference : IfcExternalReference;
    ///     RelatedResourceObjects : SET [1:?] OF IfcResourceObjectSelect;
    /// END_ENTITY;
    /// </code>
    /// </para>
    /// </summary>
    public sealed class IfcExternalReferenceRelationship : IfcResourceLevelRelationship
    {
        /// <summary>
        /// The external reference that is related to the resource objects.
        /// </summary>
        public readonly Entry<IfcId> RelatingReference;

        /// <summary>
        /// The resource objects to which the external reference is related.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> RelatedResourceObjects;

        /// <inheritdoc
        /// />
        public override IfcClassId ClassId() => IfcClassId.IfcExternalReferenceRelationship;

        /// <inheritdoc cref="IfcResourceLevelRelationship(IfcDatabase, IfcId, Entry{IfcId}, Entry{IfcId}, uint)"/>
        /// <param name="relatingReference_3">
        /// See <see cref="RelatingReference"/> for details.
        /// </param>
        /// <param name="relatedResourceObjects_4">
        /// See <see cref="RelatedResourceObjects"/> for details.
        /// </param>
        public IfcExternalReferenceRelationship(
            IfcDatabase database,
            IfcId id,
            Entry<IfcId> name_1,
            Entry<IfcId> description_2,
            Entry<IfcId> relatingReference_3,
            Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_4
            )
            : this(
                database,
                id,
                name_1,
                description_2,
                relatingReference_3,
                relatedResourceObjects_4,
                ComputeContentHash(name_1, description_2, relatingReference_3, relatedResourceObjects_4)
            )
        {
            // The public constructor registers the instance; the private one leaves that to the
            // caller.
            AddToDatabase();
        }

        private IfcExternalReferenceRelationship(
            IfcDatabase database,
            IfcId id,
            Entry<IfcId> name_1,
            Entry<IfcId> description_2,
            Entry<IfcId> relatingReference_3,
            Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_4,
            uint contentHash
            )
            : base(
                database: database,
                id: id,
                name: name_1,
                description: description_2,
                contentHash: contentHash
                )
        {
            RelatingReference = relatingReference_3;
            RelatedResourceObjects = relatedResourceObjects_4;
        }

        /// <inheritdoc cref="IfcExternalReferenceRelationship(IfcDatabase, IfcId, Entry{IfcId}, Entry{IfcId}, Entry{IfcId}, Entry{ReadOnlyCollection{IfcId}})" />
        /// <returns>Either existing (i.e. spawned) instance or a newly created instance (added to database).</returns>
        public static IfcExternalReferenceRelationship Spawn(
            IfcDatabase db,
            Entry<IfcId> name_1,
            Entry<IfcId> description_2,
            Entry<IfcId> relatingReference_3,
            Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_4
            )
        {
            // The hash covers the related objects as a set, so their order does not affect
            // duplicate lookup.
            uint contentHash = ComputeContentHash(name_1, description_2, relatingReference_3, relatedResourceObjects_4);
            var ids = db.ExistingIfcId(new IfcExternalReferenceRelationship(null, IfcId.Null, name_1, description_2, relatingReference_3, relatedResourceObjects_4, contentHash));
            if (ids != null)
                return (IfcExternalReferenceRelationship)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));

            var x = new IfcExternalReferenceRelationship(
                database: db,
                id: new IfcId(db.MaxIfcId() + 1),
                name_1: name_1,
                description_2: description_2,
            relatingReference_3: relatingReference_3,
            relatedResourceObjects_4: relatedResourceObjects_4,
            contentHash: contentHash
            );

            // The private constructor does not register the instance, so it is added explicitly.
            x.AddToDatabase();
            return x;
        }

        /// <summary>
        /// Conversion from IFC-string representation to an <see cref="IfcBase"/> instance.<br/>
        /// If successful (first entry in returned <see cref="ValueTuple"/> is true) the parsed instance will be added to the
        /// database specified as parameter to this function.
        /// </summary>
        /// <param name="database">
        /// Database that the returned <see cref="IfcExternalReferenceRelationship"/> will referene all IFC entities inside
        /// (<see cref="IfcBase.Database"/>).
        /// </param>
        /// <inheritdoc cref="IfcResourceLevelRelationship(IfcDatabase, IfcId, Entry{IfcId}, Entry{IfcId}, uint)" />
        public static (bool, IfcBase) TryExternalReferenceRelationshipFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            string str;
            bool success = true;

            str = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_1))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcExternalReferenceRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcExternalReferenceRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> relatingReference_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcExternalReferenceRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                relatingReference_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 3 < data.Count ? data[3] : "$";
            // The related objects are a select set resolved against the database, unlike the plain
            // id fields above.
            if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcExternalReferenceRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {str}");
                // On failure the set falls back to an unset entry holding an empty collection
                // rather than null.
                relatedResourceObjects_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            // The instance is built and added even when some fields failed to parse.
            return (success, new IfcExternalReferenceRelationship(database, id, name_1, description_2, relatingReference_3, relatedResourceObjects_4));
        }

        /// <summary>
        /// A string representation of the instance in a form that may be part of an IFC-file.<br/>
        /// Instance actual type is part of the string.<br/>
        /// For verbose details see constructor
        /// <see cref="IfcExternalReferenceRelationship.IfcExternalReferenceRelationship(IfcDatabase, IfcId, Entry{IfcId}, Entry{IfcId}, Entry{IfcId}, Entry{ReadOnlyCollection{IfcId}})"/>.
        /// </summary>
        /// <inheritdoc cref="IfcResourceLevelRelationship.ToString()" />
        public override string ToString() => $"{ImportIO.ToIfcString(IfcId)}= IFCEXTERNALREFERENCERELATIONSHIP({ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.ToIfcString(RelatingReference)},{ImportIO.SelectToIfcString(RelatedResourceObjects, Database)});";

        /// <inheritdoc/>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var x in base.ReferencedIfcIds())
                yield return x;

            if (RelatingReference.Data == DataEntry.Value && !RelatingReference.Value.IsNull)
                yield return RelatingReference.Value;

            // Null ids inside the set are skipped, as is an entry with no value.
            if (RelatedResourceObjects.Data == DataEntry.Value && RelatedResourceObjects.Value != null)
                foreach (var id in RelatedResourceObjects.Value.Where(id => !id.IsNull))
                    yield return id;
        }

        /// <inheritdoc/>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId xId = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> xName_1 = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> xDescription_2 = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> xRelatingReference_3 = ImportExtensions.IfcIdCopy(RelatingReference, map);
            Entry<ReadOnlyCollection<IfcId>> xRelatedResourceObjects_4 = ImportExtensions.IfcIdCopy(RelatedResourceObjects, map);
            new IfcExternalReferenceRelationship(database: other, id: xId, name_1: xName_1, description_2: xDescription_2, relatingReference_3: xRelatingReference_3, relatedResourceObjects_4: xRelatedResourceObjects_4);
        }

        /// <inheritdoc cref="IfcBase.SpawnDeepCopyTo"/>
        /// <remarks>
        /// Post-conditions for function, otherwise equivalent with base function.
        /// <code>
        /// NEW[0].IfcClassId() == IfcClassId.IfcExternalReferenceRelationship;
        /// </code>
        /// </remarks>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Already mapped entries are skipped so shared or cyclic references are copied once.
            if (!map.ContainsKey(IfcId))
            {
                Entry<IfcId> name_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description_2 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> relatingReference_3 = RelatingReference.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_4 = RelatedResourceObjects.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                uint contentHash = ComputeContentHash(name_1, description_2, relatingReference_3, relatedResourceObjects_4);

                // Search for existing
                var ids = target.ExistingIfcId(new IfcExternalReferenceRelationship(null, IfcId.Null, name_1, description_2, relatingReference_3, relatedResourceObjects_4, contentHash));
                if (ids != null)
                {
                    // Candidates are checked lowest id first, and only a deep equal candidate is
                    // reused.
                    foreach (var xId in ids.OrderBy(x => x.Id))
                    {
                        var x = (IfcExternalReferenceRelationship)target.GetObject(xId);
                        if (DeepEquals(thisAddOns, x, targetAddOns, false))
                        {
                            map.Add(IfcId, xId);
                            return;
                        }
                    }
                }

                var owner = new IfcExternalReferenceRelationship(
                    database: target,
                    id: new IfcId(target.MaxIfcId() + 1),
                    name_1: name_1,
                    description_2: description_2,
                    relatingReference_3: relatingReference_3,
                    relatedResourceObjects_4: relatedResourceObjects_4,
                    contentHash: contentHash
                );
                owner.AddToDatabase();

                // Mapped before copying add-ons so they can resolve this entry's target id.
                map.Add(IfcId, owner.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out var addOnsIds) && addOnsIds != null)
                    foreach (var k in addOnsIds.Select(id => Database.GetObject(id)).Where(x => x != null))
                        k.SpawnAddOnTo(map: map, thisAddOns: thisAddOns, target: target, targetAddOns: targetAddOns, hookId: owner.IfcId);
            }
        }

        /// <inheritdoc/>
        /// <remarks>
        /// Pre-conditions for function to make sense:
        /// <code>
        /// HOOK.IfcClassId() == IfcClassId.IfcExternalReferenceRelationship;
        /// </code>
        /// </remarks>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            // Skipped when already copied, for instance when reached through another hook.
            if (!map.ContainsKey(IfcId))
            {
                Entry<IfcId> name_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description_2 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> relatingReference_3 = RelatingReference.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // As an add-on, the relationship in the target points only at the hook, replacing
                // the source's related objects.
                Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_4 = new(DataEntry.Value, new ReadOnlyCollection<IfcId>(new[] { hookId }));

                // Spawn reuses an identical relationship if one exists, so repeated add-on copies
                // do not duplicate it.
                var x = IfcExternalReferenceRelationship.Spawn(target, name_1, description_2, relatingReference_3, relatedResourceObjects_4);
                map.Add(IfcId, x.IfcId);

                // Records the relationship as an add-on of the hook in the target map, creating
                // the list on first use.
                if (targetAddOns.TryGetValue(hookId, out var list))
                    list.Add(x.IfcId);
                else
                    targetAddOns.Add(hookId, new List<IfcId> { x.IfcId });
            }
        }

        /// <inheritdoc/>
        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <inheritdoc/>
        public override bool SameContent(IIfcBase item)
        {
            // The related objects compare as a set, so order and position do not matter.
            if (item is IfcExternalReferenceRelationship x)
                return Name == x.Name && Description == x.Description && RelatingReference == x.RelatingReference && RelatedResourceObjects.ContentEqualsExpressSet(x.RelatedResourceObjects);

            return false;
        }

        // Private
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingReference_3, Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_4)
        {
            Obtevia.Crc32 contentHash = new();
            contentHash.Add(name_1);
            contentHash.Add(description_2);
            contentHash.Add(relatingReference_3);
            // Added as a set so element order does not change the hash, consistent with
            // SameContent.
            contentHash.AddExpressSet(relatedResourceObjects_4);
            return contentHash.Inverse;
        }

        /// <inheritdoc/>
        /// <remarks>
        /// Add <see cref="RelatedResourceObjects"/> as add-ons.
        /// </remarks>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // Every non-null related object acts as a hook this relationship is attached to.
            if (RelatedResourceObjects.Data == DataEntry.Value && RelatedResourceObjects.Value != null)
                return RelatedResourceObjects.Value.Where(id => !id.IsNull);

            return Enumerable.Empty<IfcId>();
        }

        /// <inheritdoc/>
        /// <remarks>
        /// Crc contains result of <see cref="IfcBase.DeepHash"/> for all items in
        /// <see cref="RelatedResourceObjects"/> (if parameter callAsAddOn is false).
        /// </remarks>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc = new();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, RelatingReference, addOns);

            // When hashed as an add-on of one of its related objects, those objects are left out,
            // which avoids recursing back into the hook.
            if (!callAsAddOn)
                crc.AddDeepHashExpressSet(Database, RelatedResourceObjects, addOns);

            // Also include add-ons pointing to _this_ to make sure _this_ gets unique crc
            List<IfcId> x = addOns is not null && addOns.TryGetValue(IfcId, out List<IfcId> t) ? t : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, x, addOns, true));

            return crc.Inverse;
        }

        /// <inheritdoc/>
        /// <remarks>
        /// Somewhat inefficient but correct way of comparing add-ons. They may refer to one another in a rich
        /// fashion. To compare deep equality, they would in a sense need to be topologically sorted (the whole
        /// lot -- including their add-ons). That is a relatively expensive operation, so until proven that this
        /// is a bottle-neck, the current comparison will be used.
        /// </remarks>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
                return false;

            if (item is not IfcExternalReferenceRelationship x)
                return false;

            if (!Database.DeepEquals(Name, thisAddOns, x.Database, x.Name, itemAddOns))
                return false;

            if (!Database.DeepEquals(Description, thisAddOns, x.Database, x.Description, itemAddOns))
                return false;

            if (!Database.DeepEquals(RelatingReference, thisAddOns, x.Database, x.RelatingReference, itemAddOns))
                return false;

            // Related objects are skipped when compared as an add-on, matching DeepHash so equal
            // entries hash alike.
            if (!callAsAddOn && !Database.DeepEqualsExpressSet(RelatedResourceObjects, thisAddOns, x.Database, x.RelatedResourceObjects, itemAddOns))
                return false;

            // Also include add-ons pointing to _this_ to make sure _this_ point to "same" _this_
            List<IfcId> t = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out List<IfcId> u) ? u : null;
            List<IfcId> s = itemAddOns is not null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> v) ? v : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, t, thisAddOns, x.Database, s, itemAddOns, true);
        }
    }
}
