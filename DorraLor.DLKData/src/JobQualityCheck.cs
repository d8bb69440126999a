/*
 * Defines a quality check by name, description, the job item type it applies to, and a position.
 * Name and Description turn null into the empty string both when set and when read, so they never
 * return null. The other members store values as given, and ToString shows the name.
 */
namespace DorraLor.DLKData
{
    public class JobQualityCheck : IJobQualityCheck 
    {
        
        private string _name = string.Empty;
        public virtual string Name
        {
            get
            {
                if (_name == null) return string.Empty;
                return _name;
            }
            set
            {
                if (value == null)
                    _name = string.Empty;
                else
                    _name = value;
            }
        }

        private string _description = string.Empty;
        public virtual string Description
        {
            get
            {
                if (_description == null) return string.Empty;
                return _description;
            }
            set
            {
                if (value == null)
                    _description = string.Empty;
                else
                    _description = value;
            }
        }

        private JobItemType _jobItemType;
        public virtual JobItemType JobItemType
        {
            get
            {
                return _jobItemType;
            }
            set
            {
                _jobItemType = value;
            }
        }

        /// <summary>
        /// Computed on each read from the current item type through Translator, so it follows later
        /// changes to JobItemType.
        /// </summary>
        public string JobItemTypeDescription
        {
            get
            {
                return Translator.TranslateJobItemType(_jobItemType);
            }
        }
        
        private int _position;
        /// <summary>
        /// No range check: negative and duplicate positions are kept as given.
        /// </summary>
        public virtual int Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }

        public override string ToString()
        {
            return Name;
        }
        
    }
}
