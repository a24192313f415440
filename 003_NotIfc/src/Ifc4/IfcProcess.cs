using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{

    /// 
    /// Description from IFC4: 
    /// 
    /// IfcProcess is defines a function or process by which a sequence of 
    /// production tasks are carried out on, or in relation to, the project 
    /// elements. IfcProcess is defines an activity that incorporates a 
    /// sequence of production tasks that are to carried out in the time or 
    /// process sequence defined for that activity. IfcProcess can be related to 
    /// the production of construction work that has time and an end point. It 
    /// can also be related to the production of specific elements such as earthworks. 
    /// The concept of process breakdown structures is defined in IFC 
    /// by the definition of different kinds of processes and their assignment to 
    /// elements.
    /// 

    ///  HISTORY New entity in IFC2x3 + TC1
    /// 
    /// IFC2x4 CHANGE  The attributes Identification and LongDescription have 
    /// been moved from IfcTask to IfcProcess. 
    /// 
    public abstract class IfcProcess : IfcObject, IIfcProcessSelect, IIfcBase, IEquatable<IIfcBase>
    {
        /// 
        /// The Identification defines the optional alphanumeric code assigned to 
        /// the IfcProcess, used for referencing purposes.
        /// 
        /// Recommendation: In order to allow a human comprehensible 
        /// indication and reference to objects during collaboration, the 
        /// individual IfcProcess should be uniquely identified within the 
        /// given project project and shold be used to provide a 
        /// more human readable way to reference to the process (instead of 
        /// GlobalId). The Identification should be identical with a 
        /// wording used on drawings, or in bills of quantity or other 
        /// documents.       
        /// 
        public readonly Entry<IfcId> Identification;

        ///         
        /// The LongDescription defines an explanatory detail of the activity process, or 
        /// its nature.
        /// 
        public readonly Entry<IfcId> LongDescription;

        /// <summary>
        /// Adds the process attributes to the object fields. The content hash is computed by the
        /// concrete subtype and passed through unchanged.
        /// </summary>
        protected IfcProcess(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> identification_6,
            Entry<IfcId> longDescription_7,
            uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
        {
            Identification = identification_6;
            LongDescription = longDescription_7;
        }

        /// <summary>
        /// Lists only the references that are actually set. An unset entry, or a set entry that
        /// holds a null id, yields nothing, so callers never receive a null id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var x in base.ReferencedIfcIds())
                yield return x;
            IfcId id;
            if (Identification.Data == DataEntry.Value)
            {
                id = Identification.Value;
                if (!id.IsNull)
                    yield return Identification.Value;
            }
            if (LongDescription.Data == DataEntry.Value)
            {
                id = LongDescription.Value;
                if (!id.IsNull)
                    yield return LongDescription.Value;
            }
        }

        //inverses 

        /// 
        /// In an work schedule or a work plan a process as can precede certain other processes. If so then the sequence relationship is established.
        /// Inverse Relationship is from the IfcRelSequence handle as RelatingProcess. 
        /// 
        public IEnumerable<IfcRelSequence> IsPredecessorTo
        {
            get
            {
                // Computed on every call by scanning all sequence relations in the database, so
                // the cost grows with the number of relations and the result always reflects the
                // current contents. A relation whose process is unset is skipped, not matched.
                return
                ((Database.GetAllEntitiesOfType(IfcClassId.IfcRelSequence)).Select(x => (IfcRelSequence)x))
                .Where(x => x.RelatingProcess.Data == DataEntry.Value && x.RelatingProcess.Value == IfcId);
            }
        }

        /// 
        /// In an work schedule or a work plan a process as can succeed certain other processes. If so then the sequence relationship is established.
        /// Inverse Relationship is from the IfcRelSequence handle as RelatedProcess. 
        /// 
        public IEnumerable<IfcRelSequence> IsSuccessorFrom
        {
            get
            {
                // Same full scan, but it matches on the related side, giving the relations in
                // which this process is the successor.
                return
                    ((Database.GetAllEntitiesOfType(IfcClassId.IfcRelSequence)).Select(x => (IfcRelSequence)x))
                    .Where(x => x.RelatedProcess.Data == DataEntry.Value && x.RelatedProcess.Value == IfcId);
            }
        }

        /// 
        /// This relationship associates objects to a process that will operate on, or carry out its function in relation to them.
        /// Inverse Relationship is from the IfcRelAssignsToProcess handle as RelatingProcess.
        /// 
        public IEnumerable<IfcRelAssignsToProcess> OperatesOn 
        {
            get
            {
                // Full scan of the assignment relations each time the property is read. Only
                // relations whose relating process is set and equals this id are returned.
                return (Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssignsToProcess))
                    .Select(x => (IfcRelAssignsToProcess)x)
                    .Where(x => x.RelatingProcess.Data == DataEntry.Value && x.RelatingProcess.Value == IfcId);
            }
        }

    }
}
