/*
 * Every 500 ms, checks whether a heartbeat value is still changing and publishes the result to
 * CommAlive and HeartbeatAge. It also publishes DataOK and StatusCode for three axes. Start
 * resolves the heartbeat and axis pointers from this logic object's variables, finds the model
 * nodes, and starts the periodic task only when the heartbeat and both model variables exist. Comm
 * counts as alive while the last heartbeat change is under 3000 ms old, and every axis result
 * depends on it.
 */
#region Using directives
using FTOptix.NetLogic;
using System;
using FTOptix.UI;
using FTOptix.HMIProject;
using FTOptix.Trace;
using FTOptix.Alarm;
using FTOptix.Core;
using FTOptix.NativeUI;
using FTOptix.Retentivity;
using UAManagedCore;
using OpcUa = UAManagedCore.OpcUa;
#endregion

public partial class ServoWatchdog : BaseNetLogic
{
    private const int CycleMs = 500;
    private const int TimeoutMs = 3000;

    /// <summary>
    /// Index a pairs Axis{a}Tag with Model/Servo_HMI/Axis{a}. Either entry may stay null, and
    /// Evaluate then skips that axis.
    /// </summary>
    private readonly IUANode[] axisTags = new IUANode[3];
    private readonly IUANode[] axisModels = new IUANode[3];
    private PeriodicTask task;
    private IUAVariable heartbeat;
    private IUAVariable commAlive;
    private IUAVariable heartbeatAge;

    private int lastHb;
    private bool firstRead = true;
    /// <summary>
    /// Stays MinValue until a change is seen after the first read, so the age reads 9999 and comm
    /// stays false until then.
    /// </summary>
    private DateTime lastChange = DateTime.MinValue;

    public override void Start()
    {
        heartbeat = InformationModel.GetVariable(LogicObject.GetVariable("HeartbeatTag").Value);
        commAlive = Project.Current.GetVariable("Model/Servo_HMI/CommAlive");
        heartbeatAge = Project.Current.GetVariable("Model/Servo_HMI/HeartbeatAge");
        
        for (int a = 0; a < 3; a++)
        {
            axisTags[a] = InformationModel.Get(LogicObject.GetVariable($"Axis{a}Tag").Value);
            axisModels[a] = Project.Current.Get($"Model/Servo_HMI/Axis{a}");
            // A missing axis is only logged; the task still starts and that axis is skipped.
            if (axisTags[a] == null || axisModels[a] == null)
                Log.Error("ServoWatchdog", $"Puntero o modelo no encontrado para Axis{a}");
        }

        if (heartbeat == null || commAlive == null || heartbeatAge == null)
        {
            Log.Error("ServoWatchdog", "Revisar HeartbeatTag o variables en Model/Servo_HMI");
            // Returns without creating the task, which is why Stop checks for null.
            return;
        }

        task = new PeriodicTask(Evaluate, CycleMs, LogicObject);
        task.Start();
    }

    public override void Stop()
    {
        task?.Dispose();
        task = null;
    }

    private void Evaluate()
    {
        bool comm = false;

        try
        {
            // A read or conversion failure goes to the catch, which leaves comm false.
            int hb = (int)heartbeat.Value;
            DateTime now = DateTime.UtcNow;

            // The first sample only sets a baseline, so a value frozen since startup never marks
            // comm alive.
            if (firstRead)
            {
                lastHb = hb;
                firstRead = false;
            }
            else if (hb != lastHb)
            {
                lastHb = hb;
                lastChange = now;
            }

            if (lastChange != DateTime.MinValue)
            {
                var elapsed = (now - lastChange).TotalMilliseconds;
                comm = elapsed < TimeoutMs;
                // For example, a change 1500 ms ago gives comm true and age 1, because seconds are
                // truncated; a very old change caps at 9999.
                heartbeatAge.Value = (int)Math.Min(elapsed / 1000.0, 9999);
            }
            else
                heartbeatAge.Value = 9999;
        }
        catch (Exception ex)
        {
            Log.Warning("ServoWatchdog", "Heartbeat no legible: " + ex.Message);
        }

        // Written outside the try, so a heartbeat failure still publishes false, while
        // HeartbeatAge keeps its previous value.
        commAlive.Value = comm;

        // Evalúa cada eje
        for (int a = 0; a < 3; a++)
        {
            bool dataOK = false;
            int status = 0;

            try
            {
                if (axisTags[a] != null && axisModels[a] != null)
                {
                    bool commOK = (bool)axisTags[a].GetVariable("CommOK").Value;
                    bool dataValid = (bool)axisTags[a].GetVariable("DataValid").Value;
                    bool fault = (bool)axisTags[a].GetVariable("Fault").Value;
                    bool alarm = (bool)axisTags[a].GetVariable("Alarm").Value;

                    // When the heartbeat is stale, every axis reports DataOK false and status 0.
                    dataOK = comm && commOK && dataValid;
                    // Fault outranks alarm: with both true the status is 3.
                    status = !dataOK ? 0 : fault ? 3 : alarm ? 2 : 1;
                }
            }
            catch (Exception ex)
            {
                // un eje caído no paraliza los demás ni aborta el ciclo
                Log.Warning("ServoWatchdog", $"Axis{a}: {ex.Message}");
            }

            // The defaults false and 0 are written when the axis read threw or its tag pointer is
            // null.
            if (axisModels[a] != null)
            {
                axisModels[a].GetVariable("DataOK").Value = dataOK;
                axisModels[a].GetVariable("StatusCode").Value = status;
            }
        }
    }
}
