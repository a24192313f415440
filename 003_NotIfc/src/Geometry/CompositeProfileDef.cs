using NotIfc.IfcCommon;
using Obtevia.MicroIfc;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace NotIfc.Geometry
{
    /// <summary>
    /// A CompositeProfileDef is a Profile Definition that is defined as an union of two or more single profile definitions. 
    /// It allows, for instance, to describe extrusion profiles with openings or gaps. 
    /// Typically, the outer boundary of the composite profile is the profile of the major parent profile, and one or several internal boundaries 
    /// reflect the shape of the gap or cap.
    /// </summary>
    public sealed class CompositeProfileDef : ProfileDef
    {
        /// <summary>
        /// Null when the stored entity had no profile list. The ids are kept as given: they are
        /// neither checked nor resolved to profile objects.
        /// </summary>
        public readonly ReadOnlyCollection<IfcId> Profiles;
        /// <summary>
        /// Held as text, read from the string entity that the stored label points to. Null when
        /// there is no label.
        /// </summary>
        public readonly String Label;

        /// <inheritdoc/>
        public override ProfileDefId ProfileDefId { get; } = ProfileDefId.CompositeProfileDef;

        /// <summary>
        /// Create a new profile from a 2x3 IFC database entity.
        /// </summary>
        /// <param name="item">An IFC entity.</param>
        public CompositeProfileDef(Ifc2x3.IfcCompositeProfileDef item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1,
                  item.IfcId,
                  item.ProfileType.Convert(),
                  item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null,
                  item.Profiles.HasValue ? item.Profiles.Value : null,
                  item.Label.HasValue ? item.Database.GetString(item.Label.Value) : null)
        {

        }

        /// <summary>
        /// Create a new profile from a 4 IFC database entity.
        /// </summary>
        /// <param name="item">An IFC entity.</param>
        public CompositeProfileDef(Ifc4.IfcCompositeProfileDef item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
                  item.IfcId,
                  item.ProfileType.Convert(),
                  item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null,
                  item.Profiles.HasValue ? item.Profiles.Value : null,
                  item.Label.HasValue ? item.Database.GetString(item.Label.Value) : null)
        {

        }

        /// <summary>
        /// Create a new profile from a 4x3Add2 IFC database entity.
        /// </summary>
        /// <param name="item">An IFC entity.</param>
        public CompositeProfileDef(Ifc4x3Add2.IfcCompositeProfileDef item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
                  item.IfcId,
                  item.ProfileType.Convert(),
                  item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null,
                  item.Profiles.HasValue ? item.Profiles.Value : null,
                  item.Label.HasValue ? item.Database.GetString(item.Label.Value) : null)
        {

        }

        /// <summary>
        /// This type has no position, so the base constructor is called without one.
        /// </summary>
        private CompositeProfileDef(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcProfileTypeEnum profileType, String profileName, ReadOnlyCollection<IfcId> profiles, String label)
            : base(version, ifcId, profileType, profileName)
        {
            this.Profiles = profiles;
            this.Label = label;
        }

        /// <summary>
        /// Create a composite profile in the given database.
        /// </summary>
        /// <param name="db">The target database.</param>
        /// <param name="profileType">The target profile type.</param>
        /// <param name="profileName">The target profile name.</param>
        /// <param name="profiles">The profiles to embed.</param>
        /// <param name="label">A label.</param>
        /// <returns>A new composite profile.</returns>
        public static CompositeProfileDef Spawn(Database db, IfcProfileTypeEnum profileType, String profileName, ReadOnlyCollection<IfcId> profiles, String label)
        {
            // Every case must convert the profile type with the converter for its own schema and
            // create strings in that same schema's database.
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var version = Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1;
                        var db2x3 = db.Database2x3;

                        // The profiles collection is passed on as the same reference, not copied,
                        // and its ids are not checked against the database. A null collection
                        // becomes a null entry.
                        var item = Ifc2x3.IfcCompositeProfileDef.Spawn(db2x3,
                            profileType.ConvertTo2x3(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, profileName).IfcId),
                            profiles == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, profiles),
                            label == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, label).IfcId));

                        // The returned object shares the caller's collection instance, so the
                        // stored list and this wrapper's Profiles are the same object.
                        return new CompositeProfileDef(version, item.IfcId, profileType, profileName, profiles, label);
                        
                    }

                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var version = Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1;
                        var db4 = db.Database4;

                        var item = Ifc4.IfcCompositeProfileDef.Spawn(db4,
                            profileType.ConvertTo4(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db4, profileName).IfcId),
                            profiles == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, profiles),
                            label == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db4, label).IfcId));

                        return new CompositeProfileDef(version, item.IfcId, profileType, profileName, profiles, label);

                    }

                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var version = Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2;
                        var db4x3add2 = db.Database4x3Add2;

                        var item = Ifc4x3Add2.IfcCompositeProfileDef.Spawn(db4x3add2,
                            profileType.ConvertTo4x3Add2(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db4x3add2, profileName).IfcId),
                            profiles == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, profiles),
                            label == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db4x3add2, label).IfcId));

                        return new CompositeProfileDef(version, item.IfcId, profileType, profileName, profiles, label);
                       
                    }

                // Any version without a case throws NotImplementedException and writes nothing.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
