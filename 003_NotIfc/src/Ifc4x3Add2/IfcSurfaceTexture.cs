using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Base for textures applied to surfaces; holds the repeat flags, mapping mode, coordinate
    /// transform and parameter list shared by all texture kinds.
    /// </summary>
    public abstract class IfcSurfaceTexture : IfcPresentationItem
    {
        /// <summary>
        /// Specified for 2D texture maps; indicates whether the texture map shall be repeated across the underlying geometry along the S axis.  Default value is FALSE.
        /// </summary>
        public readonly Entry<Boolean> RepeatS;
        /// <summary>
        /// Specified for 2D texture maps; indicates whether the texture map shall be repeated across the underlying geometry along the T axis.  Default value is FALSE.
        /// </summary>
        public readonly Entry<Boolean> RepeatT;
        /// <summary>
        /// Qualifier for the procedural texture mapping technique as specified.
        /// </summary>
        public readonly Entry<IfcId> Mode;
        /// <summary>
        /// Specifies a 2D cartesian transformation to be applied to the caller-specified texture coordinates prior to accessing the texture map.  This transformation enables facilities such as the rotation, translation and scaling of texture coordinates.  If omitted, no transformation of the texture coordinates shall be contemplated.
        /// </summary>
        public readonly Entry<IfcId> TextureTransform;
        /// <summary>
        /// A mode-specific array of parameters. Note that the mode-specific parameters are likely to require parameter values between (0.,0.) and (1.,1.).
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> Parameter;

        protected IfcSurfaceTexture(IfcDatabase database, IfcId id, Entry<Boolean> repeatS_1, Entry<Boolean> repeatT_2, Entry<IfcId> mode_3, Entry<IfcId> textureTransform_4, Entry<ReadOnlyCollection<IfcId>> parameter_5, UInt32 contentHash) : base(database, id, contentHash)
        {
            this.RepeatS = repeatS_1;
            this.RepeatT = repeatT_2;
            this.Mode = mode_3;
            this.TextureTransform = textureTransform_4;
            this.Parameter = parameter_5;
        }
        #region Attributes
        /// <summary>
        /// Yields only set, non-null references; the two repeat flags are plain values and hold no
        /// ids.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Mode.Data == DataEntry.Value && !Mode.Value.IsNull)
                yield return Mode.Value;
            if (TextureTransform.Data == DataEntry.Value && !TextureTransform.Value.IsNull)
                yield return TextureTransform.Value;
            if (Parameter.Data == DataEntry.Value && Parameter.Value != null)
                foreach (var id in Parameter.Value!.Where(id => !id.IsNull))
                    yield return id;
        }
        #endregion
        #region Reverse
        /// <summary>
        /// Gets all IfcTextureCoordinate objects of this IfcSurfaceTexture.
        /// </summary>
        public IEnumerable<IfcTextureCoordinate> IsMappedBy
        {
            // Scans every texture coordinate entity in the database on each call, so the cost
            // grows with the model size.
            get => Database.GetAllEntitiesOfType(IfcClassId.IfcTextureCoordinate).Select(x => (IfcTextureCoordinate)x).Where(x => x.Maps.Data == DataEntry.Value && x.Maps.Value != null && x.Maps.Value.Contains(IfcId));
        }
        /// <summary>
        /// Gets all IfcSurfaceStyleWithTextures objects of this IfcSurfaceTexture.
        /// </summary>
        public IEnumerable<IfcSurfaceStyleWithTextures> UsedInStyles
        {
            // Likewise a full scan of all surface styles with textures; results are not cached and
            // reflect the database at enumeration time.
            get => Database.GetAllEntitiesOfType(IfcClassId.IfcSurfaceStyleWithTextures).Select(x => (IfcSurfaceStyleWithTextures)x).Where(x => x.Textures.Data == DataEntry.Value && x.Textures.Value != null && x.Textures.Value.Contains(IfcId));
        }
        #endregion
    }
}
