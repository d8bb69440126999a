/*
 * Pairs a public Collaboratore string with a public Posatore string, which both start empty.
 */
using System.Security;

namespace DorraLor.FpPro.Dal_m
{
    public class GetCollabPosatJob
    {
        public string Collaboratore;
        public string Posatore;

        /// <summary>
        /// A new instance has no null fields until a caller assigns one.
        /// </summary>
        public GetCollabPosatJob()
        {
            this.Collaboratore = string.Empty;
            this.Posatore = string.Empty;
        }
    }
}
