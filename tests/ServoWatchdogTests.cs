/*
 * Checks ServoWatchdog through Program's node tree. xUnit constructs the class once per test, so
 * each test gets a fresh tree from Program.Load, a new watchdog and a new log. Standard error is
 * redirected into log so logged errors can be checked. Each test drives PLC variables with
 * Program.Scan or with direct writes, waits whole cycles, and then compares Program.Status
 * strings.
 */
#region Using directives
using System;
using System.IO;
using System.Threading;
using FTOptix.HMIProject;
using Servo_Status_HMI;
using UAManagedCore;
using Xunit;
#endregion

/// <summary>
/// ServoWatchdog on the example's nodes; one class, so the tests run one at a time.
/// </summary>
public class ServoWatchdogTests : IDisposable
{
    /// <summary>
    /// The status of all three axes when DataOK is false and StatusCode is 0.
    /// </summary>
    private const string NoData = "Axis0=False/0 Axis1=False/0 Axis2=False/0";

    private readonly StringWriter log = new StringWriter();
    private readonly ServoWatchdog watchdog = new ServoWatchdog { LogicObject = Program.Load() };

    /// <summary>
    /// SetError replaces the process-wide error writer, so each test sees only its own log text.
    /// </summary>
    public ServoWatchdogTests() => Console.SetError(log);

    /// <summary>
    /// Stop runs even when an assertion fails, so no task keeps running after its test.
    /// </summary>
    public void Dispose() => watchdog.Stop();

    // Whole 500 ms cycles and half a cycle's margin.
    private static void Wait(int cycles) => Thread.Sleep(cycles * 500 + 250);

    [Fact]
    public void HeartbeatChangeKeepsCommAliveFor3Seconds()
    {
        watchdog.Start();
        Wait(1);
        // Before any heartbeat change is seen, the expected age is 9999 and CommAlive is false.
        Assert.Equal("CommAlive=False HeartbeatAge=9999 " + NoData, Program.Status());
        Program.Scan("1 1100 1100 1100");
        Wait(1);
        Assert.Equal("CommAlive=True HeartbeatAge=0 Axis0=True/1 Axis1=True/1 Axis2=True/1", Program.Status());
        // The heartbeat stays unchanged for about 4.25 s, which is longer than 3 s, so the test
        // expects CommAlive to be false and the age to be between 3 and 9.
        Wait(8);
        Assert.Matches("^CommAlive=False HeartbeatAge=[3-9] " + NoData + "$", Program.Status());
    }

    [Fact]
    public void AxisStatusRanksFaultOverAlarmAndNeedsCommAndValidData()
    {
        // A heartbeat of 0 is written before Start, and the test expects it to produce no axis
        // data.
        Program.Scan("0 1100 1101 1111");
        watchdog.Start();
        Wait(1);
        Assert.EndsWith(NoData, Program.Status());
        Program.Scan("1 1100 1101 1111");
        Wait(1);
        // 1100 gives 1, 1101 (Alarm set) gives 2, and 1111 gives 3, so Fault outranks Alarm.
        Assert.EndsWith("Axis0=True/1 Axis1=True/2 Axis2=True/3", Program.Status());
        Program.Scan("2 1000 0100 1110");
        Wait(1);
        // Clearing DataValid (1000) or CommOK (0100) gives False/0, while 1110 still gives 3.
        Assert.EndsWith("Axis0=False/0 Axis1=False/0 Axis2=True/3", Program.Status());
    }

    [Fact]
    public void MissingHeartbeatLogsAnErrorAndStartsNoTask()
    {
        // Points HeartbeatTag at a NodeId that was never registered, so the lookup finds nothing.
        watchdog.LogicObject.GetVariable("HeartbeatTag").Value = new NodeId(0, Guid.NewGuid());
        Project.Current.GetVariable("Model/Servo_HMI/CommAlive").Value = true;
        watchdog.Start();
        Wait(2);
        Assert.Contains("HeartbeatTag", log.ToString());
        // CommAlive keeps the value true that was written directly, which shows that nothing
        // updated it.
        Assert.Equal("CommAlive=True HeartbeatAge=0 " + NoData, Program.Status());
    }

    [Fact]
    public void UnreadableTagsReportNoDataWhileOtherAxesUpdate()
    {
        watchdog.LogicObject.GetVariable("Axis1Tag").Value = new NodeId(0, Guid.NewGuid());
        watchdog.Start();
        // The error about Axis1 is already in the log right after Start, before any cycle has run.
        Assert.Contains("Axis1", log.ToString());
        Wait(1);
        Program.Scan("1 1100 1100 1100");
        // Writes an int to a bool flag, so the cast throws. Axis2 is expected to report no data
        // while Axis0 still updates.
        Project.Current.GetVariable("PLC/Axis2/Fault").Value = 1;
        Wait(1);
        Assert.Equal("CommAlive=True HeartbeatAge=0 Axis0=True/1 Axis1=False/0 Axis2=False/0", Program.Status());
        // A bool heartbeat makes the int cast throw, and the test expects CommAlive to be false
        // with no axis data.
        Project.Current.GetVariable("PLC/Heartbeat").Value = true;
        Wait(1);
        Assert.Equal("CommAlive=False HeartbeatAge=0 " + NoData, Program.Status());
    }

    [Fact]
    public void StopEndsTheTask()
    {
        watchdog.Start();
        Wait(1);
        // A scan written after Stop must change nothing.
        watchdog.Stop();
        Program.Scan("1 1100 1100 1100");
        Wait(2);
        Assert.Equal("CommAlive=False HeartbeatAge=9999 " + NoData, Program.Status());
    }

    [Fact]
    public void TypeIdsMakeTheMainWindowAndServoCardClasses()
    {
        Assert.IsType<MainWindow>(InformationModel.MakeObject("MainWindow", ObjectTypes.MainWindow));
        Assert.IsType<ServoCard>(InformationModel.MakeObject("Axis0Card", ObjectTypes.ServoCard));
    }
}
