using Obtevia;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Entity with no attributes of its own. It is not sealed, so derived types reuse its protected
    /// constructor.
    /// </summary>
    [SuppressMessage("Minor Code Smell", "S101:Types should be named in PascalCase", Justification = "Generated according to IFC naming convention")]
    [SuppressMessage("Usage", "CA1816:Dispose methods should call SuppressFinalize", Justification = "Immutable dispose must not suppress finalize, since even thought items are dublicated and removed, object handles keep holding the original object.")]
    public class IfcLoop : IfcTopologicalRepresentationItem
    {
        /// <inheritdoc/>
        public override IfcClassId ClassId()
        {
            // Derived types override this, which is how comparisons tell a plain loop apart from
            // them.
            return IfcClassId.IfcLoop;
        }

        /// <summary>Construct a new <see cref="IfcLoop"/> in given <paramref name="database"/>. </summary>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public IfcLoop(IfcDatabase database, IfcId id)
            : this(database, id, ComputeContentHash())
        {
            // The public constructor always registers the item; probes use the protected
            // constructor.
            AddToDatabase();
        }

        /// <summary>Protected constructor bypassing database</summary>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        protected IfcLoop(IfcDatabase database, IfcId id, uint contentHash)
            : base(database, id, contentHash)
        {
        }

        /// <summary>
        /// Spawn new <see cref="IfcLoop"/> into the given <paramref name="db"/>
        /// reusing an existing item if possible.
        /// </summary>
        /// <param name="db">Database this instance belongs to</param>
        /// <returns>New or reused instance</returns>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public static IfcLoop Spawn(IfcDatabase db)
        {
            // With no attributes the hash is the same constant for every plain loop.
            var hash = ComputeContentHash();
            var lkUp = new IfcLoop(null, IfcId.Null, hash);
            var match = db.ExistingIfcId(lkUp);
            if (match != null)
            {
                // Any existing plain loop with the same content matches, and the one with the
                // smallest id is reused.
                return (IfcLoop)db.GetObject(new IfcId((match.Select(x => x.Id).Min())));
            }

            // New id is one past the current maximum, so it never clashes with an existing item.
            var item = new IfcLoop(db, new IfcId(db.MaxIfcId() + 1), hash);
            item.AddToDatabase();
            return item;
        }

        /// <summary>
        /// Try create <see cref="IfcLoop"/> <see cref="IfcBase"/> from given strings. 
        /// The strings are assumed to have been parsed from an IFC file using P21Decode::ExpressReader.
        /// </summary>
        /// <param name="database">Database this instance belongs to</param>
        /// <param name="id">Id to define the items id within its database</param>
        /// <param name="c">Globally unique id for item</param>
        /// <param name="data">Strings to parse. They are usually a result of using IfcHeaderLookUp::getP21Lines()</param>
        /// <returns>true and new object if parsing without error. false and default object if parsing detects an error. Caller is responsible for deleting Object (if not null).</returns>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public static (bool, IfcBase) TryLoopFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            // With no attributes to parse, ok stays true and the data list is not read.
            var ok = true;

            // The public constructor registers the new item in the database.
            var obj = new IfcLoop(database, id);
            return (ok, obj);
        }

        /// <summary>Ifc syntax for this instance.</summary>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public override string ToString()
        {
            // No attributes are written, so the line ends in empty parentheses.
            var txt = ImportIO.ToIfcString(this.IfcId) + "= IFCLOOP(";
            txt += ");";
            return txt;
        }

        /// <summary>Enumerate <see cref="IfcId"/> used as reference by this instance.</summary>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>Add a copy of this into other database using map to exchange <see cref="IfcId"/> used as reference.</summary>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Only the item's own id needs remapping, since there are no references.
            var new_IfcId = SharedExtensions.IfcIdCopy(this.IfcId, map);

            // The result is discarded because the constructor registers the copy itself.
            new IfcLoop(other, new_IfcId);
        }

        /// <inheritdoc/>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <inheritdoc/>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            var obj = item as IfcLoop;
            if (obj == null) return false;
            // The class id check stops a derived type from counting as equal to a plain loop even
            // though the cast succeeds.
            if (IfcClassId.IfcLoop != obj.ClassId()) return false;
            return true;
        }

        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        private static uint ComputeContentHash()
        {
            // Every plain loop shares this constant, so only the class check and add-ons tell them
            // apart.
            return 0xFFFFFFFF;
        }

        /// <inheritdoc/>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <inheritdoc/>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            List<IfcId> addOn = null;
            // A missing dictionary or no entry for this id leaves the add-on list null.
            if (addOns != null) addOns.TryGetValue(IfcId, out addOn);
            // Only attached add-on items affect the deep hash, since there are no attributes.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
            return crc.Inverse;
        }

        /// <inheritdoc/>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var obj = item as IfcLoop;
            if (obj == null) return false;
            // Same class check as the shallow comparison, so derived types never deep-equal a
            // plain loop.
            if (IfcClassId.IfcLoop != obj.ClassId()) return false;
            List<IfcId> thisAddOn = null;
            if (thisAddOns != null) thisAddOns.TryGetValue(IfcId, out thisAddOn);
            List<IfcId> itemAddOn = null;
            if (itemAddOns != null) itemAddOns.TryGetValue(obj.IfcId, out itemAddOn);
            // Two plain loops are deeply equal exactly when their attached add-on items match.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, obj.Database, itemAddOn, itemAddOns, true);
        }


    } // End of class IfcLoop

} // End of namespace NotIfc.Ifc2x3
