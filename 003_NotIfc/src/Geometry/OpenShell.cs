/*
 * Wraps an open shell read from any of three IFC schema versions in one version-independent type,
 * and can also create a new one. Each public constructor reads the face list from a
 * schema-specific item. If that entry holds no value, it passes null instead. It then tags the
 * result with its schema version and chains to the private constructor. Spawn works the other way:
 * it first writes a new entity into the part of the database that matches db.Version, then wraps
 * that entity's IfcId together with the caller's face list.
 */
using Obtevia.MicroIfc;
using System;

namespace NotIfc.Geometry
{
    /// <summary>
    /// An open shell is a connected face set that does not need to enclose a volume.
    /// </summary>
    public sealed class OpenShell : ConnectedFaceSet, IShell
    {
        /// <summary>
        /// Overrides the kind reported by ConnectedFaceSet, so code that switches on
        /// RepresentationItemId sees an open shell.
        /// </summary>
        public override RepresentationItemId RepresentationItemId { get { return RepresentationItemId.OpenShell; } }

        /// <summary>
        /// A face list entry without a value becomes null. The two overloads below do the same for
        /// the other schema versions.
        /// </summary>
        public OpenShell(NotIfc.Ifc2x3.IfcOpenShell item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.CfsFaces.HasValue ? item.CfsFaces.Value : null) { }

        public OpenShell(NotIfc.Ifc4.IfcOpenShell item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.CfsFaces.HasValue ? item.CfsFaces.Value : null) { }

        public OpenShell(NotIfc.Ifc4x3Add2.IfcOpenShell item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.CfsFaces.HasValue ? item.CfsFaces.Value : null) { }

        /// <summary>
        /// Shared target of the three item constructors and of Spawn. The version argument records
        /// which schema the IfcId belongs to.
        /// </summary>
        private OpenShell(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, System.Collections.ObjectModel.ReadOnlyCollection<IfcId> cfsFaces) : base(version, ifcId, cfsFaces) { }

        /// <summary>
        /// Creates the entity in the version-specific store and returns a wrapper for it. A null
        /// cfsFaces is written as a Null entry, so the attribute is left unset. Any other list,
        /// including an empty one, is written as a Value entry.
        /// </summary>
        public static OpenShell Spawn(Database db, System.Collections.ObjectModel.ReadOnlyCollection<IfcId> cfsFaces)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    // The schema entity is spawned first because the wrapper needs the IfcId
                    // assigned to it.
                    var item2x3 = NotIfc.Ifc2x3.IfcOpenShell.Spawn(db.Database2x3,
                        cfsFaces == null ? new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, null) :
                        new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, cfsFaces));
                    // The wrapper is built from the caller's cfsFaces argument, not from item2x3's
                    // fields; only the id is taken from the new entity.
                    return new NotIfc.Geometry.OpenShell(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item2x3.IfcId, cfsFaces);
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    var item4 = NotIfc.Ifc4.IfcOpenShell.Spawn(db.Database4,
                        cfsFaces == null ? new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, null) :
                        new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, cfsFaces));
                    return new NotIfc.Geometry.OpenShell(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item4.IfcId, cfsFaces);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    var item4x3 = NotIfc.Ifc4x3Add2.IfcOpenShell.Spawn(db.Database4x3Add2,
                        cfsFaces == null ? new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, null) :
                        new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, cfsFaces));
                    return new NotIfc.Geometry.OpenShell(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item4x3.IfcId, cfsFaces);
                default:
                    // Reached for any version other than the three handled above. The message is
                    // the version's name.
                    throw new System.NotImplementedException(db.Version.ToString());
            }
        }
    }
}
