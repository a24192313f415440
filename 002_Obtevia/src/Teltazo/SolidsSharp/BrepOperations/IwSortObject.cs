using System;

namespace Teltazo.SolidsSharp.BrepOperations
{
  /// <summary>
  /// Used in an generic list to sort an object.
  /// </summary>
  public class IwSortObject : IComparable<IwSortObject>
  {
    public IwSortObject(object sortObj, double sortValue)
    {
      m_objectBeingSorted = sortObj;
      m_sortValue = sortValue;
    }

    /// <summary>
    /// Sorting goes by the double value alone, in ascending order; a null argument throws.
    /// </summary>
    public int CompareTo(IwSortObject that)
    {
      // double.CompareTo puts NaN before every other value, so a NaN key sorts first.
      return m_sortValue.CompareTo(that.m_sortValue);
    }

    private double m_sortValue;
    private object m_objectBeingSorted;
  }
}
