/*
 * Stores an IFC4 profile made of a profile type enum, a profile name reference and one outer curve
 * reference, kept in an IfcDatabase under a content hash of those three attributes. Like its
 * sibling entity types, it is built by parsing positional attribute strings, by Spawn with
 * lowest-id reuse of hash matches, or by copy methods that remap ids through a shared map. The
 * class is not sealed, so SameContent and DeepEquals also check ClassId to reject derived
 * instances. AddOnTo yields nothing and SpawnAddOnTo does nothing, so it never hangs from a hook,
 * yet its own add-ons are hashed, compared and spawned along with it.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    // IFC4 IfcArbitraryClosedProfileDef class implementation
    public class IfcArbitraryClosedProfileDef : IfcProfileDef
    {
        /// <summary>
        /// Virtual, so a derived type can report its own class id, which makes the checks in
        /// SameContent and DeepEquals reject it.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcArbitraryClosedProfileDef;

        /// <summary>
        /// <para><b>IFC Definition [net.sf.jsdai.schema.ifc4.IfcArbitraryClosedProfileDef]:</b></para>
        /// <para><b>OuterCurve:</b></para>
        /// <para>The bounding curve of the profile.</para>
        /// </summary>
        public readonly Entry<IfcId> OuterCurve;

        /// <summary>
        /// Computes the hash from the three attributes and registers the new instance under id in
        /// database.
        /// </summary>
        public IfcArbitraryClosedProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> outerCurve_3) : this(database, id, profileType_1, profileName_2, outerCurve_3, ComputeContentHash(profileType_1, profileName_2, outerCurve_3))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Sets OuterCurve without registering, which lets Spawn and SpawnDeepCopyTo build probes
        /// and choose when AddToDatabase runs; being protected, derived types can reach it too.
        /// </summary>
        protected IfcArbitraryClosedProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> outerCurve_3, uint contentHash) : base(database, id, profileType_1, profileName_2, contentHash)
        {
            OuterCurve = outerCurve_3;
        }

        /// <summary>
        /// Add the instance, if it doesn't already exist.
        /// </summary>
        /// <param name="db">IfcDatabase to add to</param>
        /// <returns>The existing instance, or a new instance.</returns>
        public static IfcArbitraryClosedProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> outerCurve_3)
        {
            //Get hash and make quick key to lookup existing db instances
            uint hash = ComputeContentHash(profileType_1, profileName_2, outerCurve_3);
            IEnumerable<IfcId> ids = db.ExistingIfcId(new IfcArbitraryClosedProfileDef(null, IfcId.Null, profileType_1, profileName_2, outerCurve_3, hash));
            if (ids != null)
            {
                // Returns the match with the smallest numeric Id.
                return (IfcArbitraryClosedProfileDef)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
            }
            else
            {
                // Registers under one past the current maximum id.
                var x = new IfcArbitraryClosedProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, outerCurve_3, hash);
                x.AddToDatabase();
                return x;
            }
        }

        /// <summary>
        /// Parses three positional attributes, logging each failure, clearing status and
        /// substituting a Null entry; the instance is still created and registered even when status
        /// ends up false.
        /// </summary>
        public static (bool, IfcBase) TryArbitraryClosedProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid gid, List<string> data)
        {
            string part;
            bool status = true;
            part = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(part, out Entry<IfcProfileTypeEnum> profileType_1))
            {
                status = false;
                Messages.Handle(Messages.Type.Error, "IfcArbitraryClosedProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcProfileTypeEnum> from " + part);
                // The enum fallback pairs the Null state with the NULL member.
                profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
            }
            part = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> profileName_2))
            {
                status = false;
                Messages.Handle(Messages.Type.Error, "IfcArbitraryClosedProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + part);
                profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            part = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> outerCurve_3))
            {
                status = false;
                Messages.Handle(Messages.Type.Error, "IfcArbitraryClosedProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + part);
                outerCurve_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            IfcArbitraryClosedProfileDef created = new IfcArbitraryClosedProfileDef(database, id, profileType_1, profileName_2, outerCurve_3);
            return (status, created);
        }

        /// <summary>
        /// ProfileType is written as an enum and ProfileName through SelectToIfcString with the
        /// database.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCARBITRARYCLOSEDPROFILEDEF("
                                              + ImportIO.ToIfcString(ProfileType) + ","
                                              + ImportIO.SelectToIfcString(ProfileName, Database) + ","
                                              + ImportIO.ToIfcString(OuterCurve) + ");";

        /// <summary>
        /// Adds OuterCurve to the base class ids only when it holds a non-null value; ProfileType
        /// is an enum and contributes no id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId id in base.ReferencedIfcIds())
            {
                yield return id;
            }
            if (OuterCurve.Data == DataEntry.Value)
            {
                IfcId id = OuterCurve.Value;
                if (!id.IsNull)
                {
                    yield return OuterCurve.Value;
                }
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var i = IfcId.IfcIdCopy(map);
            var profileName_2 = ProfileName.IfcIdCopy(map);
            var outerCurve_3 = OuterCurve.IfcIdCopy(map);
            // ProfileType is passed unchanged because it holds no id to remap.
            new IfcArbitraryClosedProfileDef(other, i, ProfileType, profileName_2, outerCurve_3); // Uses the constructor that adds the instance to the database.
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId)) //  This check should not be necessary ( the copy is made when the entity is spawned.)
            {
                // Only the two id-valued attributes are spawned into the target; ProfileType is
                // reused as is.
                var profileName_2 = ProfileName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var outerCurve_3 = OuterCurve.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                //Get hash and make quick key to lookup existing instances in the target database
                uint hash = ComputeContentHash(ProfileType, profileName_2, outerCurve_3);
                IEnumerable<IfcId> ids = target.ExistingIfcId(new IfcArbitraryClosedProfileDef(null, IfcId.Null, ProfileType, profileName_2, outerCurve_3, hash));
                //Search for instance with the lowest number
                if (ids != null)
                {
                    // Ascending id order means the lowest deeply equal candidate is reused and
                    // mapped, and no add-ons are spawned for it.
                    foreach (IfcId id in ids.OrderBy(x => x.Id))
                    {
                        var item = (IfcArbitraryClosedProfileDef)target.GetObject(id); //It is necessary to look up the already "spawned" instance in the target database in order to compare with the "thisID" instance. 
                        if (DeepEquals(thisAddOns, item, targetAddOns, false))
                        {
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }
                // No deep match, so a new instance is registered one past the target's maximum id.
                var spawnedInstanceInTarget = new IfcArbitraryClosedProfileDef(target, new IfcId(target.MaxIfcId() + 1), ProfileType, profileName_2, outerCurve_3, hash);
                spawnedInstanceInTarget.AddToDatabase();
                map.Add(IfcId, spawnedInstanceInTarget.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns))
                {
                    if (addOns != null)
                    {
                        // Each resolvable add-on is spawned as hanging from the new target id;
                        // unresolvable ids are skipped.
                        foreach (IfcBase addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawnedInstanceInTarget.IfcId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Never called with effect for this type, since AddOnTo yields no hooks; map and
        /// targetAddOns are left untouched.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            // Do nothing
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // A derived instance passes the is test, so the class id is compared as well;
            // references are compared as ids only.
            if (item is IfcArbitraryClosedProfileDef x
                  && IfcClassId.IfcArbitraryClosedProfileDef == x.ClassId()
                  && ProfileType == x.ProfileType
                  && ProfileName == x.ProfileName
                  && OuterCurve == x.OuterCurve)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> outerCurve_3)
        {
            Crc32 hash = new Crc32();
            // The entry state byte goes in first and the enum byte only when Data is Value, so a
            // Null entry hashes the same whatever enum it carries.
            hash.Add((byte)profileType_1.Data);
            if (profileType_1.Data == DataEntry.Value)
            {
                hash.Add((byte)profileType_1.Value);
            }
            ImportIO.Add(hash, profileName_2);
            ImportIO.Add(hash, outerCurve_3);
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            // ProfileType is hashed exactly as in ComputeContentHash, because it has no references
            // to follow.
            hash.Add((byte)ProfileType.Data);
            if (ProfileType.Data == DataEntry.Value)
            {
                hash.Add((byte)ProfileType.Value);
            }
            ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, ProfileName, addOns);
            ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, OuterCurve, addOns);
            List<IfcId> existingAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> value) ? value : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, existingAddOns, addOns, true));
            return hash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            var x = item as IfcArbitraryClosedProfileDef;
            if (x == null)
            {
                return false;
            }
            // Rejects derived instances the same way SameContent does.
            if (IfcClassId.IfcArbitraryClosedProfileDef != x.ClassId())
            {
                return false;
            }
            // Compared as a plain value, since the enum has nothing to resolve in either database.
            if (ProfileType != x.ProfileType)
            {
                return false;
            }
            if (ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ProfileName, thisAddOns, (IfcDataStorage)x.Database, x.ProfileName, itemAddOns) == false)
            {
                return false;
            }
            if (ImportDeepComparison.DeepEquals((IfcDataStorage)Database, OuterCurve, thisAddOns, (IfcDataStorage)x.Database, x.OuterCurve, itemAddOns) == false)
            {
                return false;
            }
            // Each side's add-on list is looked up by its own id in its own dictionary, with null
            // when absent.
            List<IfcId> existingAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisExisting) ? thisExisting : null;
            List<IfcId> itemExisting = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> otherExisting) ? otherExisting : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, existingAddOns, thisAddOns, x.Database, itemExisting, itemAddOns, true);
        }
    }
}
