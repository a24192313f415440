/*
 * Abstract base for light sources: it stores an optional name and colour reference plus two
 * intensity values, and it takes the content hash from its subclass.
 */
using System.Collections.Generic;
using Obtevia;
using Expr = NotIfc;

namespace NotIfc.Ifc2x3
{
	public abstract class IfcLightSource : IfcGeometricRepresentationItem
	{
		public readonly Entry<IfcId> Name;
		public readonly Entry<IfcId> LightColour;
		public readonly Entry<double> AmbientIntensity;
		public readonly Entry<double> Intensity;

		protected IfcLightSource(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, uint contentHash) : base(database, id, contentHash)
		{
			Name = name_1;
			LightColour = lightColour_2;
			AmbientIntensity = ambientIntensity_3;
			Intensity = intensity_4;
		}

		/// <summary>
		/// Yields Name and LightColour only when set and non-null; the intensity doubles hold no
		/// references.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (Name.Data == DataEntry.Value) { var id = Name.Value; if (!id!.IsNull) yield return Name.Value!; }
			if (LightColour.Data == DataEntry.Value) { var id = LightColour.Value; if (!id!.IsNull) yield return LightColour.Value!; }
		}
	}

}
