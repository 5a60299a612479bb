/*
 * Binds the ServoCard panel type in the Servo_Status_HMI namespace, through its Guid, to a Panel
 * subclass that adds no behaviour.
 */
#region Using directives
using System;
using FTOptix.NativeUI;
using FTOptix.UI;
using FTOptix.HMIProject;
using FTOptix.Retentivity;
using FTOptix.NetLogic;
using UAManagedCore;
using OpcUa = UAManagedCore.OpcUa;
#endregion

[MapType(NamespaceUri = "Servo_Status_HMI", Guid = "df952d18fe0aa5664b4dafafed7d4fc7")]
public class ServoCard : Panel
{
    public ServoCard()
    {
    }
}
