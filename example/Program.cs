/*
 * Builds a node tree on Project.Current, gives its ServoWatchdog object to a ServoWatchdog as
 * LogicObject, then writes each line read from standard input into the PLC variables and prints
 * the Servo_HMI model variables. Load has to run before Scan or Status, because both resolve their
 * paths against Project.Current. The logic object does not hold values itself: HeartbeatTag and
 * each Axis{n}Tag hold the NodeId of a PLC variable or folder. The loop sleeps one second between
 * writing a scan and printing Status.
 */
#region Using directives
using System;
using System.Linq;
using System.Threading;
using FTOptix.HMIProject;
using Servo_Status_HMI;
using UAManagedCore;
#endregion

/// <summary>
/// Plays the HMI runtime: loads the nodes, opens the main window and runs ServoWatchdog on PLC scans
/// read from standard input.
/// </summary>
public static class Program
{
    /// <summary>
    /// The order here sets the character position of each flag in an axis field of a scan line. For
    /// example, "1101" sets CommOK, DataValid and Alarm to true and Fault to false.
    /// </summary>
    private static readonly string[] AxisFlags = { "CommOK", "DataValid", "Fault", "Alarm" };

    public static void Main()
    {
        var watchdog = new ServoWatchdog { LogicObject = Load() };
        // A type id creates the class whose MapType attribute resolves to that id. If no loaded
        // class matches, a plain UAObject is created instead.
        var window = InformationModel.MakeObject("MainWindow", ObjectTypes.MainWindow);
        for (int a = 0; a < 3; a++)
            window.Add(InformationModel.MakeObject($"Axis{a}Card", ObjectTypes.ServoCard));
        // Prints the runtime class names, which shows whether the type mapping found the window
        // and card classes.
        Console.WriteLine($"Opened {window.GetType().Name} with {window.Get("Axis0Card").GetType().Name} cards");
        watchdog.Start();
        string line;
        // The loop ends when input ends, because ReadLine then returns null. Stop runs after that.
        while ((line = Console.ReadLine()) != null)
        {
            Scan(line);
            Thread.Sleep(1000);
            Console.WriteLine(Status());
        }
        watchdog.Stop();
    }

    /// <summary>
    /// Loads on a fresh Project.Current the nodes that ServoWatchdog names; returns its LogicObject.
    /// </summary>
    public static IUAObject Load()
    {
        // Assigning a new root drops the previous tree from Project.Current, so each call starts
        // from fresh nodes.
        var root = Project.Current = InformationModel.MakeObject("Project");
        var model = AddObject(AddObject(root, "Model"), "Servo_HMI");
        model.Add(InformationModel.MakeVariable("CommAlive", false));
        model.Add(InformationModel.MakeVariable("HeartbeatAge", 0));
        var plc = AddObject(root, "PLC");
        var heartbeat = InformationModel.MakeVariable("Heartbeat", 0);
        plc.Add(heartbeat);
        var logic = AddObject(root, "ServoWatchdog");
        // Stores the NodeId of the heartbeat variable, not its value.
        logic.Add(InformationModel.MakeVariable("HeartbeatTag", heartbeat.NodeId));
        for (int a = 0; a < 3; a++)
        {
            var axis = AddObject(model, $"Axis{a}");
            axis.Add(InformationModel.MakeVariable("DataOK", false));
            axis.Add(InformationModel.MakeVariable("StatusCode", 0));
            var tag = AddObject(plc, $"Axis{a}");
            foreach (var flag in AxisFlags)
                tag.Add(InformationModel.MakeVariable(flag, false));
            logic.Add(InformationModel.MakeVariable($"Axis{a}Tag", tag.NodeId));
        }
        return logic;
    }

    /// <summary>
    /// Writes a scan, "heartbeat axis0 axis1 axis2", each axis 0/1 for CommOK, DataValid, Fault, Alarm.
    /// </summary>
    public static void Scan(string line)
    {
        // Expects four fields, such as "1 1100 1101 1111". Fewer fields or shorter axis fields
        // throw IndexOutOfRangeException, and a heartbeat that is not a number throws
        // FormatException.
        var fields = line.Split(' ');
        Project.Current.GetVariable("PLC/Heartbeat").Value = int.Parse(fields[0]);
        for (int a = 0; a < 3; a++)
            for (int f = 0; f < AxisFlags.Length; f++)
                Project.Current.GetVariable($"PLC/Axis{a}/{AxisFlags[f]}").Value = fields[a + 1][f] == '1';
    }

    /// <summary>
    /// The model as "CommAlive=True HeartbeatAge=0 Axis0=True/1 ..." (DataOK/StatusCode).
    /// </summary>
    public static string Status()
    {
        var model = Project.Current.Get("Model/Servo_HMI");
        // A path that does not resolve makes GetVariable return null, so reading Value throws.
        UAValue Read(string path) => model.GetVariable(path).Value;
        return $"CommAlive={Read("CommAlive")} HeartbeatAge={Read("HeartbeatAge")}"
            + string.Concat(Enumerable.Range(0, 3).Select(a => $" Axis{a}={Read($"Axis{a}/DataOK")}/{Read($"Axis{a}/StatusCode")}"));
    }

    /// <summary>
    /// Returns the child so that calls can be nested, as in the Model/Servo_HMI chain.
    /// </summary>
    private static IUAObject AddObject(IUANode parent, string browseName)
    {
        var child = InformationModel.MakeObject(browseName);
        parent.Add(child);
        return child;
    }
}
