/*
 * Wraps a job item type so it can be shown in lists: ToString yields the translated text, and
 * equality compares only the wrapped type.
 */
namespace DorraLor.DLKData
{
    public class JobItemTypeDescriptor
    {
        private readonly JobItemType _type;
        public JobItemType Type
        {
            get
            {
                return _type;
            }
        }

        public string Description
        {
            get
            {
                // Translated again on each read rather than cached.
                return Translator.TranslateJobItemType(_type);
            }
        }

        internal JobItemTypeDescriptor(JobItemType type)
        {
            _type = type;
        }

        public override string ToString()
        {
            return Description;
        }

        public override bool Equals(object obj)
        {
            JobItemTypeDescriptor item = obj as JobItemTypeDescriptor;
            if (item == null)
                return false;
            return item._type == _type;
        }

        /// <summary>
        /// Hashes the wrapped type so that it agrees with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return _type.GetHashCode();
        }
    }
}
