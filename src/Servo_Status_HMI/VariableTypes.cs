/*
 * Resolves the project namespace index; it declares no variable type NodeIds.
 */
namespace Servo_Status_HMI
{
    using UAManagedCore;

    public static class VariableTypes
    {
        private static readonly int namespaceIndex = NamespaceMapProvider.GetNamespaceIndex("Servo_Status_HMI");
    }
}
