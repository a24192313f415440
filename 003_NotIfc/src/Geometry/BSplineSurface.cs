/*
 * Holds the attributes shared by B-spline surfaces but cannot be created through its own Spawn:
 * every case there throws. Concrete surface types create their entities themselves and pass these
 * attributes up through the protected constructor.
 */
using System;
using System.Collections.ObjectModel;
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
   public abstract class BSplineSurface : BoundedSurface
   {
      /// <summary>
      /// Nullable so a reading subclass can report an unset degree, while the Spawn methods take a
      /// plain int.
      /// </summary>
      public readonly int? UDegree;
      public readonly int? VDegree;
      /// <summary>
      /// A grid of control point ids held as a list of lists; null when unset.
      /// </summary>
      public readonly ReadOnlyCollection<ReadOnlyCollection<IfcId>> ControlPointsList;
      public readonly IfcBSplineSurfaceForm SurfaceForm;
      public readonly LOGICAL UClosed;
      public readonly LOGICAL VClosed;
      public readonly LOGICAL SelfIntersect;

      public override RepresentationItemId RepresentationItemId => RepresentationItemId.BSplineSurface;

      protected BSplineSurface(
         Obtevia.MicroIfc.IfcVersion version,
         IfcId ifcId,
         int? uDegree,
         int? vDegree,
         ReadOnlyCollection<ReadOnlyCollection<IfcId>> controlPointsList,
         IfcBSplineSurfaceForm surfaceForm,
         LOGICAL uClosed,
         LOGICAL vClosed,
         LOGICAL selfIntersect
         )
         : base(version, ifcId)
      {
         UDegree = uDegree;
         VDegree = vDegree;
         ControlPointsList = controlPointsList;
         SurfaceForm = surfaceForm;
         UClosed = uClosed;
         VClosed = vClosed;
         SelfIntersect = selfIntersect;
      }

      /// <summary>
      /// Never returns: the two newer versions have this entity only as abstract, IFC2x3 lacks it,
      /// and any other version throws NotImplementedException.
      /// </summary>
      public static BSplineSurface Spawn(
         Database db,
         int uDegree,
         int vDegree,
         ReadOnlyCollection<ReadOnlyCollection<IfcId>> controlPointsList,
         IfcBSplineSurfaceForm surfaceForm,
         LOGICAL uClosed,
         LOGICAL vClosed,
         LOGICAL selfIntersect
         )
      {
         switch (db.Version)
         {
            case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
               throw new Exception("Ifc2x3Tc1.IfcBSplineSurface does not exist.");

            case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
               throw new Exception("Ifc4Add2Tc1.IfcBSplineSurface is abstract.");

            case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
               throw new Exception("Ifc4x3Add2.IfcBSplineSurface is abstract.");

            default:
               throw new NotImplementedException(db.Version.ToString());
         }
      }
   }
}
