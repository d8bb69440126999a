using System.Collections.Generic;

namespace DorraLor.DLKData
{
    /// <summary>
    /// A component of a job item: the codes of the elements it joins, its type and its outline.
    /// </summary>
    public class JobProductionItemComponent : IJobProductionItemComponent
    {
        /// <summary>
        /// Kept sorted, with no null, empty or duplicate entries.
        /// </summary>
        private readonly List<string> _codes = new List<string>();
        private readonly JobProductionItemComponentPointCollection _points = new JobProductionItemComponentPointCollection();
        private JobType _type;

        public string this[int index] { get { return _codes[index]; } }

        public IList<string> Codes
        {
            get { return _codes.AsReadOnly(); }
        }

        public int CodesCount
        {
            get { return _codes.Count; }
        }

        public JobType Type
        {
            get { return _type; }
            internal set { _type = value; }
        }

        public JobProductionItemComponentPointCollection Points
        {
            get { return _points; }
        }

        public bool ContainsCode(string code)
        {
            return !string.IsNullOrEmpty(code) && _codes.Contains(code);
        }

        /// <summary>
        /// True when any element of the collection is part of this component.
        /// </summary>
        public bool ContainsCode(JobItemElementCollection collection)
        {
            if (collection != null)
            {
                foreach (IJobItemElement element in collection)
                {
                    if (ContainsCode(element))
                        return true;
                }
            }
            return false;
        }

        public bool ContainsCode(IJobItemElement element)
        {
            return element != null && ContainsCode(element.Code);
        }

        /// <summary>
        /// Replaces the points, sorted by ID.
        /// </summary>
        internal void SetPoints(IEnumerable<IJobProductionItemComponentPoint> points)
        {
            _points.Items.Clear();
            _points.Items.AddRange(points);
            _points.Items.Sort();
        }

        internal void AddCode(string code)
        {
            AddCode(new string[] { code });
        }

        internal void AddCode(IEnumerable<string> codes)
        {
            if (codes == null)
                return;
            foreach (var code in codes)
            {
                if (string.IsNullOrEmpty(code) || _codes.Contains(code))
                    continue;
                _codes.Add(code);
            }
            _codes.Sort();
        }
    }
}
