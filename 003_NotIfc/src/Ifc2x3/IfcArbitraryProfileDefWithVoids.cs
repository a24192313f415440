/*
 * Represents an IFC2x3 closed profile with holes: it extends the closed-profile base with a
 * collection of inner curve ids. Each instance is stored in an IfcDatabase and is made by parsing
 * positional attribute strings, by Spawn (which reuses an existing object with equal content), or
 * by AddCopyTo into another database with remapped ids. A content hash over profile type, name,
 * outer curve and inner curves is computed once and passed to the private constructor. SameContent
 * compares attributes directly, with inner curves compared as an express set. DeepHash and
 * DeepEquals follow every referenced id through the database and also include the add-on ids
 * listed for the object.
 */
using NotIfc;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    // IfcArbitraryProfileDefWithVoids 
    public sealed class IfcArbitraryProfileDefWithVoids : IfcArbitraryClosedProfileDef
    {
        
        /// <summary>
        /// Ids of the void curves; the collection itself may be null even when Data is Value, and
        /// ReferencedIfcIds guards against that.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> InnerCurves;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcArbitraryProfileDefWithVoids;
        }

        /// <summary>
        /// Registers the object through AddToDatabase, so constructing with a database adds the
        /// object to it.
        /// </summary>
        public IfcArbitraryProfileDefWithVoids(IfcDatabase database, IfcId id,
            Entry<IfcProfileTypeEnum> profileType_1, 
            Entry<IfcId> profileName_2, 
            Entry<IfcId> outerCurve_3, 
            Entry<ReadOnlyCollection<IfcId>> innerCurves_4)
            : this(database, id, 
            profileType_1, 
            profileName_2, 
            outerCurve_3, 
            innerCurves_4, 
            ComputeContentHash(profileType_1, profileName_2, outerCurve_3, innerCurves_4))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register, which allows Spawn to build an unregistered probe with a null
        /// database and id.
        /// </summary>
        private IfcArbitraryProfileDefWithVoids(IfcDatabase database, IfcId id,
            Entry<IfcProfileTypeEnum> profileType_1,
            Entry<IfcId> profileName_2,
            Entry<IfcId> outerCurve_3,
            Entry<ReadOnlyCollection<IfcId>> innerCurves_4,
            uint contentHash)
            : base(database, id,
            profileType_1, 
            profileName_2, 
            outerCurve_3,
            contentHash)
        {
            InnerCurves = innerCurves_4;
        }

        public static IfcArbitraryProfileDefWithVoids Spawn(
            IfcDatabase db,
            Entry<IfcProfileTypeEnum> profileType_1, 
            Entry<IfcId> profileName_2, 
            Entry<IfcId> outerCurve_3, 
            Entry<ReadOnlyCollection<IfcId>> innerCurves_4)
        {
            var hash = ComputeContentHash(profileType_1, profileName_2, outerCurve_3, innerCurves_4);
            // The probe serves only the content lookup; a null result means no stored object
            // matches.
            var guids = db.ExistingIfcId(new IfcArbitraryProfileDefWithVoids(null, IfcId.Null, profileType_1, profileName_2, outerCurve_3, innerCurves_4, hash));
            if (guids != null)
            {
                // Among several matches the smallest id wins, so repeated Spawn calls give the
                // same object.
                return (IfcArbitraryProfileDefWithVoids)db.GetObject(new IfcId(guids.Select(x=> x.Id).Min()));
            }
            // Takes the id one past the current maximum (for example, 100 gives 101) and then
            // registers explicitly, because this constructor does not.
            var result = new IfcArbitraryProfileDefWithVoids(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, outerCurve_3, innerCurves_4, hash);
            result.AddToDatabase();
            return result;
        }
        /// <summary>
        /// Parses four positional strings, treating missing ones as "$". On failure it warns,
        /// substitutes a null entry, clears the success flag and still builds and registers the
        /// object.
        /// </summary>
        public static (bool, IfcBase) TryArbitraryProfileDefWithVoidsFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string entry;
            var succeed = true;
            entry = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(entry, out Entry<IfcProfileTypeEnum> profileType_1))
            {
                succeed = false;
                Messages.Handle(Messages.Type.Warning, $"IfcArbitraryProfileDefWithVoids {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcProfileTypeEnum> from {entry}");
                profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
            }
            entry = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(entry, out Entry<IfcId> profileName_2))
            {
                succeed = false;
                Messages.Handle(Messages.Type.Warning, $"IfcArbitraryProfileDefWithVoids {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {entry}");
                profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            entry = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(entry, out Entry<IfcId> outerCurve_3))
            {
                succeed = false;
                Messages.Handle(Messages.Type.Warning, $"IfcArbitraryProfileDefWithVoids {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {entry}");
                outerCurve_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            entry = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(entry, out Entry<ReadOnlyCollection<IfcId>> innerCurves_4))
            {
                succeed = false;
                Messages.Handle(Messages.Type.Warning, $"IfcArbitraryProfileDefWithVoids {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {entry}");
                // The fallback carries the shared empty id collection instead of null, so later
                // code that reads Value gets an empty sequence.
                innerCurves_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            return (succeed, new IfcArbitraryProfileDefWithVoids(database, id, 
                profileType_1, 
                profileName_2, 
                outerCurve_3, 
                innerCurves_4));
        }
        public override string ToString()
        {
            // Attributes are written in the same order the parser reads them: type, name, outer
            // curve, inner curves.
            return $"{ImportIO.ToIfcString(IfcId)}= IFCARBITRARYPROFILEDEFWITHVOIDS({ImportIO.ToIfcString(this.ProfileType)}," +
                $"{ImportIO.SelectToIfcString(ProfileName, Database)}," +
                $"{ImportIO.ToIfcString(OuterCurve)}," +
                $"{ImportIO.ToIfcString(InnerCurves)});";
        }
        /// <summary>
        /// Base references come first; null ids in the inner curves are skipped, so [#5, null, #7]
        /// yields #5 and #7.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
            {
                yield return id;
            }
            if (InnerCurves.Data == DataEntry.Value
                && InnerCurves.Value != null)
            {
                foreach (var id in InnerCurves.Value.Where(id => !id.IsNull))
                {
                    yield return id;
                }
            }
        }
        
        /// <summary>
        /// Every id-bearing attribute, including the whole inner-curve collection, is translated
        /// through map. The public constructor registers the copy in other, so newObject is not
        /// used afterwards.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newId = SharedExtensions.IfcIdCopy(this.IfcId, map);
            var newProfileName = ProfileName.IfcIdCopy(map);
            var newOuterCurve = OuterCurve.IfcIdCopy(map);
            var newInnerCurves = InnerCurves.IfcIdCopy(map);

            var newObject = new IfcArbitraryProfileDefWithVoids(
            other,  newId,
            this.ProfileType, 
            newProfileName, 
            newOuterCurve, 
            newInnerCurves);
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// No ClassId check is needed because the class is sealed, so the type pattern already
        /// means the exact type.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            return item is IfcArbitraryProfileDefWithVoids ifcT
            && ProfileType == ifcT.ProfileType
            && ProfileName == ifcT.ProfileName
            && OuterCurve == ifcT.OuterCurve
            && InnerCurves.ContentEqualsExpressSet(ifcT.InnerCurves);
        }

        /// <summary>
        /// Data is always hashed and the enum byte only when present. The inner curves go through
        /// AddExpressSet, matching the set-based comparison in SameContent, so objects judged equal
        /// there should hash alike.
        /// </summary>
        static uint ComputeContentHash(
            Entry<IfcProfileTypeEnum> profileType_1, 
            Entry<IfcId> profileName_2, 
            Entry<IfcId> outerCurve_3, 
            Entry<ReadOnlyCollection<IfcId>> innerCurves_4)
        {
            var crc = new Crc32();
            crc.Add((byte)profileType_1.Data);
            if (profileType_1.Data == DataEntry.Value)
                crc.Add((byte)profileType_1.Value);
            crc.Add(profileName_2);
            crc.Add(outerCurve_3);
            crc.AddExpressSet(innerCurves_4);
            return crc.Inverse;
        }
        
        /// <summary>
        /// Returns nothing because this entity is not attached to another object as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes referenced objects by their deep content, including each inner curve, and then
        /// the add-on set stored under this object's id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.Add((byte)ProfileType.Data);
            if (ProfileType.Data == DataEntry.Value)
                crc.Add((byte)ProfileType.Value);
            crc.AddDeepHash(Database, ProfileName, addOns);
            crc.AddDeepHash(Database, OuterCurve, addOns);
            crc.AddDeepHashExpressSet(Database, InnerCurves, addOns);
            // Missing addOns or no entry for this id yields null for the add-on set.
            var moreAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var moreAddOnsValue) ? moreAddOnsValue : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, moreAddOns, addOns, true));

            return crc.Inverse;
        }
        
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns,
            bool callAsAddOn)
        {
            // Cheap checks run first; the deep comparisons then resolve references in each side's
            // own database.
            if (item == null) return false;
            if (!(item is IfcArbitraryProfileDefWithVoids ifc)) return false;
            if (this.ProfileType != ifc.ProfileType) return false;
            if (!this.Database.DeepEquals(this.ProfileName, thisAddOns, ifc.Database, ifc.ProfileName, itemAddOns)) { return false; }
            if (!this.Database.DeepEquals(this.OuterCurve, thisAddOns, ifc.Database, ifc.OuterCurve, itemAddOns)) { return false; }
            // Inner curves are compared through DeepEqualsExpressSet, the set-based counterpart of
            // the single-reference DeepEquals calls above.
            if (!this.Database.DeepEqualsExpressSet(this.InnerCurves, thisAddOns, ifc.Database, ifc.InnerCurves, itemAddOns)) { return false; }

            // Each side's add-ons come from its own dictionary keyed by its own id, and a missing
            // entry becomes null for that side alone.
            var myMoreAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var myMoreAddOnsValue) ? myMoreAddOnsValue : null;
            var otherMoreAddOns = itemAddOns != null && itemAddOns.TryGetValue(ifc.IfcId, out var otherMoreAddOnsValue) ? otherMoreAddOnsValue : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, myMoreAddOns, thisAddOns, ifc.Database, otherMoreAddOns, itemAddOns, true);
        }
    }
}
