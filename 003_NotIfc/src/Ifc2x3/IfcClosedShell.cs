using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{  
    /// <summary>
    /// A closed shell consists of connected faces that are oriented to provide a consistent (with normals outward) geometric boundary. The interior is not part
    /// of the shell. Within the boundary, the connected face set is topologically homeomorphic to a sphere (orientable and without holes).
    /// </summary>
    /// <remarks>
    /// Definition from IAI:
    /// An IfcClosedShell is a special case of an IfcConnectedFaceSet, where the connected faces form a closed union of faces. All faces have to be
    /// consistently oriented, so that the normals point outwards.The use of closed shells is recommended for describing solid boundaries and for internally
    /// disjoint sets of closed polyhedral regions as used in geometric models.
    /// 
    /// Formal Propositions:<ul><li>Consistent Normal Orientation
    /// All faces have to be oriented in such a way that their normals are directed towards the outside of the closed shell. This is achieved by orienting the
    /// normals of non-negated faces according to Egenhofer's rule of closed polyhedra (see below, and FOLDOC).
    /// </li>
    /// 
    /// <li>No Non-Manifold Point
    /// Every point P in CfsFaces has to be a manifold point, i.e., there exists an open environment (r-Neighborhood) such that all points of this
    /// environment are homeomorphic to 3-D Euclidean space.
    /// WC: vol. 1, sec. 6.5.6 (Hypothesis 4)
    /// </li>
    /// 
    /// <li>Boundedness
    /// Every open cover of CfsFaces must have a finite subcover.
    /// WC: vol. 1, sec. 6.5.5
    /// </li>
    /// 
    /// <li>Connectedness
    /// Every pair of points in CfsFaces can be connected with a continuous curve.
    /// WC: vol. 1, sec. 6.5.5
    /// </li></ul>
    /// 
    /// Egenhofer's Rule of Closed Polyhedra
    /// If the orientation of one face of a polyhedron is counterclockwise as seen from outside, then the orientation of all adjacent faces must also be
    /// counterclockwise as seen from outside.
    /// </remarks>
    public sealed class IfcClosedShell : IfcConnectedFaceSet, IIfcShell
    {
        /// <summary>
        /// Returns the IfcClassId of this instance.
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcClosedShell; }

        /// <summary>
        /// Constructs an instance.
        /// </summary>
        public IfcClosedShell(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>/*IfcFace*/> cfsFaces_1)
            : this(database, id,
                    cfsFaces_1, 
                    ComputeContentHash(cfsFaces_1)) 
        {
            // The public constructor registers the instance. Spawn relies on the private
            // constructor to avoid that.
            AddToDatabase(); 
        }

        /// <summary>
        /// The face list is held by the connected face set base, so this type adds no field of its
        /// own. This constructor does not register the instance.
        /// </summary>
        private IfcClosedShell(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>/*IfcFace*/> cfsFaces_1, uint contentHash)
            : base(database, id, cfsFaces_1, contentHash)
        {
        }
          
        /// <summary>
        /// Constructs a new if needed instance.
        /// </summary>
        /// <remarks>An instance with the same content might already exists in db, in that case returns the old existing one.</remarks>
        public static IfcClosedShell Spawn(IfcDatabase db, 
                                                  Entry<ReadOnlyCollection<IfcId>/*IfcFace*/> cfsFaces_1)
        {
            // One hash value serves both the probe and any new instance.
            uint contentHash = ComputeContentHash(cfsFaces_1);
            // The unregistered probe carries no database and IfcId.Null. It is only used for the
            // ExistingIfcId lookup.
            var existing = db.ExistingIfcId(new IfcClosedShell(null, IfcId.Null, 
                                                  cfsFaces_1, 
                                                  contentHash));
            // With several matches, the smallest id is returned.
            if (existing != null) 
            {
                return (IfcClosedShell)db.GetObject(new IfcId(existing.Select(x => x.Id).Min())); 
            }
            // The new id is one past the current maximum.
            var closedShell = new IfcClosedShell(db, new IfcId(db.MaxIfcId() + 1), 
                                                  cfsFaces_1, 
                                                  contentHash);
            // The instance is added explicitly because the private constructor does not add it.
            closedShell.AddToDatabase();
            return closedShell;
        }

        /// <summary>
        /// Tries to construct an instance of IfcClosedShell from a db, a destination IfcId, a QGuid and the parameters.
        /// </summary>
        /// <param name="database">IfcDatabase being imported to.</param>
        /// <param name="id">Id of the destination object.</param>
        /// <param name="c">Obtevia Common id for the destination object.</param>
        /// <param name="data">Parameter data as a list string.</param>
        /// <returns>Returns true if succeded. Otherwise an empty instance is created.</returns>
        public static (bool, IfcBase) TryClosedShellFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool result = true;
            // A missing parameter is read as "$".
            var p0 = 0 < data.Count ? data[0] : "$";
            // On a parse error the message is logged and the faces fall back to a null entry
            // holding an empty collection. The instance is still created.
            Entry<ReadOnlyCollection<IfcId>/*IfcFace*/> cfsFaces_1; if(!ImportIO.TryFromIfcString(p0, out cfsFaces_1)) { result = false; Messages.Handle(Messages.Type.Error, "IfcClosedShell " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + p0); cfsFaces_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }

            var r = new IfcClosedShell(database, id,
                                                  cfsFaces_1);
            return (result, r);
        }
         
        /// <summary>
        /// Returns an Ifc STEP representation of the instance.
        /// </summary>
        public override string ToString()
        {
            // Only the class keyword differs from the base face set output. The face list is
            // written as entity references.
            return ImportIO.ToIfcString(IfcId) + "= IFCCLOSEDSHELL(" + 
                            ImportIO.ToIfcString(CfsFaces) + ");";
        }

        /// <summary>
        /// Returns a list of all IfcIds directly referenced from this instance.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // All references are the faces held by the base.
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Constructs a copy of this instance on another database with the IfcIds of the instance and all referenced
        /// instances replaced with the mapped ones.
        /// This function is called recursively for referenced instances.
        /// </summary>
        /// <param name="map">Map for the IfcId replacement.</param>
        /// <param name="other">IfcDatabase where the new instance will be added.</param>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The own id and every face id are remapped into the target database's id space.
            var ifcId = IfcId.IfcIdCopy(map); 
            var cfsFaces_1 = CfsFaces.IfcIdCopy(map);
            // The public constructor adds the copy to the other database.
            var copy = new IfcClosedShell(other, ifcId, 
                                 cfsFaces_1);
        }

        /// <summary>
        /// Compares to another object, also if it's null.
        /// Two instances of IfcBase are considered the same data if
        /// they are the same type and have the same content, but not neccessarily the same id.
        /// </summary>
        /// <param name="item">The item this compares to.</param>
        public override bool SameData(IIfcBase item) { return SameContent(item); }

        /// <summary>
        /// Compares to another object, also if it's null.
        /// Two instances of IfcBase are considered the same content if
        /// they are the same type and have the same content, so database and id is ignored.
        /// </summary>
        /// <param name="item">The item this compares to.</param>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (item is IfcClosedShell ifcClosedShell)
                return CfsFaces.ContentEqualsExpressSet(ifcClosedShell.CfsFaces);
            return false; 
        }

        /// <summary>
        /// Calculates a content based hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>/*IfcFace*/> cfsFaces_1)
        {
            var crc = new Crc32();
            // The faces are hashed as an express set, matching the set comparison in SameContent.
            crc.AddExpressSet(cfsFaces_1);
            return crc.Inverse;
        }

        /// <summary>
        /// Returns empty because IfcClosedShell does not have an attribute of IfcRelAssociates. 
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Calculates a deep content based hash.
        /// </summary>
        /// <param name="addOns">An IfcId map of sorted add on instances.</param>
        /// <param name="callAsAddOn">If true the instance is handled as an add on to another (this function should only be called once with false).</param>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            // The faces are hashed deeply, so equal geometry under different ids gives the same
            // hash.
            ImportDeepComparison.AddDeepHashExpressSet(crc, Database, CfsFaces, addOns);
            var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var l) ? l : null;
            // Add-ons are hashed after the faces, in the same order DeepEquals uses.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Compares to another object with deep comparison.
        /// </summary>
        /// <param name="thisAddOns">An IfcId map of sorted add on instances on this.</param>
        /// <param name="item">The item to compare to.</param>
        /// <param name="itemAddOns">An IfcId map of sortedadd on instances on item.</param>
        /// <param name="callAsAddOn">If true the instance is handled as an add on to another.</param>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if(item == null) return false;
            if(!(item is IfcClosedShell other)) return false;
            // The faces are compared first. Add-ons are checked only if the faces match.
            if(!ImportDeepComparison.DeepEqualsExpressSet(Database, CfsFaces, thisAddOns, 
                             other.Database, other.CfsFaces, itemAddOns)) return false;
            // Each side reads its add-ons from its own map under its own id.
            var thisAddOns0 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var l) ? l : null;
            var otherAddOns0 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var l0) ? l0 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns0, thisAddOns, 
                            other.Database, otherAddOns0, itemAddOns, true);
        }
    }
}
