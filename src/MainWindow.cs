/*
 * Binds the project's main window type to a managed window class that adds no behaviour.
 */
#region Using directives
using System;
using FTOptix.UI.Extend;
using UAManagedCore;
#endregion

[MapType(NamespaceUri = "Servo_Status_HMI", Guid = "01a7e8933afd7c95fe894b0859308138")]
public class MainWindow : FTOptix.UI.Window
{
    public MainWindow()
    {
    }
}
