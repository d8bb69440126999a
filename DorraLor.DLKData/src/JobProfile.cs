/*
 * Describes one profile of a job: series, type, class, description, shape, usage code, quantity,
 * length, and internal and external treatments. All setters are internal to the assembly. Match
 * treats two profiles as equal when their series, type, length and both treatments' names and
 * colours agree. ToString shows series and type.
 */
using System;
using DorraLor.DLKitServer.Data;

namespace DorraLor.DLKData
{
    public class JobProfile : IJobProfile
    {
        #region Public properties

        #region Implentazione"IJobProductionItemProfile"

        /// <summary>
        /// Text fields start as empty strings and treatments as empty JobTreatment objects, so a
        /// new profile has no null members until an internal setter assigns one.
        /// </summary>
        private string _series = String.Empty;
        public string Series
        {
            get { return _series; }
            internal set { _series = value; }
        }

        private string _type = String.Empty;
        public string Type
        {
            get { return _type; }
            internal set { _type = value; }
        }

        private string _class = String.Empty;
        public string Class
        {
            get { return _class; }
            internal set { _class = value; }
        }

        private string _description = String.Empty;
        public string Description
        {
            get { return _description; }
            internal set { _description = value; }
        }

        private int _shape = 0;
        public int Shape
        {
            get { return _shape; }
            internal set { _shape = value; }
        }

        private int _usage = 0;
        public int Usage
        {
            get { return _usage; }
            internal set { _usage = value; }
        }

        /// <summary>
        /// Get the the type of usage of the profile
        /// </summary>
        public string UsageDescription
        {
            // Computed on every read from the numeric Usage through Translator.TranslateUsage,
            // with no backing field.
            get { return Translator.TranslateUsage(_usage); }
        }

        private int _quantity = 0;
        public int Quantity
        {
            get { return _quantity; }
            internal set { _quantity = value; }
        }

        private int _length = 0;
        public int Length
        {
            get { return _length; }
            internal set { _length = value; }
        }

        /// <summary>
        /// Both treatments start with empty name, colour and description rather than null, so Match
        /// can read them on a profile never assigned a treatment.
        /// </summary>
        private JobTreatment _internalTreatment = new JobTreatment(String.Empty, String.Empty, String.Empty);
        /// <summary>
        /// Get the internal treatment for the profile
        /// </summary>
        public JobTreatment InternalTreatment
        {
            get { return _internalTreatment; }
            internal set { _internalTreatment = value; }
        }

        private JobTreatment _externalTreatment = new JobTreatment(String.Empty, String.Empty, String.Empty);
        /// <summary>
        /// Get the external treatment for the profile
        /// </summary>
        public JobTreatment ExternalTreatment
        {
            get { return _externalTreatment; }
            internal set { _externalTreatment = value; }
        }

        #endregion

        #endregion

        /// <summary>
        /// Globally override the method ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Joins series and type with a slash. For example, series A with type B gives A/B.
            return String.Format("{0}/{1}", _series, _type);
        }

        /// <summary>
        /// Uses ordinal, case-sensitive string equality, unlike JobTreatment.Equals, which ignores
        /// case. Class, Description, Shape, Usage and Quantity are ignored, so profiles that differ
        /// only in quantity match. Both profiles and their treatments must be non-null, because
        /// their members are read directly.
        /// </summary>
        public static bool Match(IJobProfile profile1, IJobProfile profile2)
        {
            if ((profile1.Series == profile2.Series) &&
                (profile1.Type == profile2.Type) &&
                (profile1.Length == profile2.Length) &&
                (profile1.InternalTreatment.Name == profile2.InternalTreatment.Name) &&
                (profile1.InternalTreatment.Color == profile2.InternalTreatment.Color) &&
                (profile1.ExternalTreatment.Name == profile2.ExternalTreatment.Name) &&
                (profile1.ExternalTreatment.Color == profile2.ExternalTreatment.Color))
            {
                return true;
            }
            return false;
        }
    }
}
