/*
 * Loads the data source settings from DLKitIni.DataSource into an object that callers can read,
 * edit, copy and write back. Instances come only from Read or Clone, because the constructor is
 * private. Read copies the five root folders and resolves which manager type applies. It then
 * fetches the per-manager configuration that matches that type. Save mirrors Read: it writes the
 * same six INI values and then hands off to the nested data manager configuration when one is
 * present.
 */
namespace DorraLor.DLKData
{
   using System;

   public class DLKitDataSourceIniConfiguration : IDLKitDataSourceConfiguration
   {
      private JobDataManagerType _manager;
      private IDLKitDataManagerConfiguration _dataManager;
      private string _sectionRoot = string.Empty;
      private string _imageRoot = string.Empty;
      private string _dxfRoot = string.Empty;
      private string _documentRoot = string.Empty;
      private string _qualityRoot = string.Empty;
      private IDLKitDataServerConfiguration _dataServer = new DLKitDataServerIniConfiguration();

      /// <summary>
      /// Private so that every instance starts from Read or Clone. The DataServer field initializer
      /// still gives each new instance its own default server configuration.
      /// </summary>
      private DLKitDataSourceIniConfiguration()
      {
      }

      /// <summary>
      /// The roots are copied first, so they are set even when no manager configuration exists. The
      /// manager configuration is picked only after Manager is final, because the switch reads the
      /// stored property rather than the argument.
      /// </summary>
      internal static IDLKitDataSourceConfiguration Read(JobDataManagerType manager)
      {
         DLKitDataSourceIniConfiguration configuration = new DLKitDataSourceIniConfiguration();
         configuration.DocumentRoot = DLKitIni.DataSource.Document;
         configuration.DxfRoot = DLKitIni.DataSource.Dxf;
         configuration.ImageRoot = DLKitIni.DataSource.Image;
         configuration.SectionRoot = DLKitIni.DataSource.Section;
         configuration.QualityRoot = DLKitIni.DataSource.Quality;

         // Unknown means "defer to the INI file". Any other value overrides the INI:
         // Read(JobDataManagerType.XML) yields Manager == XML whatever the file says, and a later
         // Save writes XML back to the file.
         if (manager == JobDataManagerType.Unknown)
         {
            configuration.Manager = DLKitIni.DataSource.DataManager;
         }
         else
         {
            configuration.Manager = manager;
         }

         IDLKitDataManagerConfiguration dataManager;

         // Only XML and MSADB get a manager configuration. FPPRO, Unknown and any unlisted value
         // leave DataManager null, which Clone and Save check for.
         switch (configuration.Manager)
         {
            case JobDataManagerType.FPPRO:
               dataManager = null;
               break;

            case JobDataManagerType.XML:
               dataManager = XMLDataManagerIniConfiguration.Read();
               break;

            case JobDataManagerType.MSADB:
               dataManager = MSADBDataManagerIniConfiguration.Read();
               break;

            case JobDataManagerType.Unknown:
            default:
               dataManager = null;
               break;
         }

         configuration.DataManager = dataManager;

         return configuration;
      }

      public JobDataManagerType Manager
      {
         get
         {
            return this._manager;
         }
         set
         {
            this._manager = value;
         }
      }

      public string SectionRoot
      {
         get
         {
            // Falls back to empty so callers never receive null. The other root getters follow the
            // same rule.
            if (!string.IsNullOrEmpty(this._sectionRoot))
            {
               return this._sectionRoot;
            }
            else
            {
               return string.Empty;
            }
         }

         set
         {
            // Null and "" are both stored as string.Empty. The field therefore never holds null,
            // and the other four roots apply the same rule.
            if (!string.IsNullOrEmpty(value))
            {
               this._sectionRoot = value;
            }
            else
            {
               this._sectionRoot = string.Empty;
            }
         }
      }

      public string ImageRoot
      {
         get
         {
            if (!string.IsNullOrEmpty(this._imageRoot))
            {
               return this._imageRoot;
            }
            else
            {
               return string.Empty;
            }
         }

         set
         {
            if (!string.IsNullOrEmpty(value))
            {
               this._imageRoot = value;
            }
            else
            {
               this._imageRoot = string.Empty;
            }
         }
      }

