using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// <para>
    /// IfcExternallyDefinedTextFont defines a reference to a font defined using other than STEP specified means. The
    /// location for information about the definition of the font can be provided. The identification of the font can
    /// also be specified. The font could also be named. The reference definition includes a Location of the font within
    /// the external source.
    /// </para>
    /// <para>
    /// NOTE It should be noted that no information on any decorations and styles of the font is provided. This must
    /// either be included in the identification or name, where the provided attributes are SET, if computer interpretable
    /// information is required.
    /// </para>
    /// <para>
    /// Express definition:
    /// <code>
    /// ENTITY IfcExternallyDefinedTextFont
    ///   SUBTYPE OF (IfcExternalReference);
    /// END_ENTITY;
    /// </code>
    /// </para>
    /// </summary>
    public sealed class IfcExternallyDefinedTextFont : IfcExternalReference, IIfcTextFontSelect
    {
        /// <inheritdoc/>
        public override IfcClassId ClassId() => IfcClassId.IfcExternallyDefinedTextFont;

        /// <inheritdoc cref="IfcExternalReference(IfcDatabase, IfcId, Entry{IfcId}, Entry{IfcId}, Entry{IfcId}, uint)"/>
        /// <param name="location_1">
        /// See <see cref="IfcExternalReference.Location"/> for details.
        /// </param>
        /// <param name="identification_2">
        /// See <see cref="IfcExternalReference.Identification"/> for details.
        /// </param>
        /// <param name="name_3">
        /// See <see cref="IfcExternalReference.Name"/> for details.
        /// </param>
        public IfcExternallyDefinedTextFont
        (
            IfcDatabase database,
            IfcId id,
            Entry<IfcId> location_1,
            Entry<IfcId> identification_2,
            Entry<IfcId> name_3
        )
            : this
            (
                database,
                id,
                location_1,
                identification_2,
                name_3,
                ComputeContentHash(location_1, identification_2, name_3)
            )
        {
            // The public constructor registers the instance immediately; the private one does not,
            // so probe instances built with a null database never enter any database.
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash so callers that already computed it for a lookup do not hash
        /// twice; it never adds itself to the database.
        /// </summary>
        private IfcExternallyDefinedTextFont
        (
            IfcDatabase database,
            IfcId id,
            Entry<IfcId> location_1,
            Entry<IfcId> identification_2,
            Entry<IfcId> name_3,
            uint contentHash
        )
            : base
            (
                database: database,
                id: id,
                location_1: location_1,
                identification_2: identification_2,
                name_3: name_3,
                contentHash: contentHash
            )
        {
        }

        /// <inheritdoc cref="IfcExternalReference(IfcDatabase, IfcId, Entry{IfcId}, Entry{IfcId}, Entry{IfcId}, uint)" />
        /// <param name="location_1">
        /// See <see cref="IfcExternalReference.Location"/> for details.
        /// </param>
        /// <param name="identification_2">
        /// See <see cref="IfcExternalReference.Identification"/> for details.
        /// </param>
        /// <param name="name_3">
        /// See <see cref="IfcExternalReference.Name"/> for details.
        /// </param>
        /// <returns>Either existing (i.e. spawned) instance or a newly created instance (added to database).</returns>
        public static IfcExternallyDefinedTextFont Spawn
        (
            IfcDatabase db,
            Entry<IfcId> location_1,
            Entry<IfcId> identification_2,
            Entry<IfcId> name_3
        )
        {
            // The hash covers only the three attribute entries, so two fonts with equal Location,
            // Identification and Name always hash alike.
            uint contentHash = ComputeContentHash(location_1, identification_2, name_3);
            // A throwaway probe built with no database and a null id is used only as the lookup
            // key; the private constructor keeps it out of every database.
            var ids = db.ExistingIfcId(new IfcExternallyDefinedTextFont(null, IfcId.Null, location_1, identification_2, name_3, contentHash));
            // When several identical entries exist, the one with the smallest id is returned, so
            // repeated calls resolve to the same instance.
            if (ids != null)
                return (IfcExternallyDefinedTextFont)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));

            // New ids are one past the current maximum, e.g. a maximum of 41 gives 42; this
            // assumes no other writer adds entries between the read and the insert.
            var x = new IfcExternallyDefinedTextFont
            (
                database: db,
                id: new IfcId(db.MaxIfcId() + 1),
                location_1: location_1,
                identification_2: identification_2,
                name_3: name_3,
                contentHash: contentHash
            );

            // Explicit registration is needed because the private constructor does not add the
            // instance.
            x.AddToDatabase();
            return x;
        }

        /// <summary>
        /// Conversion from IFC-string representation to an <see cref="IfcBase"/> instance.<br/>
        /// If successful (first entry in returned <see cref="ValueTuple"/> is true) the parsed instance will be added to the
        /// database specified as parameter to this function.
        /// </summary>
        /// <param name="database">
        /// Database that the returned <see cref="IfcExternallyDefinedTextFont"/> will referene all IFC entities inside
        /// (<see cref="IfcBase.Database"/>).
        /// </param>
        /// <inheritdoc cref="IfcExternalReference(IfcDatabase, IfcId, Entry{IfcId}, Entry{IfcId}, Entry{IfcId}, uint)"/>
        public static (bool, IfcBase) TryExternallyDefinedTextFontFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            string str;
            bool success = true;

            // A missing trailing field is read as "$", so a short attribute list yields unset
            // entries rather than an index error.
            str = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> location_1))
            {
                // Parsing goes on after a failure so every bad field is reported, and the instance
                // is still built and added with a null entry in place of each failed field.
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcExternallyDefinedTextFont {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                location_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> identification_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcExternallyDefinedTextFont {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                identification_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcExternallyDefinedTextFont {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The instance is constructed, and so added to the database, even when success is
            // false.
            return (success, new IfcExternallyDefinedTextFont(database, id, location_1, identification_2, name_3));
        }

        /// <summary>
        /// A string representation of the instance in a form that may be part of an IFC-file.<br/>
        /// Instance actual type is part of the string.<br/>
        /// For verbose details see constructor
        /// <see cref="IfcExternallyDefinedTextFont.IfcExternallyDefinedTextFont(IfcDatabase, IfcId, Entry{IfcId}, Entry{IfcId}, Entry{IfcId})"/>.
        /// </summary>
        /// <inheritdoc cref="IfcExternalReference.ToString()" />
        public override string ToString() => $"{ImportIO.ToIfcString(IfcId)}= IFCEXTERNALLYDEFINEDTEXTFONT({ImportIO.SelectToIfcString(Location, Database)},{ImportIO.SelectToIfcString(Identification, Database)},{ImportIO.SelectToIfcString(Name, Database)});";

        /// <inheritdoc/>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <inheritdoc/>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The id and every referenced id are remapped through the map so the copy points at
            // entries in the other database.
            IfcId xId = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> xLocation_1 = ImportExtensions.IfcIdCopy(Location, map);
            Entry<IfcId> xIdentification_2 = ImportExtensions.IfcIdCopy(Identification, map);
            Entry<IfcId> xName_3 = ImportExtensions.IfcIdCopy(Name, map);
            // The public constructor adds the copy to the other database, so the result is not
            // needed here.
            new IfcExternallyDefinedTextFont(database: other, id: xId, location_1: xLocation_1, identification_2: xIdentification_2, name_3: xName_3);
        }

        /// <inheritdoc cref="IfcBase.SpawnDeepCopyTo"/>
        /// <remarks>
        /// Post-conditions for function, otherwise equivalent with base function.
        /// <code>
        /// NEW[0].IfcClassId() == IfcClassId.IfcExternallyDefinedTextFont;
        /// </code>
        /// </remarks>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Already mapped entries are skipped, which keeps shared references from being copied
            // twice and ends recursion through cycles.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced entries are spawned into the target first so the hash and the lookup
                // use target ids.
                Entry<IfcId> location_1 = Location.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> identification_2 = Identification.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                uint contentHash = ComputeContentHash(location_1, identification_2, name_3);

                // Search for existing
                var ids = target.ExistingIfcId(new IfcExternallyDefinedTextFont(null, IfcId.Null, location_1, identification_2, name_3, contentHash));
                // Equal content hash and equal attributes are not enough; a candidate is reused
                // only if it is also deep equal, including add-ons.
                if (ids != null)
                {
                    // Candidates are tried in ascending id order so the lowest matching id is
                    // chosen consistently.
                    foreach (var xId in ids.OrderBy(x => x.Id))
                    {
                        var x = (IfcExternallyDefinedTextFont)target.GetObject(xId);
                        if (DeepEquals(thisAddOns, x, targetAddOns, false))
                        {
                            // Recording the match maps this entry onto an existing target entry,
                            // and no add-ons are copied in that case.
                            map.Add(IfcId, xId);
                            return;
                        }
                    }
                }

                var owner = new IfcExternallyDefinedTextFont
                (
                    database: target,
                    id: new IfcId(target.MaxIfcId() + 1),
                    location_1: location_1,
                    identification_2: identification_2,
                    name_3: name_3,
                    contentHash: contentHash
                );
                // The private constructor does not register the instance, so it is added
                // explicitly.
                owner.AddToDatabase();

                // The mapping is stored before add-ons are copied so that add-ons referring back
                // to this entry find its target id.
                map.Add(IfcId, owner.IfcId);
                // Add-on ids that no longer resolve to an object are skipped.
                if (thisAddOns.TryGetValue(IfcId, out var addOnsIds) && addOnsIds != null)
                    foreach (var k in addOnsIds.Select(id => Database.GetObject(id)).Where(x => x != null))
                        k.SpawnAddOnTo(map: map, thisAddOns: thisAddOns, target: target, targetAddOns: targetAddOns, hookId: owner.IfcId);
            }
        }

        /// <inheritdoc/>
        /// <remarks>
        /// Pre-conditions for function to make sense:
        /// <code>
        /// HOOK.IfcClassId() == IfcClassId.IfcExternallyDefinedTextFont;
        /// </code>
        /// </remarks>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

        /// <inheritdoc/>
        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <inheritdoc/>
        public override bool SameContent(IIfcBase item)
        {
            // Comparison is by attribute entries only, not by id or database.
            if (item is IfcExternallyDefinedTextFont x)
                return Location == x.Location && Identification == x.Identification && Name == x.Name;

            return false;
        }

        // Private
        private static uint ComputeContentHash(Entry<IfcId> location_1, Entry<IfcId> identification_2, Entry<IfcId> name_3)
        {
            // The same three fields in the same order as SameContent; changing either without the
            // other breaks duplicate detection.
            Obtevia.Crc32 contentHash = new();
            contentHash.Add(location_1);
            contentHash.Add(identification_2);
            contentHash.Add(name_3);
            return contentHash.Inverse;
        }

        /// <inheritdoc/>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <inheritdoc/>
        /// <remarks>Add-ons to referenced entities are included.</remarks>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Unlike the content hash, this folds in the deep hashes of referenced entries, so
            // equal ids in different databases can still hash differently.
            Obtevia.Crc32 crc = new();
            crc.AddDeepHash(Database, Location, addOns);
            crc.AddDeepHash(Database, Identification, addOns);
            crc.AddDeepHash(Database, Name, addOns);

            // Add-ons attached to this entry are part of the hash; a null map or no entry
            // contributes an empty set.
            List<IfcId> x = addOns is not null && addOns.TryGetValue(IfcId, out List<IfcId> t) ? t : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, x, addOns, true));

            return crc.Inverse;
        }

        /// <inheritdoc/>
        /// <remarks>Add-ons to referenced entities are included.</remarks>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Fields are compared across the two databases by deep content, not by raw id.
            if (item is null)
                return false;

            if (item is not IfcExternallyDefinedTextFont x)
                return false;

            if (!Database.DeepEquals(Location, thisAddOns, x.Database, x.Location, itemAddOns))
                return false;

            if (!Database.DeepEquals(Identification, thisAddOns, x.Database, x.Identification, itemAddOns))
                return false;

            if (!Database.DeepEquals(Name, thisAddOns, x.Database, x.Name, itemAddOns))
                return false;

            // Add-ons of both sides are compared as unordered sets, each looked up by its own id
            // in its own map.
            List<IfcId> t = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out List<IfcId> u) ? u : null;
            List<IfcId> s = itemAddOns is not null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> v) ? v : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, t, thisAddOns, x.Database, s, itemAddOns, true);
        }
    }
}
