/*
 * Base for reinforcing elements that adds a steel grade reference to the inherited building
 * element component attributes and reports that reference among the referenced ids.
 */
using System.Collections.Generic;
using Obtevia;


namespace NotIfc
{
	namespace Ifc2x3
	{
		// IfcReinforcingElement

		/// <summary>
		/// IfcReinforcingElement
		/// </summary>
		public abstract class IfcReinforcingElement : IfcBuildingElementComponent
		{
			/// <summary>
			/// IfcLabel
			/// </summary>
			public readonly Entry<IfcId> SteelGrade;

			protected IfcReinforcingElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
			{
				SteelGrade = steelGrade_9;
			}

			public override IEnumerable<IfcId> ReferencedIfcIds()
			{
				foreach(IfcId item in base.ReferencedIfcIds()) yield return item;

				// SteelGrade is yielded after the inherited ids, and only when its entry holds a
				// value whose id is not null; an unset or Null entry adds nothing.
				if(SteelGrade.Data == DataEntry.Value)
				{
					IfcId idSteelGrade = SteelGrade.Value;

					if(!idSteelGrade.IsNull) yield return SteelGrade.Value;
				}
			}
		}
	}
}
