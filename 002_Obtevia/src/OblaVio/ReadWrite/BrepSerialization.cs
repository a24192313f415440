/*
 * Converts between the BrepVariants.Brep wrapper and the object serializer in both directions,
 * through files, binary streams, strings and byte arrays. Writers unwrap the brep with Get() and
 * hand the underlying IwBrep or IwPolyBrep to the matching ReadWriteUtils overload, and any other
 * wrapped type throws IwException. Readers let ObjectsSerializator load a list of IwObject and
 * then map it back. They return Brep.Empty() for single reads, or null for list reads, when
 * loading fails or the content does not fit.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace OblaVio.ReadWrite
{
  public static class BrepSerialization
  {
    /// <summary>
    /// The two cases call separately typed overloads, so the IwBrep or IwPolyBrep version is
    /// chosen; opts is passed through unchanged and is null by default.
    /// </summary>
    public static bool WriteToFile(this BrepVariants.Brep brep, string filePath, in SerializationOpts? opts = null)
    {
      switch (brep.Get())
      {
        case IwBrep brepObj:
          return ReadWriteUtils.WriteToFile(brepObj, filePath, opts);
        case IwPolyBrep polyBrepObj:
          return ReadWriteUtils.WriteToFile(polyBrepObj, filePath, opts);
        default:
          throw new IwException("incorrect brep type");
      }
    }

    public static bool WriteBinary(this BrepVariants.Brep brep, BinaryWriter writer, in SerializationOpts? opts = null)
    {
      switch (brep.Get())
      {
        case IwBrep brepObj:
          return ReadWriteUtils.WriteBinary(brepObj, writer, opts);
        case IwPolyBrep polyBrepObj:
          return ReadWriteUtils.WriteBinary(polyBrepObj, writer, opts);
        default:
          throw new IwException("incorrect brep type");
      }
    }

    public static bool WriteToString(this BrepVariants.Brep brep, out string str, in SerializationOpts? opts = null)
    {
      switch (brep.Get())
      {
        case IwBrep brepObj:
          return ReadWriteUtils.WriteToString(brepObj, out str, opts);
        case IwPolyBrep polyBrepObj:
          return ReadWriteUtils.WriteToString(polyBrepObj, out str, opts);
        default:
          throw new IwException("incorrect brep type");
      }
    }

    public static bool WriteToFile(this List<BrepVariants.Brep> breps, string filePath, in SerializationOpts? opts = null)
    {
      // Each wrapper is unwrapped and cast to IwObject so one call writes the whole list; a
      // wrapped value that is not an IwObject makes the cast throw.
      var objs = breps.Select(brep => (IwObject)brep.Get()).ToList();
      return ReadWriteUtils.WriteToFile(objs, filePath, opts);
    }

    public static BrepVariants.Brep ReadFromFile(string filePath)
    {
      // The serializer's second out value is discarded; only the loaded object list is used.
      if (!ObjectsSerializator.ReadFromFile(filePath, out var obj, out var _))
      {
        return BrepVariants.Brep.Empty();
      }

      return ListToBrep(obj);
    }

    public static BrepVariants.Brep ReadBinary(BinaryReader reader)
    {
      if (!ObjectsSerializator.ReadBinary(reader, out var obj, out var _))
      {
        return BrepVariants.Brep.Empty();
      }

      return ListToBrep(obj);
    }

    public static BrepVariants.Brep ReadFromString(string str)
    {
      if (!ObjectsSerializator.ReadFromString(str, out var obj))
      {
        return BrepVariants.Brep.Empty();
      }

      return ListToBrep(obj);
    }

    /// <summary>
    /// Unlike the single-brep readers, failure here yields null rather than an empty list, so
    /// callers must check for null.
    /// </summary>
    public static List<BrepVariants.Brep> ReadListFromFile(string filePath)
    {
      if (!ObjectsSerializator.ReadFromFile(filePath, out var obj, out var _))
      {
        return null;
      }

      return ListToBrepList(obj);
    }

    public static List<BrepVariants.Brep> ReadListBinary(BinaryReader reader)
    {
      if (!ObjectsSerializator.ReadBinary(reader, out var obj, out var _))
      {
        return null;
      }

      return ListToBrepList(obj);
    }

    /// <summary>
    /// Writes with default options into a MemoryStream and returns a copy of its bytes as an array.
    /// </summary>
    public static byte[] BrepToBytes(BrepVariants.Brep brep)
    {
      using (var stream = new MemoryStream())
      using (var writer = new BinaryWriter(stream))
      {
        brep.WriteBinary(writer);
        return stream.ToArray();
      }
    }

    /// <summary>
    /// Wraps the array in a stream and lets Brep.ReadBinary parse it; the stream and the reader are
    /// both disposed after the read.
    /// </summary>
    public static BrepVariants.Brep BytesToBrep(byte[] serialized)
    {
      using (var stream = new MemoryStream(serialized))
      using (var reader = new BinaryReader(stream))
      {
        return BrepVariants.Brep.ReadBinary(reader);
      }
    }

    /// <summary>
    /// Accepts only a list of exactly one object. Zero or several objects, or one object that is
    /// neither IwBrep nor IwPolyBrep, give Brep.Empty(). For example, a file holding two breps read
    /// this way yields Empty, while ReadListFromFile would return both.
    /// </summary>
    private static BrepVariants.Brep ListToBrep(IList<IwObject> objects)
    {
      if (objects.Count != 1)
      {
        return BrepVariants.Brep.Empty();
      }

      switch (objects[0])
      {
        case IwBrep brepObj:
          return new BrepVariants.Brep(brepObj);
        case IwPolyBrep polyBrepObj:
          return new BrepVariants.Brep(polyBrepObj);
        default:
          return BrepVariants.Brep.Empty();
      }
    }

    private static List<BrepVariants.Brep> ListToBrepList(IList<IwObject> objects)
    {
      var list = new List<BrepVariants.Brep>();
      // An empty input gives an empty list, not null.
      foreach (var obj in objects)
      {
        switch (obj)
        {
          case IwBrep brepObj:
            list.Add(new BrepVariants.Brep(brepObj));
            break;
          case IwPolyBrep polyBrepObj:
            list.Add(new BrepVariants.Brep(polyBrepObj));
            break;
          default:
            // All-or-nothing: one object of another type discards the entries built so far and
            // returns null for the whole list.
            return null;
        }
      }

      return list;
    }
  }
}
