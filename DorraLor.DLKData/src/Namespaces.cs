// Namespaces that the files of this part name in using lines and that hold no type of their own.
namespace DorraLor.DLKit { }
namespace DorraLor.DLKit.Data { }
namespace DorraLor.DLKBTL { }
namespace DorraLor.Filter { }
namespace DorraLor.DLKitWorkSpace.Dtos.Job { }
namespace DorraLor.DLKITServer.DataManager.MSASocket { }
