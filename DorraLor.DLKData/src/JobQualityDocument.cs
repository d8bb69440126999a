/*
 * Models a named quality document with a description and a document string. Every property stores
 * null as the empty string and guards again on read, so callers always get a non-null value.
 * ToString returns the name, so lists can display the object directly.
 */
namespace DorraLor.DLKData
{
    public class JobQualityDocument : IJobQualityDocument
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

        private string _document = string.Empty;
        /// <summary>
        /// Any string is accepted; its content is not checked here.
        /// </summary>
        public virtual string Document
        {
            get
            {
                if (_document == null) return string.Empty;
                return _document;
            }
            set
            {
                if (value == null)
                    _document = string.Empty;
                else
                    _document = value;
            }
        }

        public override string ToString()
        {
            // An unnamed document prints as the empty string.
            return Name;
        }
    }
}
