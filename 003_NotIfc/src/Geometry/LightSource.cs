/*
 * Abstract base for light sources that holds a name, a colour reference and two optional
 * intensities on top of the version and IfcId. It has no public constructor, so instances only
 * come from subclasses. Its Spawn always throws for every handled version because the entity is
 * abstract there.
 */
using System;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public abstract class LightSource : GeometricRepresentationItem
    {
        #region Fields

        /// <summary>
        /// These fields are set once by the protected constructor exactly as the subclass passes
        /// them. LightColour may be IfcId.Null and the intensities may be null.
        /// </summary>
        public readonly string Name;
        public readonly IfcId LightColour;
        public readonly double? AmbientIntensity;
        public readonly double? Intensity;

        #endregion

        #region Constructors

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.LightSource;
        protected LightSource(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, string name, IfcId lightColour, double? ambientIntensity, double? intensity)
            : base(version, ifcId)
        {
            Name = name;
            LightColour = lightColour;
            AmbientIntensity = ambientIntensity;
            Intensity = intensity;
        }

        #endregion

        #region Spawn

        /// <summary>
        /// Unknown versions throw NotImplementedException rather than the plain Exception used for
        /// the three handled ones.
        /// </summary>
        public static LightSource Spawn(Database db, string name, IfcId lightColour, double? ambientIntensity, double? intensity)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    throw new Exception("Ifc2x3Tc1.IfcLightSource is abstract.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    throw new Exception("Ifc4Add2Tc1.IfcLightSource is abstract.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    throw new Exception("Ifc4x3Add2.IfcLightSource is abstract.");
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }

        #endregion
    }
}
