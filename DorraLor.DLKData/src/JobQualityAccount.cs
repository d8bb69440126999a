/*
 * Holds a quality account's name, description and password as plain strings. Each setter turns
 * null into an empty string, so none of the three ever reads null, and ToString shows the name.
 */
using System;

namespace DorraLor.DLKData
{
    public class JobQualityAccount : IJobQualityAccount
    {
        private string _name = string.Empty;
        private string _description = string.Empty;
        private string _password = string.Empty;

        public virtual string Name
        {
            get => _name;
            set => _name = value ?? string.Empty;
        }

        public virtual string Description
        {
            get => _description;
            set => _description = value ?? string.Empty;
        }

        public virtual string Password
        {
            get => _password;
            set => _password = value ?? string.Empty;
        }

        public override String ToString()
        {
            return Name;
        }
    }
}
