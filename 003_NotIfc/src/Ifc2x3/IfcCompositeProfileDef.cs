/*
 * Holds a composite profile record, a collection of profile ids plus a profile type, name and
 * label, inside an IfcDatabase. Objects are created three ways: Spawn reuses a record with equal
 * content or appends a new one, the string factory parses a record's attribute strings, and
 * AddCopyTo rebuilds the record in another database with remapped ids. Each constructor fixes a
 * content hash from the field values, and that hash is built from the same fields SameContent
 * compares. DeepHash and DeepEquals carry that comparison through referenced objects and add-ons,
 * and ToString writes fields in the order the factory reads them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcCompositeProfileDef : IfcProfileDef
    {
        /// <summary>
        /// Profile ids of this entity. ReferencedIfcIds reports its non-null entries only when Data
        /// is Value, and both SameContent and the content hash treat it with the Express set
        /// helpers.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> Profiles;
        public readonly Entry<IfcId> Label;
        
        public override IfcClassId ClassId() { return IfcClassId.IfcCompositeProfileDef; }

        // constructor with hash
        public IfcCompositeProfileDef(
            IfcDatabase database,
            IfcId id,
            Entry<IfcProfileTypeEnum> profileType_1,
            Entry<IfcId> profileName_2,
            Entry<ReadOnlyCollection<IfcId>> profiles_3,
            Entry<IfcId> label_4)
            : this(database, id, profileType_1, profileName_2, profiles_3, label_4,
                ComputeContentHash(profileType_1, profileName_2, profiles_3, label_4))
        { AddToDatabase(); }
        /// <summary>
        /// Takes a precomputed hash and does not register the object. This lets Spawn build an
        /// unregistered probe with a null database to search for equal content, and register a real
        /// object only when nothing matches.
        /// </summary>
        private IfcCompositeProfileDef(
            IfcDatabase database,
            IfcId id,
            Entry<IfcProfileTypeEnum> profileType_1,
            Entry<IfcId> profileName_2,
            Entry<ReadOnlyCollection<IfcId>> profiles_3,
            Entry<IfcId> label_4,
            uint contentHash)
            : base(database, id, profileType_1, profileName_2, contentHash)
        {
            Profiles = profiles_3;
            Label = label_4;
        }
        #region Spawn

        /// <summary>
        /// Returns an existing record with equal content instead of adding a duplicate. When
        /// several records match, the one with the smallest id is returned, so repeated calls give
        /// the same object. Otherwise the new record gets id MaxIfcId()+1; for example, if the
        /// highest id is 40, the new record gets 41.
        /// </summary>
        public static IfcCompositeProfileDef Spawn(
            IfcDatabase db,
            Entry<IfcProfileTypeEnum> profileType_1,
            Entry<IfcId> profileName_2,
            Entry<ReadOnlyCollection<IfcId>> profiles_3,
            Entry<IfcId> label_4)
        {
            // The hash is computed once and passed both to the search probe and to the new object,
            // so the two cannot disagree.
            uint hash = ComputeContentHash(
                profileType_1,
                profileName_2,
                profiles_3,
                label_4);
            // search
            var found = db.ExistingIfcId(
                new IfcCompositeProfileDef(
                    null, IfcId.Null,
                    profileType_1,
                    profileName_2,
                    profiles_3,
                    label_4,
                    hash));
            if (found != null)
            {
                return (IfcCompositeProfileDef)db.GetObject(
                    new IfcId(found.Select(x => x.Id).Min()));
            }
            // construct
            var n = new IfcCompositeProfileDef(
                db, new IfcId(db.MaxIfcId() + 1),
                profileType_1,
                profileName_2,
                profiles_3,
                label_4,
                hash);
            // The private constructor does not register the object, so this explicit call is what
            // puts the new record in the database.
            n.AddToDatabase();
            return n;
        }

        // factory method
        public static (bool success, IfcBase item) TryCompositeProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        { bool success = true; string s = (0 < data.Count ? data[0] : "$");
            // A missing attribute slot is read as "$". When a field fails to parse, it is
            // reported, replaced by a null entry and success is cleared, but parsing goes on with
            // the next field.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcProfileTypeEnum> profileType_1))
            { success = false;
                Messages.Handle(Messages.Type.Error, "IfcCompositeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcProfileTypeEnum> from " + s);
                profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
            }
            s = (1 < data.Count ? data[1] : "$");
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> profileName_2))
            { success = false;
                Messages.Handle(Messages.Type.Error, "IfcCompositeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (2 < data.Count ? data[2] : "$");
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> profiles_3))
            { success = false;
                Messages.Handle(Messages.Type.Error, "IfcCompositeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                profiles_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = (3 < data.Count ? data[3] : "$");
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> label_4))
            { success = false;
                Messages.Handle(Messages.Type.Error, "IfcCompositeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                label_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The object is always built, even after failures, and the public constructor
            // registers it in the database under the caller's id.
            return (success, new IfcCompositeProfileDef(database, id, profileType_1, profileName_2, profiles_3, label_4)); }
        #endregion

        #region ToString
        public override string ToString()
        {
            // The field order must match the parse order in the factory, or a round trip would
            // shift fields. Name and label are written with the database so their select form can
            // be resolved.
            return ImportIO.ToIfcString(IfcId) + "= IFCCOMPOSITEPROFILEDEF("
            + ImportIO.ToIfcString(ProfileType)
            + ","
            + ImportIO.SelectToIfcString(ProfileName, Database)
            + ","
            + ImportIO.ToIfcString(Profiles)
            + ","
            + ImportIO.SelectToIfcString(Label, Database)
            + ");";
        }
        #endregion

        #region Base

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var x in base.ReferencedIfcIds()) yield return x;
            // The list is only read when it holds a value, so null or unset entries add no ids.
            if (Profiles.Data == DataEntry.Value
                && Profiles.Value != null)
            {
                // Null ids inside the list are skipped.
                foreach (var id in Profiles.Value.Where(id => !id.IsNull)) yield return id;
            }
            if (Label.Data == DataEntry.Value)
            {
                var id = Label.Value;
                if (!id.IsNull) yield return Label.Value;
            }
            yield break;
        }

        /// <summary>
        /// make a copy of this entity in another database
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each id is mapped through map. ProfileType is passed on unchanged because it is an
            // enum and holds no ids.
            var this_ = SharedExtensions.IfcIdCopy(IfcId, map);
            var profileName_2 = ImportExtensions.IfcIdCopy(ProfileName, map);
            var profiles_3 = ImportExtensions.IfcIdCopy(Profiles, map);
            var label_4 = ImportExtensions.IfcIdCopy(Label, map);
            // The object is not returned: the public constructor registers it in other.
            new IfcCompositeProfileDef(
                other,
                this_,
                ProfileType,
                profileName_2,
                profiles_3,
                label_4);
        }
        #endregion

        #region ISameContent

        /// <summary>
        /// true if the data is the same, independent of the id
        /// </summary>
        public override bool SameData(IIfcBase item)
        { return SameContent(item); }

        /// <summary>
        /// SameData delegates here, so two records with different ids but equal fields count as the
        /// same.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            var a = item as IfcCompositeProfileDef;
            if (a == null) return false;
            if (ProfileType != a.ProfileType) return false;
            if (ProfileName != a.ProfileName) return false;
            // Profiles uses the Express set comparison, matching AddExpressSet in the content
            // hash.
            if (!ImportExtensions.ContentEqualsExpressSet(Profiles, a.Profiles)) return false;
            if (Label != a.Label) return false;
            return true;
        }

        /// <summary>
        /// return a hash for the data
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcProfileTypeEnum> profileType_1,
            Entry<IfcId> profileName_2,
            Entry<ReadOnlyCollection<IfcId>> profiles_3,
            Entry<IfcId> label_4)
        {
            var hash = new Crc32();
            // The Data byte is added first so that null and set entries hash differently. The
            // value byte is added only when Data is Value, so a placeholder in an unset entry does
            // not change the hash.
            hash.Add((byte)profileType_1.Data);
            if (profileType_1.Data == DataEntry.Value) hash.Add((byte)profileType_1.Value);
            ImportIO.Add(hash, profileName_2);
            ImportExtensions.AddExpressSet(hash, profiles_3);
            ImportIO.Add(hash, label_4);
            return hash.Inverse;
        }
        #endregion

        #region Deep

        /// <summary>
        /// IfcId's this entity already is an add-on to
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // Returns nothing: this entity is never an add-on to another.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// a hash for this item computed increclusive all that this item may reference
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Adds the same fields in the same order as DeepEquals compares them, but resolves
            // referenced ids through Database, so the hash covers the referenced objects rather
            // than the raw ids.
            var builder = new Crc32();
            builder.Add((byte)ProfileType.Data);
            if (ProfileType.Data == DataEntry.Value) builder.Add((byte)ProfileType.Value);
            ImportDeepComparison.AddDeepHash(builder, Database, ProfileName, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(builder, Database, Profiles, addOns);
            ImportDeepComparison.AddDeepHash(builder, Database, Label, addOns);
            
            // compute hash of add-ons
            var thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> o)
                ? o : null);
            // Folds in the add-ons listed for this id. If addOns is null or has no entry for the
            // id, null is passed.
            builder.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return builder.Inverse;
        }

        /// <summary>
        /// true if the object this and all objects they reference are equal to the objects in item
        /// (independent of their ids)
        /// </summary>
        /// <remarks>
        /// add_ons: describes for each item, which items are add-ons to it
        /// if the items are equal, its objects can be equal
        /// </remarks>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Mirrors DeepHash field by field, comparing referenced objects across the two
            // databases and then the add-on lists of both ids.
            if (item == null) return false;
            var a = item as IfcCompositeProfileDef;
            if (a == null) return false;
            if (ProfileType != a.ProfileType) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ProfileName, thisAddOns, a.Database, a.ProfileName, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Profiles, thisAddOns, a.Database, a.Profiles, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Label, thisAddOns, a.Database, a.Label, itemAddOns)) return false;

            // compare add-ons
            var thisAddOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> o)
                ? o : null);
            var itemAddOn = (itemAddOns != null && itemAddOns.TryGetValue(a.IfcId, out List<IfcId> p)
                ? p : null);
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns,
                a.Database, itemAddOn, itemAddOns, true);
        }
        #endregion
    }
}
