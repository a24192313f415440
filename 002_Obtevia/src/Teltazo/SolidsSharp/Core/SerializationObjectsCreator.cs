/*
 * Maps each SerializationType tag to two things: the format version number for that kind of
 * object, and the static Read method that rebuilds it from an IwObjectsReader. The two switches
 * cover the same set of types, which span brep and polygonal topology, surfaces, curves,
 * attributes, profiles and debug polylines. Both switches throw IwException for any other tag, so
 * adding a serializable type means adding it to both.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using OblaVio.Profiles;

namespace Teltazo.SolidsSharp.Core
{
    public static class SerializationObjectsCreator
    {
        /// <summary>
        /// Gives 1 for most types, 2 for eFace, eCFace, eCEdge, ePolyFace and eCylinder, and 3 for
        /// eCompositeCurve. For example, eCylinder gives 2 while eCone gives 1.
        /// </summary>
        public static int Version(SerializationType type)
        {
            // Arms are tried as patterns, and any tag not listed reaches the discard arm and
            // throws. That includes an enum value cast from an integer outside the named members.
            return type switch
            {
                SerializationType.eBrep
                or  SerializationType.eRegion
                or  SerializationType.eShell
                or  SerializationType.eFaceuse
                or  SerializationType.eLoopuse
                or  SerializationType.eEdgeuse
                or  SerializationType.eVertexuse
                or  SerializationType.eLoop
                or  SerializationType.eEdge
                or  SerializationType.eVertex

                or  SerializationType.ePolyBrep
                or  SerializationType.ePolyRegion
                or  SerializationType.ePolyShell
                or  SerializationType.ePolyLoop
                or  SerializationType.ePolyEdge
                or  SerializationType.ePolyVertex

                or  SerializationType.eBSplineSurface
                or  SerializationType.ePlane
                or  SerializationType.eCone
                or  SerializationType.eSphere
                or  SerializationType.eSurfOfRevolution
                or  SerializationType.eSurfOfExtrusion
                or  SerializationType.eTorus
                or  SerializationType.eOffsetSurface
                or  SerializationType.eNurbsSurface
                or  SerializationType.eNurbsCurve

                or  SerializationType.eLine
                or  SerializationType.eCircle
                or  SerializationType.eEllipse
                or  SerializationType.eParabola
                or  SerializationType.eHyperbola
                or  SerializationType.eBSplineCurve

                or  SerializationType.eUVComponentCurve
                or  SerializationType.eUVCompositeCurve

                or  SerializationType.eSine

                or  SerializationType.eTaggedAttribute
                or  SerializationType.eTaggedPointerAttribute
                or  SerializationType.eTaggedIntAttribute
                or  SerializationType.eTaggedIntListAttribute
                or  SerializationType.eColorAttribute
                or  SerializationType.eProfile2d
                or  SerializationType.eProfile3d
                or  SerializationType.eDebugPolyLine => 1,
                 
                SerializationType.eFace
                or  SerializationType.eCFace
                or  SerializationType.eCEdge
                or  SerializationType.ePolyFace
                or  SerializationType.eCylinder => 2,

                SerializationType.eCompositeCurve => 3,
              
                _ => throw new IwException("Unknown type"),
            };
        }

        
        /// <summary>
        /// The tag alone picks which class's static Read runs, and reader is passed through
        /// unchanged. The reader must therefore already sit where that type's data begins. opts is
        /// handed on by readonly reference to every Read.
        /// </summary>
        public static IwObject ReadObject(SerializationType type, IwObjectsReader reader, in SerializationOpts opts)
        {
            // If the tag does not match the data that follows, the wrong Read consumes those
            // bytes.
            return type switch
            {
                SerializationType.eBrep => IwBrep.Read(reader, in opts),
                SerializationType.eRegion => IwRegion.Read(reader, in opts),
                SerializationType.eShell => IwShell.Read(reader, in opts),
                SerializationType.eFace => IwFace.Read(reader, in opts),
                SerializationType.eFaceuse => IwFaceuse.Read(reader, in opts),
                SerializationType.eLoop => IwLoop.Read(reader, in opts),
                SerializationType.eLoopuse => IwLoopuse.Read(reader, in opts),
                SerializationType.eEdge => IwEdge.Read(reader, in opts),
                SerializationType.eEdgeuse => IwEdgeuse.Read(reader, in opts),
                SerializationType.eVertex => IwVertex.Read(reader, in opts),
                SerializationType.eVertexuse => IwVertexuse.Read(reader, in opts),
                SerializationType.eCFace => IwCFace.Read(reader, in opts),
                SerializationType.eCEdge => IwCEdge.Read(reader, in opts),
                SerializationType.ePolyBrep => IwPolyBrep.Read(reader, in opts),
                SerializationType.ePolyRegion => IwPolyRegion.Read(reader, in opts),
                SerializationType.ePolyShell => IwPolyShell.Read(reader, in opts),
                SerializationType.ePolyFace => IwPolyFace.Read(reader, in opts),
                SerializationType.ePolyLoop => IwPolyLoop.Read(reader, in opts),
                SerializationType.ePolyEdge => IwPolyEdge.Read(reader, in opts),
                SerializationType.ePolyVertex => IwPolyVertex.Read(reader, in opts),
                SerializationType.eBSplineSurface => IwBSplineSurface.Read(reader, in opts),
                SerializationType.ePlane => IwPlane.Read(reader, in opts),
                SerializationType.eCone => IwCone.Read(reader, in opts),
                SerializationType.eCylinder => IwCylinder.Read(reader, in opts),
                SerializationType.eSphere =>  IwSphere.Read(reader, in opts),
                SerializationType.eSurfOfRevolution => IwSurfOfRevolution.Read(reader, in opts),
                SerializationType.eSurfOfExtrusion => IwSurfOfExtrusion.Read(reader, in opts),
                SerializationType.eTorus => IwTorus.Read(reader, in opts),
                SerializationType.eOffsetSurface => IwOffsetSurface.Read(reader, in opts),
                SerializationType.eNurbsSurface => IwNurbsSurface.Read(reader, in opts),
                SerializationType.eLine => IwLine.Read(reader, in opts),
                SerializationType.eCircle => IwCircle.Read(reader, in opts),
                SerializationType.eEllipse => IwEllipse.Read(reader, in opts),
                SerializationType.eParabola => IwParabola.Read(reader, in opts),
                SerializationType.eHyperbola => IwHyperbola.Read(reader, in opts),
                SerializationType.eBSplineCurve => IwBSplineCurve.Read(reader, in opts),
                SerializationType.eNurbsCurve => IwNurbsCurve.Read(reader, in opts),
                SerializationType.eUVComponentCurve => IwUVComponentCurve.Read(reader, in opts),
                SerializationType.eUVCompositeCurve => IwUVCompositeCurve.Read(reader, in opts),
                SerializationType.eCompositeCurve => IwCompositeCurve.Read(reader, in opts),
                SerializationType.eSine => IwSine.Read(reader, in opts),
                SerializationType.eTaggedAttribute => IwTaggedAttribute.Read(reader, in opts),
                SerializationType.eTaggedPointerAttribute => IwTaggedPointerAttribute.Read(reader, in opts),
                SerializationType.eTaggedIntAttribute => IwTaggedIntAttribute.Read(reader, in opts),
                SerializationType.eTaggedIntListAttribute => IwTaggedIntListAttribute.Read(reader, in opts),
                SerializationType.eColorAttribute => IwColorAttribute.Read(reader, in opts),
                SerializationType.eProfile2d => Profile2D.Read(reader, in opts),
                SerializationType.eProfile3d => Profile3D.Read(reader, in opts),
                SerializationType.eDebugPolyLine => DebugPolyLine.Read(reader, in opts),
                _ => throw new IwException("Unknown type"),
            };
        }       
    }
}
