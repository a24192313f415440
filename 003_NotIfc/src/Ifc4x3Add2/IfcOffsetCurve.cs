using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// An IfcOffsetCurve is a curve that consists of all the points which are at a specific distance from another curve in a specific direction.
    /// </summary>
    public abstract class IfcOffsetCurve : IfcCurve
    {
        #pragma warning restore 1591

		#region Attributes

        /// <summary>
        /// <para>
        /// Basis curve on which the curve parametrization relates
        /// </para>
        /// </summary>
        public readonly Entry<IfcId> BasisCurve;

		#endregion Attributes

		#region Methods

		/// <summary>
		/// Initializing constructor, providing all properties
		///
		/// Importing of this instance happens in the context of building a new model.
		/// The inverse container field allow to record instances 	that reference this instance.
		/// </summary>
		/// <param name="database">The data storage that contains this instance.</param>
		/// <param name="id">The IfcId locality of this instance in the database.</param>
		/// <param name="basisCurve_1">Basis curve on which the curve parametrization relates</param>
        protected IfcOffsetCurve(IfcDatabase database, IfcId id, Entry<IfcId> basisCurve_1, uint contentHash)
            : base(database, id, contentHash)
        {
			// Held in the abstract base so both 2D and 3D offset curves report and copy the basis
			// curve the same way.
			BasisCurve = basisCurve_1;
		}

		/// <summary>
		/// Returns a list of all IfcIds to record, including addons.
		/// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Only a set, non-null reference is reported; unset or null basis curves contribute
            // nothing.
            if(BasisCurve.Data == DataEntry.Value) { var check = BasisCurve.Value; if(!check.IsNull) yield return BasisCurve.Value; }
        }

        #endregion Methods
    }
}
