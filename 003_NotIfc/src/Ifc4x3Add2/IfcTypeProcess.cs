// ## This file was generated ##
using ImportIO = NotIfc.ImportIO;
using SharedExtensions = NotIfc.SharedExtensions;
using ImportExtensions = NotIfc.ImportExtensions;
using SharedDeepComparison = NotIfc.SharedDeepComparison;
using ImportDeepComparison = NotIfc.ImportDeepComparison;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Abstract with no public constructor or Spawn, so it is built only through a subclass
    /// constructor, which must pass a content hash; it adds three id attributes to IfcTypeObject.
    /// </summary>
    public abstract class IfcTypeProcess : IfcTypeObject, IIfcProcessSelect
    {
        public readonly Entry<IfcId> Identification;
        public readonly Entry<IfcId> LongDescription;
        public readonly Entry<IfcId> ProcessType;
        protected IfcTypeProcess (IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> processType_9, uint contentHash) :
             base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, contentHash) {
            Identification = identification_7;
            LongDescription = longDescription_8;
            ProcessType = processType_9;
        }
        /// <summary>
        /// Extends the base id list with Identification, LongDescription and ProcessType, each
        /// yielded only when it is set and not a null id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            foreach (var x in base.ReferencedIfcIds()) yield return x;
            if (Identification.Data == DataEntry.Value) { 
                var id = Identification.Value;
                if (!id.IsNull) yield return Identification.Value; }
            if (LongDescription.Data == DataEntry.Value) { 
                var id = LongDescription.Value;
                if (!id.IsNull) yield return LongDescription.Value; }
            if (ProcessType.Data == DataEntry.Value) { 
                var id = ProcessType.Value;
                if (!id.IsNull) yield return ProcessType.Value; }
            yield break; }
        /// <summary>
        /// Scans all IfcRelAssignsToProcess entities on each enumeration and keeps those whose
        /// RelatingProcess is set and equals this IfcId.
        /// </summary>
        public IEnumerable<IfcRelAssignsToProcess> OperatesOn { 
            get {
                return Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssignsToProcess).Select(x => (IfcRelAssignsToProcess) x).Where(x => x.RelatingProcess.Data==DataEntry.Value && x.RelatingProcess.Value == IfcId);
            }
        }
    }
}
