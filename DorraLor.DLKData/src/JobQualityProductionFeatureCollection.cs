/*
 * Keeps production features in a list that is copied or filtered at construction. Outside code
 * gets count, index access and enumeration, while internal Items lets this assembly modify the
 * entries.
 */
using System.Collections;
using System.Collections.Generic;
using DorraLor.DLKit;
using DorraLor.DLKit.Data;

namespace DorraLor.DLKData
{
  public class JobQualityProductionFeatureCollection : IEnumerable<IJobQualityProductionFeature>
  {
    readonly List<IJobQualityProductionFeature> _items = new List<IJobQualityProductionFeature>();

    public JobQualityProductionFeatureCollection()
      : base()
    {
    }
    internal JobQualityProductionFeatureCollection(params IJobQualityProductionFeature[] list)
    {
      _items.AddRange(list);
    }
    internal JobQualityProductionFeatureCollection(System.Collections.IList list)
    {
      foreach (object o in list)
      {
        // Anything that is not a feature, including null, is ignored, so a mixed untyped list
        // yields only its features.
        if (o is IJobQualityProductionFeature)
          _items.Add((IJobQualityProductionFeature)o);
      }
    }
    internal JobQualityProductionFeatureCollection(IList<IJobQualityProductionFeature> list)
    {
      _items.AddRange(list);
    }

    /// <summary>
    /// The same list instance is returned, so changes made through it show at once in Count, the
    /// indexer and later enumerations.
    /// </summary>
    internal List<IJobQualityProductionFeature> Items
    {
      get { return _items; }
    }

    public int Count
    {
      get { return _items.Count; }
    }

    public IJobQualityProductionFeature this[int index]
    {
      get { return _items[index]; }
    }

    #region IEnumerable<IJobQualityProductionFeature> Members

    public IEnumerator<IJobQualityProductionFeature> GetEnumerator()
    {
      return _items.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return _items.GetEnumerator();
    }

    #endregion
  }
}
