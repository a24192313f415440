/*
 * Abstract base for transformation operators, holding two axis references, an origin reference and
 * a scale, and reporting which of them point to other records.
 */
using System;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	public abstract class IfcCartesianTransformationOperator : IfcGeometricRepresentationItem
	{
		public readonly Entry<IfcId> Axis1;
		public readonly Entry<IfcId> Axis2;
		public readonly Entry<IfcId> LocalOrigin;
		public readonly Entry<Double> Scale;

		protected IfcCartesianTransformationOperator(IfcDatabase database, IfcId id, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<Double> scale_4, uint contentHash)
			: base(database, id, contentHash)
		{
			Axis1 = axis1_1;
			Axis2 = axis2_2;
			LocalOrigin = localOrigin_3;
			Scale = scale_4;
		}

		/// <summary>
		/// Yields Axis1, Axis2 and LocalOrigin in that order, each only when its entry holds a
		/// Value with a non-null id. Scale is a number and is never listed.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (Axis1.Data == DataEntry.Value)
			{
				var item = Axis1.Value;
				if (!item.IsNull)
					yield return Axis1.Value;
			}
			if (Axis2.Data == DataEntry.Value)
			{
				var item = Axis2.Value;
				if (!item.IsNull)
					yield return Axis2.Value;
			}
			if (LocalOrigin.Data == DataEntry.Value)
			{
				var item = LocalOrigin.Value;
				if (!item.IsNull)
					yield return LocalOrigin.Value;
			}
		}
	}
}
