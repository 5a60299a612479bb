// Stand-in for the HMI runtime: the namespaces that the project imports and calls nothing from;
// each only has to exist.
namespace FTOptix.Core { class Module { } }
namespace FTOptix.UI.Extend { class Module { } }
namespace FTOptix.NativeUI { class Module { } }
namespace FTOptix.CoreBase { class Module { } }
namespace FTOptix.RAEtherNetIP { class Module { } }
namespace FTOptix.Store { class Module { } }
namespace FTOptix.SQLiteStore { class Module { } }
namespace FTOptix.OPCUAServer { class Module { } }
namespace FTOptix.Report { class Module { } }
namespace FTOptix.Recipe { class Module { } }
namespace FTOptix.Retentivity { class Module { } }
namespace FTOptix.Trace { class Module { } }
namespace FTOptix.Alarm { class Module { } }
namespace UAManagedCore.OpcUa { class Module { } }
