/*
 * Models a nonconformity with a name and a description. Both properties store null as the empty
 * string and guard again on read, so they never return null. ToString returns the name, which lets
 * lists display the object directly.
 */
namespace DorraLor.DLKData
{
    public class JobQualityNonconformity : IJobQualityNonconformity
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

        public override string ToString()
        {
            // An unnamed instance prints as the empty string.
            return Name;
        }

    }
}
