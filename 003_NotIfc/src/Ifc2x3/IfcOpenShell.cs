using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// 8.8.3.25 IfcOpenShell
    /// Corresponding HTML definition
    /// </summary>
    public sealed class IfcOpenShell : IfcConnectedFaceSet, IIfcShell, IIfcBase, IEquatable<IIfcBase>
    {
        #region Constructor
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcOpenShell;
        }

        /// <summary>
        /// The hash is computed once here. This public constructor registers the shell, while the
        /// private one does not.
        /// </summary>
        public IfcOpenShell(IfcDatabase database, IfcId id,
            Entry<ReadOnlyCollection<IfcId>> cfsFaces_1)
            : this(database, id,
                  cfsFaces_1,
                  ComputeContentHash(cfsFaces_1))
        {
            AddToDatabase();
        }

        private IfcOpenShell(IfcDatabase database, IfcId id,
            Entry<ReadOnlyCollection<IfcId>> cfsFaces_1,
            uint contentHash) : base(database, id,
                cfsFaces_1,
                contentHash)
        {
        }

        /// <summary>
        /// Reuses an existing shell with equal faces. If several match, the lowest id is returned.
        /// Otherwise the shell gets the current maximum id plus one.
        /// </summary>
        public static IfcOpenShell Spawn(IfcDatabase db,
            Entry<ReadOnlyCollection<IfcId>> cfsFaces_1)
        {
            uint contentHash = ComputeContentHash(cfsFaces_1);
            IEnumerable<IfcId>? previousIds = db.ExistingIfcId(
                new IfcOpenShell(null, IfcId.Null,
                    cfsFaces_1,
                    contentHash));
            if (previousIds != null)
                return (IfcOpenShell)db.GetObject(new IfcId(previousIds.Select(x => x.Id).Min()));
            var returnObject = new IfcOpenShell(db, new IfcId(db.MaxIfcId() + 1),
                cfsFaces_1,
                contentHash);
            returnObject.AddToDatabase();
            return returnObject;
        }

        public static (bool Success, IfcBase item) TryOpenShellFromIfcString(IfcDatabase database, IfcId id,
            QGuid globalId, List<string> data)
        {
            bool allOk = true;
            // With no attribute present the faces are read as "$", the unset marker.
            var dataStr = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<ReadOnlyCollection<IfcId>> cfsFaces_1))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, $"IfcOpenShell {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {dataStr}");
                // The fallback uses an empty id collection, so CfsFaces never holds a null
                // collection after a failed parse.
                cfsFaces_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            return (allOk, new IfcOpenShell(database, id,
                cfsFaces_1));
        }

        #endregion
        #region ToString
        public override string ToString()
        {
            return $"{IfcId.ToIfcString()}= IFCOPENSHELL({CfsFaces.ToIfcString()});";
        }
        #endregion

        #region Quality
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The faces live in the base class, so its references are all this shell contributes.
            foreach ( var id in base.ReferencedIfcIds() )
                 yield return id;
            yield break;
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var thisId = IfcId.IfcIdCopy(map);
            var cfsFaces_1 = CfsFaces.IfcIdCopy(map);
            var _ = new IfcOpenShell(other, thisId,
                cfsFaces_1);
        }
        /// <summary>
        /// A shell has no GlobalId or OwnerHistory of its own, so data equality is the same as
        /// content equality.
        /// </summary>
        public override bool SameData(IIfcBase? item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase? item)
        {
            // Faces are compared as an EXPRESS set rather than by plain list equality.
            if (item is IfcOpenShell x)
                if (CfsFaces.ContentEqualsExpressSet(x.CfsFaces))
                    return true;
            return false;
        }
        /// <summary>
        /// Hashed as an EXPRESS set to agree with the set comparison in SameContent.
        /// </summary>
        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> cfsFaces_1)
        {
            var crcToHash = new Crc32();
                crcToHash.AddExpressSet(cfsFaces_1);
            return crcToHash.Inverse;
        }

        #endregion

        #region Deep comparison
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Array.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            var crcToHash = new Crc32();
            crcToHash.AddDeepHashExpressSet(Database, CfsFaces, addOns);
            var addOnsHere = addOns != null && addOns.TryGetValue(this.IfcId, out var addOnHere) ? addOnHere : null;
            crcToHash.Add(Database.DeepHashExpressSet(addOnsHere, addOns, true));
            return crcToHash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item,
            Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcOpenShell x))
                return false;
            // Faces are deep-compared as a set, matching the set hashing in DeepHash.
            if (!Database.DeepEqualsExpressSet(CfsFaces, thisAddOns, x.Database, x.CfsFaces, itemAddOns))
                return false;
            var thisAdds = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var tAdd) ? tAdd : null;
            var otherAdds = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var oAdd) ? oAdd : null;
            return Database.DeepEqualsExpressSet(thisAdds, thisAddOns, x.Database, otherAdds, itemAddOns, true);
        }
        #endregion
    }
}
