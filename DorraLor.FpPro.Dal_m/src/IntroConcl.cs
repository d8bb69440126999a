/*
 * Holds one introduction or conclusion text record, with intro, conclusion and default flags plus
 * serie, composizione and tipo. Instances come from one of three constructors: a default one with
 * -1 ids and empty strings, a copy constructor, or a full constructor. ToString gives a short list
 * label and ToString2 a full dump of every field.
 */
using System;
using FppUtilities;

namespace DorraLor.FpPro.Dal_m
{
    public class IntroConcl
    {

        #region Var Pubbliche
        public int pkidIntroConcl;
        public String nome;
        public String testo;
        public Boolean isintro;
        public Boolean isconcl;
        public Boolean isdefault;
        public string serie;
        public string composizione;
        public int tipo;
        #endregion Var Pubbliche

        #region Costruttori
        public IntroConcl()
        {
            this.pkidIntroConcl = -1;
            this.nome = String.Empty;
            this.testo = String.Empty;
            this.isintro = false;
            this.isconcl = false;
            this.isdefault = false;
            this.serie = String.Empty;
            this.composizione = String.Empty;
            this.tipo = -1;
        }

        /// <summary>
        /// Copies each field one by one; a null argument throws NullReferenceException. The strings
        /// are shared with the source, which is harmless because strings are immutable.
        /// </summary>
        public IntroConcl(IntroConcl introConclCopy)
        {
            this.pkidIntroConcl = introConclCopy.pkidIntroConcl;
            this.nome = introConclCopy.nome;
            this.testo = introConclCopy.testo;
            this.isintro = introConclCopy.isintro;
            this.isconcl = introConclCopy.isconcl;
            this.isdefault = introConclCopy.isdefault;
            this.serie = introConclCopy.serie;
            this.composizione = introConclCopy.composizione;
            this.tipo = introConclCopy.tipo;
            
        }


        public IntroConcl(int pkidIntroConcl, String nome, String testo, Boolean isintro, Boolean isconcl, Boolean isdefault, string serie, string composizione, int tipo)
        {
            this.pkidIntroConcl = pkidIntroConcl;
            this.nome = nome;
            this.testo = testo;
            this.isintro = isintro;
            this.isconcl = isconcl;
            this.isdefault = isdefault;
            this.serie = serie;
            this.composizione = composizione;
            this.tipo = tipo;
        }
        #endregion Costruttori

        public string ToString2()
        {
            return string.Format("IntroConcl: {0} {1} {2} {3} {4} {5} {6} {7} {8}",
                pkidIntroConcl,
                nome,
                testo,
                isintro,
                isconcl,
                isdefault,
                serie,
                composizione,
                tipo);
        }
        /// <summary>
        /// Short label, with a trailing star for a default record. Id 5 named Base gives "ID:5  -
        /// Base  *" when default and "ID:5  -  Base " otherwise.
        /// </summary>
        public override string ToString()
        {
            string star = string.Empty;
            if(isdefault)
            {
                star = " *";
            }
            return string.Format("ID:{0}  -  {1} {2}", pkidIntroConcl, nome, star);
        }
    }
}
