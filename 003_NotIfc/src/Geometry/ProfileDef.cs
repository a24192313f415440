/*
 * Base wrapper for IFC profile definitions. It holds the profile type as the common enum and the
 * optional profile name as text, besides the version and id kept by GeometryBase. Reading
 * constructors exist for each of the three schemas. Spawn creates a plain profile only for IFC4
 * and IFC 4x3 ADD2, and throws for IFC 2x3, where its message calls the entity abstract.
 */
using System;
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public class ProfileDef : GeometryBase
    {
        /// <summary>
        /// Profile type already converted from the schema enum, so callers need not know the source
        /// schema.
        /// </summary>
        public readonly IfcProfileTypeEnum ProfileType;
        /// <summary>
        /// Text of the profile name, or null when the source has none.
        /// </summary>
        public readonly string? ProfileName;

        /// <summary>
        /// Tag for plain profiles; subtypes such as the arbitrary profiles override it.
        /// </summary>
        public virtual ProfileDefId ProfileDefId => ProfileDefId.ProfileDef;

        /// <summary>
        /// The item's ProfileName is looked up with GetString on the item's own database, and an
        /// unset value gives null.
        /// </summary>
        public ProfileDef(Ifc2x3.IfcProfileDef item)
            : this
                (Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1,
                item.IfcId,
                item.ProfileType.Convert(),
                item.ProfileName.HasValue ?
                    item.Database.GetString(item.ProfileName.Value) : null)
        { }

        public ProfileDef(Ifc4.IfcProfileDef item)
            : this
                (Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
                item.IfcId,
                item.ProfileType.Convert(),
                item.ProfileName.HasValue ?
                    item.Database.GetString(item.ProfileName.Value) : null)
        { }

        public ProfileDef(Ifc4x3Add2.IfcProfileDef item)
            : this
                (Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
                item.IfcId,
                item.ProfileType.Convert(),
                item.ProfileName.HasValue ?
                    item.Database.GetString(item.ProfileName.Value) : null)
        { }

        /// <summary>
        /// Protected so that subtypes pass their own version and id; GeometryBase keeps those two
        /// values.
        /// </summary>
        protected ProfileDef(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcProfileTypeEnum profileType, string? profileName)
            : base(version, ifcId)
        {
            ProfileType = profileType;
            ProfileName = profileName;
        }

        public static ProfileDef Spawn(Database db, IfcProfileTypeEnum profileType, string? profileName)
        {
            // The schema from db.Version decides which database view and enum conversion are used.
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    // A plain IFC 2x3 profile cannot be spawned; only a subtype's Spawn creates
                    // one there.
                    throw new Exception("Ifc2x3Tc1.IfcProfileDef is abstract.");

                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var sdb = db.Database4;
                        // The name string entity is spawned first and its id becomes the name
                        // entry; a null name gives an empty entry.
                        var pdef = Ifc4.IfcProfileDef.Spawn(sdb, 
                            profileType.ConvertTo4(),
                            profileName == null ?
                                new Entry<IfcId>(DataEntry.Null, IfcId.Null) :
                                new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(sdb, profileName).IfcId));
                        // In this case db.Version is Ifc4Add2Tc1, the same version the IFC4
                        // reading constructor would set.
                        return new ProfileDef(db.Version, pdef.IfcId, profileType, profileName);
                    }

                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var sdb = db.Database4x3Add2;
                        var pdef = Ifc4x3Add2.IfcProfileDef.Spawn(sdb,
                            profileType.ConvertTo4x3Add2(),
                            profileName == null ?
                                new Entry<IfcId>(DataEntry.Null, IfcId.Null) : 
                                new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(sdb, profileName).IfcId));
                        return new ProfileDef(db.Version, pdef.IfcId, profileType, profileName);
                    }

                // Unlisted versions throw NotImplementedException with the version name.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
