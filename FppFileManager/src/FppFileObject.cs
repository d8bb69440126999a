namespace FppFileManager
{
    /// <summary>
    /// Base of the job file readers: the file read and written, and the temporary and backup
    /// copies SaveFile swaps through File.Replace.
    /// </summary>
    public abstract class FppFileObject
    {
        private string _fileName = string.Empty;

        /// <summary>
        /// Setting the name also names its copies, for example "J1.OPT" gives "J1.OPT.tmp" and
        /// "J1.OPT.bck".
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
                FileName_tmp = value + ".tmp";
                FileName_bck = value + ".bck";
            }
        }
        public string FileName_tmp { get; private set; }
        public string FileName_bck { get; private set; }

        public virtual void LoadFile()
        {
        }

        /// <summary>
        /// barID numbers the bars across the files loaded one after the other.
        /// </summary>
        public virtual void LoadFile(ref int barID)
        {
        }

        public abstract void SaveFile();

        public virtual void ReloadItems()
        {
        }
    }
}
