using System;
using DorraLor.Core.Device.AladdinHardLock;
using DorraLor.DLKData;

namespace DLKDRV
{
    /// <summary>
    /// Imports a design-program job into the DLKit data source (-a name), moves a job out of
    /// production (-d name) or erases it with its quality data (-DF code), as configured in
    /// DLKIT.INI; the deletes also remove the job's image and section folders. Errors go to stderr
    /// with exit code 1; a wrong command line gives 2.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Without a hardware key the driver ends with the key error (exit code 1) before it reads
        /// any setting, as the quality program does.
        /// </summary>
        public static int Main(string[] args)
        {
            FPProVersion version;
            try
            {
                version = HardLock.TestFPPro();
            }
            finally
            {
                HardLock.Release();
            }
            if (version == FPProVersion.None)
            {
                Console.Error.WriteLine("No valid hardware key was found.");
                return 1;
            }
            return Run(args, version);
        }

        /// <summary>
        /// The driver's work behind the key, for the key version found.
        /// </summary>
        public static int Run(string[] args, FPProVersion version)
        {
            if (args.Length < 2 || (args[0] != "-a" && args[0] != "-d" && args[0] != "-DF"))
            {
                Console.Error.WriteLine("usage: DLKDRV -a <job name> | -d <job name> | -DF <job code>");
                return 2;
            }
            // The quality program passes the name unquoted, so a name with blanks arrives split.
            string name = string.Join(" ", args, 1, args.Length - 1);
            try
            {
                DLKitDataSource.LoadLanguage();
                DLKitDataSource target = DLKitDataSource.Create(DLKitDataConfiguration.Read(JobDataManagerType.Unknown), true, version);
                DLKitDataSource fpPro = DLKitDataSource.Create(DLKitDataConfiguration.Read(JobDataManagerType.FPPRO), version);
                // A job already in the data source is replaced only when DLKIT.INI allows it.
                fpPro.EventManager.InsertJob += (sender, e) => e.Replace = DLKitIni.Driver.ReplaceJobEnabled;

                if (args[0] == "-a")
                {
                    // Full quality management builds on the assembly import: the job with its elements and stock.
                    JobImportType level = DLKitIni.Driver.ImportLevel == JobImportType.Full ? JobImportType.Assembly : DLKitIni.Driver.ImportLevel;
                    fpPro.SaveJobWithName(target, name, level, version);
                    // DLKIT.INI [DLKITDRIVER] AUTOMAPPINGQUALITYENABLED maps the new job on the default quality plans.
                    if (DLKitIni.Driver.AutoMappingQualityEnabled)
                        target.ExecuteJobQualityDefaultMapping(new[] { target.GetJobWithName(name) });
                }
                else if (args[0] == "-d")
                {
                    target.DeleteJobWithName(name, false);
                    fpPro.DeleteJobWithName(name, false);
                }
                else
                {
                    target.DeleteJobWithCode(name, true);
                    fpPro.DeleteJobWithCode(name, true);
                }
                return 0;
            }
            catch (Exception ex)
            {
                for (Exception e = ex; e != null; e = e.InnerException)
                    Console.Error.WriteLine(e.GetType().Name + ": " + e.Message);
                return 1;
            }
        }
    }
}
