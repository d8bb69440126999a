/*
 * Holds production documents with lookup by position or by name, and outside code can only read
 * them. The internal Items property lets this assembly change the list, and the constructors copy
 * an array or list or filter an untyped one.
 */
using System.Collections;
using System.Collections.Generic;
using DorraLor.DLKit;
using DorraLor.DLKit.Data;

namespace DorraLor.DLKData
{
  public class JobQualityProductionDocumentCollection : IEnumerable<IJobQualityProductionDocument>
  {
    readonly List<IJobQualityProductionDocument> _items = new List<IJobQualityProductionDocument>();

    public JobQualityProductionDocumentCollection()
      : base()
    {
    }
    internal JobQualityProductionDocumentCollection(params IJobQualityProductionDocument[] list)
    {
      _items.AddRange(list);
    }
    internal JobQualityProductionDocumentCollection(System.Collections.IList list)
    {
      foreach (object o in list)
      {
        // Non-document objects and nulls are skipped, not reported.
        if (o is IJobQualityProductionDocument)
          _items.Add((IJobQualityProductionDocument)o);
      }
    }
    internal JobQualityProductionDocumentCollection(IList<IJobQualityProductionDocument> list)
    {
      _items.AddRange(list);
    }

    internal List<IJobQualityProductionDocument> Items
    {
      get { return _items; }
    }

    public int Count
    {
      get { return _items.Count; }
    }

    public IJobQualityProductionDocument this[string name]
    {
      get
      {
        // This is a linear scan using ordinal, case-sensitive == comparison. When names repeat,
        // the first document with that name wins, and a name that matches none gives null rather
        // than an exception, so callers must check for null.
        foreach (IJobQualityProductionDocument document in _items)
        {
          if (document.Name == name)
            return document;
        }
        return null;
      }
    }

    public IJobQualityProductionDocument this[int index]
    {
      get { return _items[index]; }
    }

    #region IEnumerable<IJobQualityProductionDocument> Members

    public IEnumerator<IJobQualityProductionDocument> GetEnumerator()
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
