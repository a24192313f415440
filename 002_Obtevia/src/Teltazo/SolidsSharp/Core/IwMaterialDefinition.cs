/*
 * Describes a render material as a name, colors, optional scalar settings and texture maps.
 * Nullable fields and null references mark properties that were never set, and ToString prints
 * only those that were. The name-only constructor clears everything and picks illumination model
 * 2. The name-and-color constructor chains to it and then sets the diffuse color, while the copy
 * constructor takes over colors and scalars but starts with no textures.
 */
using System;
using System.Text;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// The Format of this <see cref="IwMaterialDefinition" /> class is based on the .mat file format, as
    /// implemented by Wavefront and Sabor group, with added support for optical density and transmission
    /// colors.
    /// </summary>
    [Serializable]
    public class IwMaterialDefinition
    {
        /// <summary>
        /// Chaining runs the name-only constructor first, so every other field is already reset
        /// when DiffuseColor is assigned.
        /// </summary>
        public IwMaterialDefinition(string materialName, IwVector3d diffuseColor)
            : this(materialName)
        {
            DiffuseColor = diffuseColor;
        }

        /// <summary>
        /// Texture maps are not taken from orig, so a copy holds no textures; NormalMap is not
        /// assigned either and keeps its default of null.
        /// </summary>
        public IwMaterialDefinition(IwMaterialDefinition orig)
        {
            MaterialName = orig.MaterialName;
            AmbientColor = orig.AmbientColor;
            DiffuseColor = orig.DiffuseColor;
            SpecularColor = orig.SpecularColor;
            EmissiveColor = orig.EmissiveColor;
            TransmissionFilter = orig.TransmissionFilter;
            IlluminationModel = orig.IlluminationModel;
            TransparencyFactor = orig.TransparencyFactor;
            SpecularExponent = orig.SpecularExponent;
            Sharpness = orig.Sharpness;
            IndexOfRefraction = orig.IndexOfRefraction;
            MaterialName = orig.MaterialName;
            AmbientTexture = null;
            DiffuseTexture = null;
            SpecularTexture = null;
            SpecularExponentTexture = null;
            AlphaTexture = null;
            StencilDecalTexture = null;
            DisplacementTexture = null;
            BumpTexture = null;
        }

        /// <summary>
        /// MaterialName is cleared first and assigned last, so it ends as the argument; the only
        /// non-null default is IlluminationModel 2.
        /// </summary>
        public IwMaterialDefinition(string materialName)
        {
            MaterialName = null;
            AmbientColor = null;
            DiffuseColor = null;
            SpecularColor = null;
            EmissiveColor = null;
            TransmissionFilter = null;
            IlluminationModel = 2;
            TransparencyFactor = null;
            SpecularExponent = null;
            Sharpness = null;
            IndexOfRefraction = null;
            AmbientTexture = null;
            DiffuseTexture = null;
            SpecularTexture = null;
            SpecularExponentTexture = null;
            AlphaTexture = null;
            StencilDecalTexture = null;
            DisplacementTexture = null;
            BumpTexture = null;
            MaterialName = materialName;
        }

        /// <summary>
        /// The name and the illumination model are always present and always printed by ToString.
        /// </summary>
        public string MaterialName;
        public int IlluminationModel;

        /// <summary>
        /// Null in these nullable fields means the property is unset, and ToString skips it.
        /// </summary>
        public IwVector3d? AmbientColor;
        public IwVector3d? DiffuseColor;
        public IwVector3d? SpecularColor;
        public IwVector3d? EmissiveColor;
        public IwVector3d? TransmissionFilter;
        public double? TransparencyFactor;
        public double? SpecularExponent;
        public double? Sharpness;
        public double? IndexOfRefraction;

        /// <summary>
        /// Each map is optional; null leaves the slot empty and keeps it out of ToString.
        /// </summary>
        public IwTextureMap AmbientTexture;
        public IwTextureMap DiffuseTexture;
        public IwTextureMap SpecularTexture;
        public IwTextureMap SpecularExponentTexture;
        public IwTextureMap AlphaTexture;
        public IwTextureMap StencilDecalTexture;
        public IwTextureMap DisplacementTexture;
        public IwTextureMap BumpTexture;
        public IwTextureMap NormalMap;

        /// <summary>
        /// Entries follow field order, with TransparencyFactor labelled Dissolve, IndexOfRefraction
        /// labelled OpticalDensity and AlphaTexture labelled DissolveTexture; NormalMap is not
        /// printed.
        /// </summary>
        public override string ToString()
        {
            StringBuilder ret = new StringBuilder();
            ret.AppendFormat("Name: {0}, ", this.MaterialName);
            ret.AppendFormat("IlluminationModel {0}", this.IlluminationModel);

            // Colors and scalars are read through Value only after HasValue, since Value on an
            // unset nullable throws.
            if (AmbientColor.HasValue)
                ret.AppendFormat("AmbientColor {0}, ", this.AmbientColor.Value);

            if (DiffuseColor.HasValue)
                ret.AppendFormat("DiffuseColor {0}, ", this.DiffuseColor.Value);

            if (SpecularColor.HasValue)
                ret.AppendFormat("SpecularColor {0}, ", this.SpecularColor.Value);

            if (EmissiveColor.HasValue)
                ret.AppendFormat("EmissiveColor {0}, ", this.EmissiveColor.Value);

            if (TransmissionFilter.HasValue)
                ret.AppendFormat("TransmissionFilter {0}, ", this.TransmissionFilter.Value);

            if (TransparencyFactor.HasValue)
                ret.AppendFormat("Dissolve {0}, ", this.TransparencyFactor.Value);

            if (SpecularExponent.HasValue)
                ret.AppendFormat("SpecularExponent {0}, ", this.SpecularExponent.Value);

            if (Sharpness.HasValue)
                ret.AppendFormat("Sharpness {0}, ", this.Sharpness.Value);

            if (IndexOfRefraction.HasValue)
                ret.AppendFormat("OpticalDensity {0}, ", this.IndexOfRefraction.Value);

            // Textures print through IwTextureMap.ToString, which starts with the map's FileName.
            if (AmbientTexture != null)
                ret.AppendFormat("AmbientTexture {0}, ", this.AmbientTexture);

            if (DiffuseTexture != null)
                ret.AppendFormat("DiffuseTexture {0}, ", this.DiffuseTexture);

            if (SpecularTexture != null)
                ret.AppendFormat("SpecularTexture {0}, ", this.SpecularTexture);

            if (SpecularExponentTexture != null)
                ret.AppendFormat("SpecularExponentTexture {0}, ", this.SpecularExponentTexture);

            if (AlphaTexture != null)
                ret.AppendFormat("DissolveTexture {0}, ", this.AlphaTexture);

            if (StencilDecalTexture != null)
                ret.AppendFormat("Decal {0}, ", this.StencilDecalTexture);

            if (DisplacementTexture != null)
                ret.AppendFormat("Displacement {0}, ", this.DisplacementTexture);

            if (BumpTexture != null)
                ret.AppendFormat("Bump {0}, ", this.BumpTexture);

            return ret.ToString();
        }
    }
}
