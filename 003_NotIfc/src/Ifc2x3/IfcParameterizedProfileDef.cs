#pragma warning disable CS0660 // Type defines operator == or operator != but does not override Object.Equals(object o)
#pragma warning disable CS0661 // Type defines operator == or operator != but does not override Object.GetHashCode()
#pragma warning disable 1591 // Ignore "Missing XML comment for publicly visible type or member"
#pragma warning disable 1573 // Ignore "Missing XML comment for parameter", as some XML is generated from IFC schema, where the
// parameter is not described.

using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc2x3
{
    // From:
    // ENTITY IfcParameterizedProfileDef
    //  ABSTRACT SUPERTYPE
    //  SUBTYPE OF(IfcProfileDef);
    //    Position                : IfcAxis2Placement2D;

    // ****************************************************************************************************
    /// <summary>
    /// Abstract base class of the parameterized profile definitions.
    /// </summary>
    //  ****************************************************************************************************
    public abstract class IfcParameterizedProfileDef : IfcProfileDef
    {

        // ****************************************************************************************************
        /// <summary>
        /// Position
        /// </summary>
        //  ****************************************************************************************************
        public readonly Entry<IfcId> Position;

        // **************************************************************************************************** 
        /// <summary>
        /// Construct class from database and attribute list
        /// </summary>
        /// <param name="database">Database the new class instance is related to.</param>
        /// <param name="id">Id as stored in database.</param>
        /// <param name="profileType">Attribute value</param>
        /// <param name="profileName">Attribute value</param>
        /// <param name="position">Attribute value</param>
        //  ****************************************************************************************************
        protected IfcParameterizedProfileDef(IfcDatabase database, IfcId id,
            Entry<IfcProfileTypeEnum> profileType, Entry<IfcId> profileName,
            Entry<IfcId> position, uint contentHash) :
            base(database, id, profileType, profileName, contentHash)
        {
            // Position is kept as given; the base constructor already received the content hash,
            // so it never includes Position, and two profiles differing only in placement hash
            // alike.
            Position = position;
        }

        // --------------------------------------------------------------------------------------------------------
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Inherited references come first so callers see the base attributes before this one;
            // duplicates are kept, not filtered.
            foreach (var id in base.ReferencedIfcIds()) 
                yield return id;
            // Only an entry holding a value can reference anything; an absent or null entry adds
            // nothing.
            if (Position.Data == DataEntry.Value)
            {
                var id = Position.Value;
                // A value entry may still carry a null id, which is skipped so no empty reference
                // is counted.
                if (!id.IsNull)
                    yield return Position.Value;
            }
        }
    }
}
