using System.Collections.Generic;
using Obtevia;
namespace NotIfc.Ifc4x3Add2 {
/// <summary>
/// Shared base for alignment parameter segments, holding the station tags that open and close the
/// segment.
/// </summary>
public 
abstract 
class 
IfcAlignmentParameterSegment : 
IfcBase {
    /// # StartTag
    /// Name of the start station of a segment, eg. BC
    public readonly Entry<IfcId> StartTag;
    
    /// # EndTag
    /// Name of the end station of a segment, eg. EC
    public readonly Entry<IfcId> EndTag;

    /// # Constructor
    /// adds content hash as a argument
    protected IfcAlignmentParameterSegment( IfcDatabase database, IfcId id, Entry<IfcId>  startTag_1, Entry<IfcId>  endTag_2, uint contentHash) 
        : base( database, id,  contentHash) {
        StartTag = startTag_1;
        EndTag = endTag_2;
    }


    /// # Referenced IfcIds
    /// Return IfcIds being referenced by this instance.
    public override IEnumerable<IfcId> ReferencedIfcIds() {
        // Unset or null tags are skipped, so callers only receive ids that actually point to
        // instances.
        if( StartTag.Data == DataEntry.Value
            && !StartTag.Value.IsNull)
            yield return StartTag.Value;
        if( EndTag.Data == DataEntry.Value
            && !EndTag.Value.IsNull)
            yield return EndTag.Value;
    }
}
}
