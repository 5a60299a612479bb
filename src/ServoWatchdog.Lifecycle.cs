using FTOptix.Core;
using FTOptix.HMIProject;
using FTOptix.UI;
using FTOptix.NativeUI;
using FTOptix.NetLogic;
using FTOptix.CoreBase;
using FTOptix.RAEtherNetIP;
using FTOptix.Store;
using FTOptix.SQLiteStore;
using FTOptix.OPCUAServer;
using FTOptix.Report;
using FTOptix.Recipe;

/// <summary>
/// Runtime logic tied to the project lifecycle: Start runs when the project starts, Stop when it
/// stops.
/// </summary>
public partial class ServoWatchdog : BaseNetLogic
{
}
