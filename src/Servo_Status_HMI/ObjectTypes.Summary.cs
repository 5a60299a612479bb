using UAManagedCore;
using OpcUa = UAManagedCore.OpcUa;
using FTOptix.HMIProject;
using FTOptix.NativeUI;
using FTOptix.UI;
using FTOptix.Core;
using FTOptix.CoreBase;
using FTOptix.RAEtherNetIP;
using FTOptix.Store;
using FTOptix.SQLiteStore;
using FTOptix.OPCUAServer;
using FTOptix.Report;
using FTOptix.Recipe;
using FTOptix.NetLogic;

namespace Servo_Status_HMI
{
    /// <summary>
    /// Identifiers for the project's main window and per-drive status card types.
    /// </summary>
    public static partial class ObjectTypes
    {
    }
}
