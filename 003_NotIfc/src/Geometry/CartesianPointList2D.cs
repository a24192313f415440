/*
 * Wraps a list of 2D coordinates with optional string tags, moving between IFC4 or IFC4x3 entities
 * and a version-neutral object. Tags are plain strings on the wrapper but are stored as ids of
 * string entities in the IFC4x3 database. So the IFC4x3 reading constructor resolves each id with
 * GetString, and Spawn creates one string entity per tag. The IFC4 paths read no tags from the
 * entity.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
   public sealed class CartesianPointList2D : CartesianPointList
   {
      /// <summary>
      /// Each inner list holds one point's coordinates; null when unset.
      /// </summary>
      public readonly ReadOnlyCollection<ReadOnlyCollection<double>> CoordList;
      public readonly ReadOnlyCollection<string> TagList;

      public override RepresentationItemId RepresentationItemId => RepresentationItemId.CartesianPointList2D;

      /// <summary>
      /// IFC4 reading: TagList is always null on this path.
      /// </summary>
      public CartesianPointList2D(Ifc4.IfcCartesianPointList2D item)
         : this(
              Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
              item.IfcId,
              item.CoordList.HasValue ? item.CoordList.Value : null,
              null
              )
      {
      }

      /// <summary>
      /// Tags are resolved one by one through the entity's database, keeping their order; an unset
      /// or null tag list gives a null TagList.
      /// </summary>
      public CartesianPointList2D(Ifc4x3Add2.IfcCartesianPointList2D item)
        : this(
              Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
              item.IfcId,
              item.CoordList.HasValue ? item.CoordList.Value : null,
              item.TagList.HasValue && item.TagList.Value != null ? new ReadOnlyCollection<string>(item.TagList.Value.Select(ifcId => item.Database.GetString(ifcId)).ToArray()) : null
              )
      {
      }

      /// <summary>
      /// Private, as the class is sealed; only the entity constructors and Spawn build instances.
      /// </summary>
      private CartesianPointList2D(
         Obtevia.MicroIfc.IfcVersion version,
         IfcId ifcId,
         ReadOnlyCollection<ReadOnlyCollection<double>> coordList,
         ReadOnlyCollection<string> tagList
         )
         : base(version, ifcId)
      {
         CoordList = coordList;
         TagList = tagList;
      }

      /// <summary>
      /// Writes the point list for db.Version and returns a wrapper holding the caller's
      /// coordinates and tags; a null coordList is written as a null entry.
      /// </summary>
      public static CartesianPointList2D Spawn(
         Database db,
         ReadOnlyCollection<ReadOnlyCollection<double>> coordList,
         ReadOnlyCollection<string> tagList
         )
      {
         switch (db.Version)
         {
            case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
               throw new Exception("Ifc2x3Tc1.IfcCartesianPointList2D does not exist.");

            case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
               var pointsIfc4 = Ifc4.IfcCartesianPointList2D.Spawn(db.Database4, coordList == null ? new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Value, coordList));
               return new CartesianPointList2D(
                  Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
                  pointsIfc4.IfcId,
                  coordList,
                  tagList
                  );

            case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
               var db4x3add2 = db.Database4x3Add2;
               // Each tag becomes a new string entity whose id takes its place, and a null tag
               // becomes IfcId.Null; for example tags ["A", null] give [new id, IfcId.Null]. These
               // string entities are written before the point list itself.
               var pointsIfc4x3 = Ifc4x3Add2.IfcCartesianPointList2D.Spawn(
                  db4x3add2,
                  coordList == null ? new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Value, coordList),
                  tagList == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(tagList.Select(x => x == null ? IfcId.Null : Ifc4x3Add2.ObteviaString.Spawn(db4x3add2, x).IfcId).ToArray()))
                  );
               // The wrapper keeps the caller's strings, not the ids written for them.
               return new CartesianPointList2D(
                  Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
                  pointsIfc4x3.IfcId,
                  coordList,
                  tagList
                  );

            default:
               throw new NotImplementedException(db.Version.ToString());
         }
      }

   }
}
