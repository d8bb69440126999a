/*
 * Wraps a phase type for display: ToString gives the translated Description, and two descriptors
 * are equal when they wrap the same type, whatever the instance.
 */
namespace DorraLor.DLKData
{
    public class JobQualityPhaseTypeDescriptor
    {
        private readonly JobQualityPhaseType _type;
        public JobQualityPhaseType Type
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
                // Translated on each read and never cached.
                return Translator.TranslatePhaseTypology(_type);
            }
        }

        internal JobQualityPhaseTypeDescriptor(JobQualityPhaseType type)
        {
            _type = type;
        }

        public override string ToString()
        {
            return Description;
        }

        public override bool Equals(object obj)
        {
            JobQualityPhaseTypeDescriptor item = obj as JobQualityPhaseTypeDescriptor;
            if (item == null)
                return false;
            return item._type == _type;
        }

        public override int GetHashCode()
        {
            // Matches Equals, so descriptors with the same type hash alike in dictionaries and
            // sets.
            return _type.GetHashCode();
        }
    }
}
