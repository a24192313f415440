/*
 * Abstract base that holds a name, a colour and two intensity values for light sources. Only Name
 * and LightColour are ids, so ReferencedIfcIds yields just those, and only when they are set and
 * non-null.
 */
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
	public abstract class IfcLightSource : IfcGeometricRepresentationItem
	{
		public readonly Entry<IfcId> Name;
		public readonly Entry<IfcId> LightColour;
		/// <summary>
		/// The two intensities are plain doubles and never appear as references.
		/// </summary>
		public readonly Entry<double> AmbientIntensity;
		public readonly Entry<double> Intensity;
		protected IfcLightSource(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, uint contentHash) : base(database, id, contentHash)
		{
				Name = name_1;
				LightColour = lightColour_2;
				AmbientIntensity = ambientIntensity_3;
				Intensity = intensity_4;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (Name.Data == DataEntry.Value)
			{
				IfcId id = Name.Value;
				if (!id.IsNull)
					yield return Name.Value;
			}
			if (LightColour.Data == DataEntry.Value)
			{
				IfcId id = LightColour.Value;
				if (!id.IsNull)
					yield return LightColour.Value;
			}
		}
	}
}
