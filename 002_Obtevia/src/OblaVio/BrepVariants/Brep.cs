/*
 * Wraps one B-rep object, either a full IwBrep or an IwPolyBrep, or nothing, behind a single value
 * type so callers can handle both kinds without branching. The item sits in an attributed variant
 * holder that is set once by a constructor or an implicit conversion and read back through the Get
 * accessors. Drawing, cache clearing and emptiness checks switch on the runtime type and forward
 * to the matching object. Serialization is handed to BrepSerialization, and equality treats every
 * empty Brep as equal to every other.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using static Obtevia.ManagedObjectPool;
using OblaVio.BrepAnalysis;
using OblaVio.ReadWrite;
using OblaVio.Utils;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace OblaVio.BrepVariants
{
  /// <summary>
  /// Represents a Brep.  Could be a full IwBrep or a IwPolyBrep or empty
  /// </summary>
  public readonly struct Brep: IEquatable<Brep>
  {
    public static short CurrentVersion;

    private readonly IAttributedVariantHolder _variant;

    public bool Is<T>() => _variant.Is<T>();

    /// <summary>
    /// The cast throws InvalidCastException when the holder was built for a different type, so
    /// check Is&lt;T&gt;() first.
    /// </summary>
    public T Get<T>() where T : IwAObject => ((AttributedVariantHolder<T>)_variant).Item;

    public IwAObject Get() => _variant.Get();

    public static Brep Empty()
    {
      // The cast picks the IwBrep constructor, since a bare null matches both constructors; the
      // result holds a null item.
      return new Brep((IwBrep?)null);
    }

    /// <summary>
    /// A null item counts as empty, each known type is checked by BrepAnalysis, and any other held
    /// type counts as non-empty.
    /// </summary>
    public bool IsEmpty() => Get() switch
    {
      null => true,
      IwBrep brep => BrepAnalysis.BrepAnalysis.IsEmpty(brep),
      IwPolyBrep polyBrep => BrepAnalysis.BrepAnalysis.IsEmpty(polyBrep),
      _ => false
    };


    #region IwBrep variant
    public Brep(IwBrep brep)
    {
      _variant = new AttributedVariantHolder<IwBrep>(brep);
    }

    public static implicit operator Brep(IwBrep brep) => new Brep(brep);
    public static explicit operator IwBrep(Brep var) => var.Get<IwBrep>();
    #endregion
    #region IwPolyBrep
    public Brep(IwPolyBrep polyBrep)
    {
      _variant = new AttributedVariantHolder<IwPolyBrep>(polyBrep);
    }

    public static implicit operator Brep(IwPolyBrep polyBrep) => new Brep(polyBrep);
    public static explicit operator IwPolyBrep(Brep var) => var.Get<IwPolyBrep>();
    #endregion



    #region Serialization
    /// <summary>
    /// Reads a brep from the binary stream
    /// </summary>
    /// <param name="reader">Reader with the binary stream contents</param>
    /// <returns>The brep that was read</returns>
    public static Brep ReadBinary(BinaryReader reader) => BrepSerialization.ReadBinary(reader);
    public static Brep ReadFromFile(string filePath) => BrepSerialization.ReadFromFile(filePath);
    public static List<Brep> ReadListFromFile(string filePath) => BrepSerialization.ReadListFromFile(filePath);



    public void WriteToFile(string filePath, SerializationOpts? opts = null)
    {
      // A null item is written as a default-constructed IwBrep, so the serializer never receives a
      // null brep.
      if(Get() == null)
        BrepSerialization.WriteToFile(new IwBrep(), filePath, opts);
      else
        BrepSerialization.WriteToFile(this, filePath, opts);
    }

    public void WriteBinary(BinaryWriter writer, SerializationOpts? opts = null)
    {
      // Same substitution as WriteToFile, so the binary stream gets a record for an empty Brep
      // too.
      if(Get() == null)
        BrepSerialization.WriteBinary(new IwBrep(), writer, opts);
      else
        BrepSerialization.WriteBinary(this, writer, opts);
    }


    #endregion

    public void Draw(int mode)
    {
      switch(Get())
      {
        case IwBrep brep:
          brep.Draw(mode);
          break;
        case IwPolyBrep polyBrep:
          polyBrep.Draw(mode);
          break;
      }
    }
    public void Draw()
    {
      switch(Get())
      {
        case IwBrep brep:
          brep.Draw();
          break;
        case IwPolyBrep polyBrep:
          polyBrep.Draw(false);
          break;
      }
    }


    #region Equality
    /// <summary>
    /// Two empty Breps are equal even when they hold different objects, for example a null item and
    /// an IwBrep that BrepAnalysis reports as empty; otherwise the wrapped objects' own Equals
    /// decides.
    /// </summary>
    public bool Equals(Brep other)
    {
      // Special Case for Empty Breps
      if(!IsEmpty())
        return Get().Equals(other.Get());
      return other.IsEmpty();
    }
    public override bool Equals(object? obj) => obj is Brep brep && Equals(brep);
    /// <summary>
    /// Empty-but-equal Breps can hash differently.
    /// </summary>
    public override int GetHashCode() => Get()?.GetHashCode() ?? 0;
    #endregion


    #region ClearCache
    public void ClearCache()
    {
      switch(Get())
      {
        case IwBrep brep:
          brep.ClearCache();
          break;
        case IwPolyBrep polyBrep:
          polyBrep.ClearCache();
          break;
      }
    }



    /// <summary>
    /// IwPolyBrep is given no deeper clear, so it falls back to its normal ClearCache.
    /// </summary>
    public void DeepClearCache()
    {
      switch(Get())
      {
        case IwBrep brep:
          brep.DeepClearCache();
          break;
        case IwPolyBrep polyBrep:
          polyBrep.ClearCache();
          break;
      }
    }
    #endregion
    #region ToString
    public override string ToString() => Get().ToString();
    #endregion
  }
}
