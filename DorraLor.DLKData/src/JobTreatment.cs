/*
 * Holds an immutable name, colour and description of a treatment. Equality and hashing look only
 * at name and colour and ignore case.
 */
namespace DorraLor.DLKData
{
    public class JobTreatment
    {
        private readonly string _name = "";
        private readonly string _color = "";
        private readonly string _description = "";

        /// <summary>
        /// Because the constructor is protected internal, only this assembly or derived types can
        /// create treatments.
        /// </summary>
        protected internal JobTreatment(string name, string color, string description)
        {
            _name = name;
            _color = color;
            _description = description;
        }

        public string Name
        {
            get { return _name; }
        }

        public string Color
        {
            get { return _color; }
        }

        public string Description
        {
            get { return _description; }
        }

        public override string ToString()
        {
            return string.Format("{0}, {1}, {2}", _name, _color, _description);
        }

        public override bool Equals(object obj)
        {
            var c = obj as JobTreatment;
            if (c == null)
            {
                return false;
            }
            // Description is left out and case is ignored, so name X with colour Y equals name x
            // with colour y.
            return (string.Compare(_name, c._name, true) == 0) &&
                   (string.Compare(_color, c._color, true) == 0);
        }

        public override int GetHashCode()
        {
            // Hashes the joined name and colour case-insensitively, so treatments equal under
            // Equals get the same hash and work as dictionary keys.
            return System.StringComparer.CurrentCultureIgnoreCase.GetHashCode(string.Format("{0}, {1}", _name, _color));
        }
    }
}
