/*
 * Holds the shared fields of a B-spline curve entity and reports which other entities it points
 * to. Subclasses pass all five field entries and a precomputed content hash into the protected
 * constructor, which stores them unchanged.
 */
using NotIfc;
using Obtevia;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4x3Add2 {
	public abstract class IfcBSplineCurve : IfcBoundedCurve {
		public readonly Entry<int> Degree;
		public readonly Entry<ReadOnlyCollection<IfcId>> ControlPointsList;
		public readonly Entry<IfcBSplineCurveForm> CurveForm;
		public readonly Entry<LOGICAL> ClosedCurve;
		public readonly Entry<LOGICAL> SelfIntersect;

		protected IfcBSplineCurve (IfcDatabase database, IfcId id, Entry<int> degree_1, Entry<ReadOnlyCollection<IfcId>> controlPointsList_2, Entry<IfcBSplineCurveForm> curveForm_3, Entry<LOGICAL> closedCurve_4, Entry<LOGICAL> selfIntersect_5, uint contentHash) 
		: base (database, id, contentHash) { 
			Degree = degree_1;
			ControlPointsList = controlPointsList_2;
			CurveForm = curveForm_3;
			ClosedCurve = closedCurve_4;
			SelfIntersect = selfIntersect_5;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds() {
			// Control points are the only references reported here. An unset or non-Value list
			// yields nothing, and null ids inside the list are skipped.
			if (ControlPointsList.Data == DataEntry.Value) {
				if (ControlPointsList.Value != null)
					foreach (var id in ControlPointsList.Value.Where(id => id.IsNull == false))
						yield return id;
			}
		}
	}
} // NotIfc.Ifc4x3Add2
