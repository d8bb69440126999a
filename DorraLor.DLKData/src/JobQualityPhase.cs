/*
 * Models a quality phase with a name, description, type and position. The string properties map
 * null to the empty string, the position is clamped so it never goes below zero, and
 * TypeDescription translates the current type on each read. The static GetTypesDescription builds
 * a descriptor for every phase type except Undefined.
 */
using System;
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    public class JobQualityPhase : IJobQualityPhase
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

        private JobQualityPhaseType _type;
        public virtual JobQualityPhaseType Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        /// <summary>
        /// Uses Translator on each read, so it follows later changes to Type.
        /// </summary>
        public string TypeDescription
        {
            get
            {
                return Translator.TranslatePhaseTypology(_type);
            }
        }

        private int _position;
        public virtual int Position
        {
            get
            {
                // The getter and setter both clamp: setting -3 stores 0 and reading returns 0,
                // while setting 5 stores and returns 5.
                if (_position < 0) return 0;
                return _position;
            }
            set
            {
                if (value < 0)
                    _position = 0;
                else
                    _position = value;
            }
        }

        public static JobQualityPhaseTypeDescriptor[] GetTypesDescription()
        {
            List<JobQualityPhaseTypeDescriptor> result = new List<JobQualityPhaseTypeDescriptor>();

            // Enum.GetValues returns the values sorted by their underlying number, so the array
            // follows that order; Undefined is left out, and a new array is built on each call.
            foreach(JobQualityPhaseType t in Enum.GetValues(typeof(JobQualityPhaseType)))
                if(t != JobQualityPhaseType.Undefined)
                    result.Add(new JobQualityPhaseTypeDescriptor(t));

            return result.ToArray();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
