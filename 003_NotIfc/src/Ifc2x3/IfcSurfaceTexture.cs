/*
 * Abstract base for the shared texture attributes: two repeat flags, a texture type and a
 * transform reference. Derived classes set them once through the protected constructor and pass in
 * their own precomputed content hash.
 */
using Obtevia;
using System.Collections.Generic;

namespace NotIfc.Ifc2x3
{
	public abstract class IfcSurfaceTexture : IfcBase
	{
		public readonly Entry<bool> RepeatS;
		public readonly Entry<bool> RepeatT;
		public readonly Entry<IfcSurfaceTextureEnum> TextureType;
		public readonly Entry<IfcId> TextureTransform;
		protected IfcSurfaceTexture(IfcDatabase database, IfcId id,
			Entry<bool>  repeatS_1,Entry<bool>  repeatT_2,Entry<IfcSurfaceTextureEnum>  textureType_3,Entry<IfcId>  textureTransform_4,
			uint contentHash
			) : base(database,id,
			contentHash)
		{
			RepeatS=repeatS_1;
			RepeatT=repeatT_2;
			TextureType=textureType_3;
			TextureTransform=textureTransform_4;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{

			// Only an entry holding a set, non-null id is yielded, so an unset transform yields
			// nothing.
			if (TextureTransform.Data==DataEntry.Value)
			{
				IfcId t=TextureTransform.Value;
				if (!t.IsNull)
					yield return TextureTransform.Value;
			}
		}




	}

} // end namespace
