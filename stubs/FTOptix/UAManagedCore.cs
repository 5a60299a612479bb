// Stand-in for the HMI runtime's UAManagedCore API, which can't be had here: a small address space
// of nodes and values, the type map, the log and the periodic task.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UAManagedCore
{
    public record NodeId(int NamespaceIndex, Guid Id);

    public static class NamespaceMapProvider
    {
        private static readonly List<string> uris = new();

        public static int GetNamespaceIndex(string uri)
        {
            lock (uris)
            {
                if (!uris.Contains(uri))
                    uris.Add(uri);
                return uris.IndexOf(uri) + 1;
            }
        }
    }

    public class MapTypeAttribute : Attribute
    {
        public string NamespaceUri { get; set; }
        public string Guid { get; set; }
    }

    /// <summary>
    /// A variable's value; a cast to another type than the one it holds throws.
    /// </summary>
    public class UAValue
    {
        private readonly object value;

        private UAValue(object value) => this.value = value;

        public static implicit operator UAValue(int value) => new UAValue(value);
        public static implicit operator UAValue(bool value) => new UAValue(value);
        public static implicit operator UAValue(NodeId value) => new UAValue(value);
        public static implicit operator int(UAValue value) => (int)value.value;
        public static implicit operator bool(UAValue value) => (bool)value.value;
        public static implicit operator NodeId(UAValue value) => (NodeId)value.value;

        public override string ToString() => value.ToString();
    }

    public interface IUANode
    {
        NodeId NodeId { get; }
        string BrowseName { get; }
        IUANode Get(string path);
        IUAVariable GetVariable(string path);
        void Add(IUANode child);
    }

    public interface IUAObject : IUANode { }

    public interface IUAVariable : IUANode
    {
        UAValue Value { get; set; }
    }

    /// <summary>
    /// A node whose children are found by the browse names on a '/'-separated path.
    /// </summary>
    public class UANode : IUANode
    {
        private readonly List<IUANode> children = new();

        public NodeId NodeId { get; internal set; }
        public string BrowseName { get; internal set; }

        public IUANode Get(string path)
        {
            var names = path.Split('/', 2);
            var child = children.Find(node => node.BrowseName == names[0]);
            return names.Length == 1 || child == null ? child : child.Get(names[1]);
        }

        public IUAVariable GetVariable(string path) => Get(path) as IUAVariable;

        public void Add(IUANode child) => children.Add(child);
    }

    public class UAObject : UANode, IUAObject { }

    public class UAVariable : UANode, IUAVariable
    {
        public UAValue Value { get; set; }
    }

    public static class Log
    {
        public static void Error(string category, string message) => Console.Error.WriteLine($"Error {category}: {message}");
        public static void Warning(string category, string message) => Console.Error.WriteLine($"Warning {category}: {message}");
    }

    /// <summary>
    /// Runs an action every periodMs on a background thread; Dispose returns once it has run its last.
    /// </summary>
    public class PeriodicTask(Action action, int periodMs, IUANode owner) : IDisposable
    {
        private readonly CancellationTokenSource cancel = new();
        private Thread thread;

        public void Start()
        {
            thread = new Thread(() => { while (!cancel.Token.WaitHandle.WaitOne(periodMs)) action(); }) { IsBackground = true };
            thread.Start();
        }

        public void Dispose()
        {
            cancel.Cancel();
            thread?.Join();
        }
    }
}
