/*
 * Marks a field with a description string that is set once in the constructor and read back
 * through Description.
 */
using System;

namespace DorraLor.DLKData
{
    [AttributeUsage(AttributeTargets.Field)]
    internal class MGDescriptionAttribute : Attribute
    {
        private readonly string _description;

        public string Description { get { return _description; } }

        public MGDescriptionAttribute(string description)
        {
            _description = description;
        }
    }
}
