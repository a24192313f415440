using Obtevia;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Entity that places an item relative to another placement. Both references are stored as
    /// entries so either may be unset, and the content hash is fixed at construction because the
    /// fields are readonly.
    /// </summary>
    [SuppressMessage("Minor Code Smell", "S101:Types should be named in PascalCase", Justification = "Generated according to IFC naming convention")]
    [SuppressMessage("Usage", "CA1816:Dispose methods should call SuppressFinalize", Justification = "Immutable dispose must not suppress finalize, since even thought items are dublicated and removed, object handles keep holding the original object.")]
    public sealed class IfcLocalPlacement : IfcObjectPlacement
    {
        /// <summary>Imported from <see href="http://www.steptools.com/support/stdev_docs/express/ifc2x3/html/entities/IfcLocalPlacement.htm"/></summary>
        public readonly Entry<IfcId> PlacementRelTo;

        /// <summary>Imported from <see href="http://www.steptools.com/support/stdev_docs/express/ifc2x3/html/entities/IfcLocalPlacement.htm"/></summary>
        public readonly Entry<IfcId> RelativePlacement;

        /// <inheritdoc/>
        public override IfcClassId ClassId()
        {
            // Identifies the concrete entity type so lookups and comparisons can tell it apart
            // from other placements.
            return IfcClassId.IfcLocalPlacement;
        }

        /// <summary>Construct a new <see cref="IfcLocalPlacement"/> in given <paramref name="database"/>. </summary>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public IfcLocalPlacement(IfcDatabase database, IfcId id, Entry<IfcId> placementRelTo_1, Entry<IfcId> relativePlacement_2)
            : this(database, id, placementRelTo_1, relativePlacement_2, ComputeContentHash(placementRelTo_1, relativePlacement_2))
        {
            // The public constructor always registers the new item, so creating one for a lookup
            // must go through the private constructor instead.
            AddToDatabase();
        }

        /// <summary>Private constructor bypassing database</summary>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        private IfcLocalPlacement(IfcDatabase database, IfcId id, Entry<IfcId> placementRelTo_1, Entry<IfcId> relativePlacement_2, uint contentHash)
            : base(database, id, contentHash)
        {
            // Fields are assigned only here; the content hash passed to the base was computed from
            // these same two values, so they must stay in step.
            PlacementRelTo = placementRelTo_1;
            RelativePlacement = relativePlacement_2;
        }

        /// <summary>
        /// Spawn new <see cref="IfcLocalPlacement"/> into the given <paramref name="db"/>
        /// reusing an existing item if possible.
        /// </summary>
        /// <param name="db">Database this instance belongs to</param>
        /// <param name="placementRelTo_1">The IfcObjectPlacement that provides the relative placement by its local coordinate system.</param>
        /// <param name="relativePlacement_2">Placement of the object relative to the location of the object placement, given by the coordinate system.</param>
        /// <returns>New or reused instance</returns>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public static IfcLocalPlacement Spawn(IfcDatabase db, Entry<IfcId> placementRelTo_1, Entry<IfcId> relativePlacement_2)
        {
            // The hash is computed once and shared by the lookup probe and the new item, so both
            // agree on content identity.
            var hash = ComputeContentHash(placementRelTo_1, relativePlacement_2);
            // A probe with no database and a null id, used only to search for an equal item
            // without registering it.
            var lkUp = new IfcLocalPlacement(null, IfcId.Null, placementRelTo_1, relativePlacement_2, hash);
            // A null result means no item with the same content exists yet.
            var match = db.ExistingIfcId(lkUp);
            if (match != null)
            {
                // When several items share the content, the one with the smallest id is returned,
                // so repeated calls give the same instance.
                return (IfcLocalPlacement)db.GetObject(new IfcId((match.Select(x => x.Id).Min())));
            }

            // The new id is one past the current maximum, e.g. 41 when the highest id is 40, so it
            // never collides with an existing item.
            var item = new IfcLocalPlacement(db, new IfcId(db.MaxIfcId() + 1), placementRelTo_1, relativePlacement_2, hash);
            // Registration happens only after the item is fully built, because the private
            // constructor does not register it.
            item.AddToDatabase();
            return item;
        }

        /// <summary>
        /// Try create <see cref="IfcLocalPlacement"/> <see cref="IfcBase"/> from given strings. 
        /// The strings are assumed to have been parsed from an IFC file using P21Decode::ExpressReader.
        /// </summary>
        /// <param name="database">Database this instance belongs to</param>
        /// <param name="id">Id to define the items id within its database</param>
        /// <param name="c">Globally unique id for item</param>
        /// <param name="data">Strings to parse. They are usually a result of using IfcHeaderLookUp::getP21Lines()</param>
        /// <returns>true and new object if parsing without error. false and default object if parsing detects an error. Caller is responsible for deleting Object (if not null).</returns>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public static (bool, IfcBase) TryLocalPlacementFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            // Parsing goes on after an error so every bad field is reported, and the item is still
            // created with null entries in their place.
            var ok = true;

            string dataString_1;
            // A missing field is read as "$", the unset marker, so a short list leaves trailing
            // attributes unset instead of failing.
            dataString_1 = (0 < data.Count ? data[0] : "$");
            if (!ImportIO.TryFromIfcString(dataString_1, out Entry<IfcId> placementRelTo_1))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcLocalPlacement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString_1);
                placementRelTo_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            string dataString_2;
            dataString_2 = (1 < data.Count ? data[1] : "$");
            // The second attribute is a select type, so it is parsed with the database to resolve
            // which type the reference holds.
            if (!ImportIO.TrySelectFromIfcString(dataString_2, database, out Entry<IfcId> relativePlacement_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcLocalPlacement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + dataString_2);
                relativePlacement_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // The object is built and registered even when ok is false; the caller decides what to
            // do with a partly parsed item.
            var obj = new IfcLocalPlacement(database, id, placementRelTo_1, relativePlacement_2);
            return (ok, obj);
        }

        /// <summary>Ifc syntax for this instance.</summary>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public override string ToString()
        {
            // Writes the entity as a single text line, attributes in the same order they are
            // parsed.
            var txt = ImportIO.ToIfcString(this.IfcId) + "= IFCLOCALPLACEMENT(";
            txt += ImportIO.ToIfcString(PlacementRelTo) + ",";
            txt += ImportIO.SelectToIfcString(RelativePlacement, Database) + ");";
            return txt;
        }

        /// <summary>Enumerate <see cref="IfcId"/> used as reference by this instance.</summary>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Only set, non-null references are reported, so unset or derived attributes add no
            // edges to the reference graph.
            if (PlacementRelTo.Data == DataEntry.Value && !PlacementRelTo.Value.IsNull)
            {
                yield return PlacementRelTo.Value;
            }

            if (RelativePlacement.Data == DataEntry.Value && !RelativePlacement.Value.IsNull)
            {
                yield return RelativePlacement.Value;
            }

        }

        /// <summary>Add a copy of this into other database using map to exchange <see cref="IfcId"/> used as reference.</summary>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Ids are remapped through the map so references point at their counterparts in the
            // other database.
            var new_IfcId = SharedExtensions.IfcIdCopy(this.IfcId, map);
            var new_PlacementRelTo = PlacementRelTo.IfcIdCopy(map);
            var new_RelativePlacement = RelativePlacement.IfcIdCopy(map);

            // The result is discarded because the public constructor adds the copy to the other
            // database itself.
            new IfcLocalPlacement(other, new_IfcId, new_PlacementRelTo, new_RelativePlacement);
        }

        /// <inheritdoc/>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <inheritdoc/>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public override bool SameContent(IIfcBase item)
        {
            // Shallow comparison: references are compared as ids, not by the content of what they
            // point to.
            if (item == null) return false;
            var obj = item as IfcLocalPlacement;
            if (obj == null) return false;
            if (PlacementRelTo != obj.PlacementRelTo) return false;
            if (RelativePlacement != obj.RelativePlacement) return false;
            return true;
        }

        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        private static uint ComputeContentHash(Entry<IfcId> placementRelTo_1, Entry<IfcId> relativePlacement_2)
        {
            // Attribute order in the hash must match the constructor order, or equal content would
            // hash differently.
            var iFC_Crc32 = new Crc32();
            ImportIO.Add(iFC_Crc32, placementRelTo_1);
            ImportIO.Add(iFC_Crc32, relativePlacement_2);
            return iFC_Crc32.Inverse;
        }

        /// <inheritdoc/>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <inheritdoc/>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            // Referenced items are hashed by content, so copies with different ids but equal
            // structure hash alike.
            ImportDeepComparison.AddDeepHash(crc, Database, PlacementRelTo, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, RelativePlacement, addOns);
            List<IfcId> addOn = null;
            // The add-on list is null when the dictionary is absent or has no entry for this id.
            if (addOns != null) addOns.TryGetValue(IfcId, out addOn);
            // Items that attach to this one are folded into the hash so they take part in the deep
            // identity.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
            return crc.Inverse;
        }

        /// <inheritdoc/>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var obj = item as IfcLocalPlacement;
            if (obj == null) return false;
            // References are followed into each item's own database, so the two sides may come
            // from different models.
            if (!ImportDeepComparison.DeepEquals(Database, PlacementRelTo, thisAddOns, obj.Database, obj.PlacementRelTo, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RelativePlacement, thisAddOns, obj.Database, obj.RelativePlacement, itemAddOns)) return false;
            List<IfcId> thisAddOn = null;
            if (thisAddOns != null) thisAddOns.TryGetValue(IfcId, out thisAddOn);
            List<IfcId> itemAddOn = null;
            if (itemAddOns != null) itemAddOns.TryGetValue(obj.IfcId, out itemAddOn);
            // The final result also requires the attached add-on items of both sides to match.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, obj.Database, itemAddOn, itemAddOns, true);
        }


    } // End of class IfcLocalPlacement

} // End of namespace NotIfc.Ifc2x3
