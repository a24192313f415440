/*
 * Non-abstract profile definition that holds a profile type enum and a name reference. Like the
 * other entities, it is created by the registering public constructor, by Spawn (which reuses an
 * existing equal instance), or by the STEP parser. Because the class is not sealed, the equality
 * and deep-equality checks also compare ClassId so that only plain IfcProfileDef instances match.
 * Both hashes encode the enum's Data flag before its value. Two inverse queries scan the database
 * for external reference relationships and profile properties that name this id.
 */
namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia;

    /// <summary>
    /// Supertype of all definitions of standard and arbitrary profiles, given either by their parameters or by their explicit curve geometry.
    /// </summary>
    public class IfcProfileDef : IfcBase, IIfcResourceObjectSelect
    {
        #region Public Fields

        /// <summary>
        /// Defines the type of geometry into which this profile definition is resolved, either a curve or a surface area.
        /// </summary>
        public readonly Entry<Ifc4x3Add2.IfcProfileTypeEnum> ProfileType;

        /// <summary>
        /// Name of the profile.
        /// </summary>
        public readonly Entry<IfcId> ProfileName;
        #endregion

        public override IfcClassId ClassId() => IfcClassId.IfcProfileDef;

        #region Constructors
        /// <param name="profileType">IfcProfileTypeEnum</param>
        /// <param name="profileName">IfcLabel</param>
        public IfcProfileDef(IfcDatabase database, IfcId id, Entry<Ifc4x3Add2.IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2) : this(database, id, profileType_1, profileName_2, ComputeContentHash(profileType_1, profileName_2))
        {
            // Registration is done only here, so the protected constructor can be reused by
            // Spawn's probe and by derived classes without registering.
            AddToDatabase();
        }


        #endregion

        #region Local Constructor

        /// <summary>
        /// Protected so that derived profile types can chain to it with their own hash; it stores
        /// the fields but never calls AddToDatabase.
        /// </summary>
        protected IfcProfileDef(IfcDatabase database, IfcId id, Entry<Ifc4x3Add2.IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, uint contentHash) : base(database, id, contentHash)
        {
            ProfileType = profileType_1;
            ProfileName = profileName_2;
        }

        /// <summary>
        /// Spawns a new instance of this entity. If the parameters are semantically equal to another already existing instance, no new instance is created but a
        /// reference to the existing instance is returned.
        /// 
        /// The definition of semantic equality is entity-specific and may be customized. The default behaviour is to check for equality in any attributes.
        /// </summary>
        public static IfcProfileDef Spawn(IfcDatabase db, Entry<Ifc4x3Add2.IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2)
        {
            var contentHash = ComputeContentHash(profileType_1, profileName_2);
            // Probe instance with no database and IfcId.Null. It is never registered and serves
            // only as the key for finding an equal stored instance.
            var candidates = db.ExistingIfcId(new IfcProfileDef(null, IfcId.Null, profileType_1, profileName_2, contentHash));
            if (candidates != null)
                return (IfcProfileDef)db.GetObject(new IfcId(candidates.Select(x => x.Id).Min()));
            // New ids are one past the current maximum.
            var result = new IfcProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, contentHash);
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Reads the type enum and the name from positions 0 and 1, treating a missing position as
        /// "$". On a failed parse it logs, stores a Null entry (enum value NULL for the type) and
        /// reports false, while still building and registering the entity.
        /// </summary>
        public static (bool, IfcBase) TryProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string s;
            var isGood = true;
            s = 0 < data.Count ? data[0] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<Ifc4x3Add2.IfcProfileTypeEnum> a0))
            {
                isGood = false;
                Messages.Handle(Messages.Type.Error, "IfcProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcProfileTypeEnum> from " + s);
                a0 = new Entry<Ifc4x3Add2.IfcProfileTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcProfileTypeEnum.NULL);
            }
            s = 1 < data.Count ? data[1] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> a1))
            {
                isGood = false;
                Messages.Handle(Messages.Type.Error, "IfcProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                a1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            return (isGood, new IfcProfileDef(database, id, a0, a1));
        }

        public override string ToString()
        {
            // The enum is written inline with ToIfcString, while ProfileName, being an id, is
            // written through SelectToIfcString with the database.
            return ImportIO.ToIfcString(IfcId) + "= IFCPROFILEDEF("
                + ImportIO.ToIfcString(ProfileType) + ","
                + ImportIO.SelectToIfcString(ProfileName, Database) + ");";
        }

        #endregion

        #region IModelInstance
        /// <summary>
        /// Only ProfileName can reference another entity; ProfileType is an enum and yields
        /// nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if(ProfileName.Data == DataEntry.Value)
            {
                var id = ProfileName.Value;
                if (!id.IsNull)
                    yield return ProfileName.Value;
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var a0 = this.IfcId.IfcIdCopy(map);
            var a1 = ProfileName.IfcIdCopy(map);
            // ProfileType is passed through unchanged because an enum holds no id to remap.
            new IfcProfileDef(other, a0, ProfileType, a1);
        }

        #endregion

        #region Content
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;
            if(!(item is IfcProfileDef t))
                return false;
            // The is test also accepts derived instances; this check rejects them unless their
            // ClassId is IfcProfileDef.
            if(IfcClassId.IfcProfileDef != t.ClassId())
                return false;
            if(ProfileType != t.ProfileType)
                return false;
            return ProfileName == t.ProfileName;
        }
        #endregion

        #region Compute ContentHash
        /// <summary>
        /// The Data flag byte is always hashed, but the enum byte only when Data is Value, so two
        /// unset entries hash the same whatever placeholder they carry.
        /// </summary>
        private static uint ComputeContentHash(Entry<Ifc4x3Add2.IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2)
        {
            var crc = new Obtevia.Crc32();
            crc.Add((byte)profileType_1.Data);
            if(profileType_1.Data == DataEntry.Value)
                crc.Add((byte)profileType_1.Value);
            crc.Add(profileName_2);
            return crc.Inverse;
        }
        #endregion

        #region Add On

        /// <summary>
        /// Not an add-on of any other entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        #endregion

        #region Deep Operations
        /// <summary>
        /// Encodes ProfileType the same way as ComputeContentHash, since an enum has nothing to
        /// follow. ProfileName is hashed by following its reference. The add-on set listed under
        /// this id, or null when none is listed, is then folded in.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hs = new Obtevia.Crc32();
            hs.Add((byte)ProfileType.Data);
            if(ProfileType.Data == DataEntry.Value)
                hs.Add((byte)ProfileType.Value);
            hs.AddDeepHash(Database, ProfileName, addOns);
            var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var l) ? l : null;
            hs.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            return hs.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcProfileDef t))
                return false;
            // Same ClassId restriction as in SameContent.
            if(IfcClassId.IfcProfileDef != t.ClassId())
                return false;
            // ProfileType is compared directly; only the name reference is followed across
            // databases.
            if(ProfileType != t.ProfileType)
                return false;
            if (!Database.DeepEquals(ProfileName, thisAddOns, t.Database, t.ProfileName, itemAddOns))
                return false;
            // Add-on lists are looked up under each side's own id, since the two entities may
            // carry different ids in their databases.
            var t1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var l1) ? l1 : null;
            var t2 = itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out var l2) ? l2 : null;
            return Database.DeepEqualsExpressSet(t1, thisAddOns, t.Database, t2, itemAddOns, true);
        }
        #endregion

        #region Inverse Queries
        /// <summary>
        /// Reference to IfcExternalReferenceRelationship
        /// </summary>
        public IEnumerable<IfcExternalReferenceRelationship> HasExternalReference => Database.GetAllEntitiesOfType(IfcClassId.IfcExternalReferenceRelationship).Select(x => (IfcExternalReferenceRelationship)x).Where(x => x.RelatedResourceObjects.Data == DataEntry.Value && x.RelatedResourceObjects.Value != null && x.RelatedResourceObjects.Value.Contains(IfcId));

        /// <summary>
        /// Reference to IfcProfileProperties
        /// </summary>
        public IEnumerable<IfcProfileProperties> HasProperties => Database.GetAllEntitiesOfType(IfcClassId.IfcProfileProperties).Select(x => (IfcProfileProperties)x).Where(x => x.ProfileDefinition.Data == DataEntry.Value && x.ProfileDefinition.Value == IfcId);

        #endregion
    }
}