      public string DxfRoot
      {
         get
         {
            if (!string.IsNullOrEmpty(this._dxfRoot))
            {
               return this._dxfRoot;
            }
            else
            {
               return string.Empty;
            }
         }

         set
         {
            if (!string.IsNullOrEmpty(value))
            {
               this._dxfRoot = value;
            }
            else
            {
               this._dxfRoot = string.Empty;
            }
         }
      }

      public string DocumentRoot
      {
         get
         {
            if (!string.IsNullOrEmpty(this._documentRoot))
            {
               return this._documentRoot;
            }
            else
            {
               return string.Empty;
            }
         }

         set
         {
            if (!string.IsNullOrEmpty(value))
            {
               this._documentRoot = value;
            }
            else
            {
               this._documentRoot = string.Empty;
            }
         }
      }

      public string QualityRoot
      {
         get
         {
            if (!string.IsNullOrEmpty(this._qualityRoot))
            {
               return this._qualityRoot;
            }
            else
            {
               return string.Empty;
            }
         }

         set
         {
            if (!string.IsNullOrEmpty(value))
            {
               this._qualityRoot = value;
            }
            else
            {
               this._qualityRoot = string.Empty;
            }
         }
      }

      /// <summary>
      /// May be null. It depends on the manager type chosen in Read, or on whatever a caller
      /// assigns later.
      /// </summary>
      public IDLKitDataManagerConfiguration DataManager
      {
         get
         {
            return this._dataManager;
         }
         set
         {
            this._dataManager = value;
         }
      }

      /// <summary>
      /// Set by the field initializer to a fresh DLKitDataServerIniConfiguration. Read, Clone and
      /// Save never replace or write it.
      /// </summary>
      public IDLKitDataServerConfiguration DataServer
      {
         get
         {
            return this._dataServer;
         }
         set
         {
            this._dataServer = value;
         }
      }

      /// <summary>
      /// The copy has its own DataManager, cloned through the interface's Clone, so edits to one
      /// side do not reach the other. DataServer is not copied: the new instance gets a fresh
      /// default from the field initializer.
      /// </summary>
      public IDLKitDataSourceConfiguration Clone()
      {
         DLKitDataSourceIniConfiguration conf = new DLKitDataSourceIniConfiguration();
         conf.Manager = this.Manager;
         conf.DocumentRoot = this.DocumentRoot;
         conf.DxfRoot = this.DxfRoot;
         conf.ImageRoot = this.ImageRoot;
         conf.SectionRoot = this.SectionRoot;
         conf.QualityRoot = this.QualityRoot;

         // With no manager configuration, conf.DataManager stays at its default of null, matching
         // the source.
         if (this.DataManager != null)
         {
            conf.DataManager = this.DataManager.Clone();
         }

         return conf;
      }

      /// <summary>
      /// Writes only to the in-memory DLKitIni.DataSource values that Read takes them from. Empty
      /// roots are written as empty strings, never null.
      /// </summary>
      public void Save()
      {
         DLKitIni.DataSource.DataManager = this.Manager;
         DLKitIni.DataSource.Document = this.DocumentRoot;
         DLKitIni.DataSource.Dxf = this.DxfRoot;
         DLKitIni.DataSource.Image = this.ImageRoot;
         DLKitIni.DataSource.Section = this.SectionRoot;
         DLKitIni.DataSource.Quality = this.QualityRoot;

         // Skipped for FPPRO or Unknown managers, which have no manager-specific settings.
         if (this.DataManager != null)
         {
            this.DataManager.Save();
         }
      }

      /// <summary>
      /// Default server configuration held by every data source configuration. Enabled always reads
      /// false.
      /// </summary>
      class DLKitDataServerIniConfiguration : IDLKitDataServerConfiguration
      {
         #region IDLKitDataServerConfiguration Membri di

         public bool Enabled
         {
            get
            {
               return false;
            }
            set
            {
               throw new Exception("The method or operation is not implemented.");
            }
         }

         public string Host
         {
            get
            {
               throw new Exception("The method or operation is not implemented.");
            }
            set
            {
               throw new Exception("The method or operation is not implemented.");
            }
         }

         public int Port
         {
            get
            {
               throw new Exception("The method or operation is not implemented.");
            }
            set
            {
               throw new Exception("The method or operation is not implemented.");
            }
         }

         /// <summary>
         /// Carries no state across, since the class holds none.
         /// </summary>
         public IDLKitDataServerConfiguration Clone()
         {
            return new DLKitDataServerIniConfiguration();
         }

         public void Save()
         {
         }

         #endregion
      }
   }
}
