/*
 * Wraps C-shaped (lipped channel) profile records from the Ifc2x3, Ifc4 and Ifc4x3Add2 schema
 * stores as one version-neutral type. The reading constructors copy depth, width, wall thickness,
 * girth and inner fillet radius into nullable fields, and the name, type and position go to the
 * parameterized base. Spawn writes a new record to the store matching the database version and
 * returns a wrapper built from its own arguments plus the new record's id.
 */
namespace NotIfc.Geometry
{
    using NotIfc;
    using NotIfc.IfcCommon;
    using NotIfc.Geometry;
    using Obtevia.MicroIfc;

    public sealed class CShapeProfileDef : ParameterizedProfileDef
    {
        /// <summary>
        /// Nullable because a read record may leave any dimension unset; values written by Spawn
        /// set all of these except InternalFilletRadius.
        /// </summary>
        public readonly double? Depth;
        public readonly double? Width;
        public readonly double? WallThickness;
        public readonly double? Girth;
        public readonly double? InternalFilletRadius;

        public override ProfileDefId ProfileDefId => ProfileDefId.CShapeProfileDef;

        /// <summary>
        /// All three schemas use the same attribute names here, so the three constructors differ
        /// only in their source type and version tag. An unset value becomes null, and a missing
        /// position becomes IfcId.Null.
        /// </summary>
        public CShapeProfileDef(Ifc2x3.IfcCShapeProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Depth.HasValue ? item.Depth.Value : null, item.Width.HasValue ? item.Width.Value : null, item.WallThickness.HasValue ? item.WallThickness.Value : null, item.Girth.HasValue ? item.Girth.Value : null, item.InternalFilletRadius.HasValue ? item.InternalFilletRadius.Value : null) { }
        public CShapeProfileDef(Ifc4.IfcCShapeProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Depth.HasValue ? item.Depth.Value : null, item.Width.HasValue ? item.Width.Value : null, item.WallThickness.HasValue ? item.WallThickness.Value : null, item.Girth.HasValue ? item.Girth.Value : null, item.InternalFilletRadius.HasValue ? item.InternalFilletRadius.Value : null) { }
        public CShapeProfileDef(Ifc4x3Add2.IfcCShapeProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Depth.HasValue ? item.Depth.Value : null, item.Width.HasValue ? item.Width.Value : null, item.WallThickness.HasValue ? item.WallThickness.Value : null, item.Girth.HasValue ? item.Girth.Value : null, item.InternalFilletRadius.HasValue ? item.InternalFilletRadius.Value : null) { }
        /// <summary>
        /// Keeps the argument order depth, width, wall thickness, girth, fillet radius; the Spawn
        /// branches pass arguments in the same order.
        /// </summary>
        private CShapeProfileDef(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcProfileTypeEnum profileType, string profileName,
            IfcId position, double? depth, double? width, double? wallThickness, double? girth,
            double? internalFilletRadius) : base(version, ifcId, profileType, profileName, position)
        {
            Depth = depth;
            Width = width;
            WallThickness = wallThickness;
            Girth = girth;
            InternalFilletRadius = internalFilletRadius;
        }

        /// <summary>
        /// Depth, width, wall thickness and girth are required and always written as
        /// DataEntry.Value. The fillet radius is optional: null is written as Entry(DataEntry.Null,
        /// 0), and for example 4.0 is written as Entry(DataEntry.Value, 4.0).
        /// </summary>
        public static CShapeProfileDef Spawn(Database db, IfcProfileTypeEnum profileType, string profileName,
            IfcId position, double depth, double width, double wallThickness, double girth,
            double? internalFilletRadius)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        // A non-null name is stored first as a separate string record and
                        // referenced by its id. The Ifc2x3 call takes one more trailing argument
                        // than the Ifc4 calls, and it is always written as a null entry.
                        var item = Ifc2x3.IfcCShapeProfileDef.Spawn(db.Database2x3, profileType.ConvertTo2x3(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db.Database2x3, profileName).IfcId),
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), new Entry<double>(DataEntry.Value, depth), new Entry<double>(DataEntry.Value, width),
                            new Entry<double>(DataEntry.Value, wallThickness), new Entry<double>(DataEntry.Value, girth), internalFilletRadius == null ? new Entry<double>(DataEntry.Null, 0) : 
                            new Entry<double>(DataEntry.Value, internalFilletRadius.Value), new Entry<double>(DataEntry.Null, 0));

                        // The new record supplies only the IfcId; all dimensions are the caller's
                        // values.
                        return new CShapeProfileDef(db.Version, item.IfcId, profileType, profileName, position, depth,
                            width, wallThickness, girth, internalFilletRadius);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        // Same values as the Ifc2x3 branch without the trailing null entry,
                        // written to the Ifc4 store with that schema's converters.
                        var item = Ifc4.IfcCShapeProfileDef.Spawn(db.Database4, profileType.ConvertTo4(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db.Database4, profileName).IfcId),
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), new Entry<double>(DataEntry.Value, depth), new Entry<double>(DataEntry.Value, width),
                            new Entry<double>(DataEntry.Value, wallThickness), new Entry<double>(DataEntry.Value, girth), internalFilletRadius == null ? new Entry<double>(DataEntry.Null, 0) :
                            new Entry<double>(DataEntry.Value, internalFilletRadius.Value));

                        return new CShapeProfileDef(db.Version, item.IfcId, profileType, profileName, position, depth,
                            width, wallThickness, girth, internalFilletRadius);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        // Identical argument layout to the Ifc4 branch, aimed at the Ifc4x3Add2
                        // store.
                        var item = Ifc4x3Add2.IfcCShapeProfileDef.Spawn(db.Database4x3Add2, profileType.ConvertTo4x3Add2(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db.Database4x3Add2, profileName).IfcId),
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), new Entry<double>(DataEntry.Value, depth), new Entry<double>(DataEntry.Value, width),
                            new Entry<double>(DataEntry.Value, wallThickness), new Entry<double>(DataEntry.Value, girth), internalFilletRadius == null ? new Entry<double>(DataEntry.Null, 0) :
                            new Entry<double>(DataEntry.Value, internalFilletRadius.Value));

                        return new CShapeProfileDef(db.Version, item.IfcId, profileType, profileName, position, depth,
                            width, wallThickness, girth, internalFilletRadius);
                    }
                // Versions other than the three handled ones throw, with the version name as the
                // message.
                default: throw new System.NotImplementedException(db.Version.ToString());
            }
        }
    }
}
