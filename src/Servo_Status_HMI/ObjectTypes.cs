/*
 * Defines NodeIds for the MainWindow and ServoCard types from the project namespace index and the
 * same Guids as their MapType attributes, so code can refer to these types by node.
 */
namespace Servo_Status_HMI
{
    using System;
    using UAManagedCore;

    public static partial class ObjectTypes
    {
        private static readonly int namespaceIndex = NamespaceMapProvider.GetNamespaceIndex("Servo_Status_HMI");
        public static readonly NodeId MainWindow = new NodeId(namespaceIndex, new Guid("01a7e8933afd7c95fe894b0859308138"));
        public static readonly NodeId ServoCard = new NodeId(namespaceIndex, new Guid("df952d18fe0aa5664b4dafafed7d4fc7"));
    }
}
