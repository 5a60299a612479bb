// Stand-in for the HMI runtime's FTOptix API, which can't be had here: the loaded project, its
// information model, the NetLogic base class and the UI object types.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using UAManagedCore;

namespace FTOptix.HMIProject
{
    /// <summary>
    /// The host sets Current, so each load starts from a fresh root.
    /// </summary>
    public static class Project
    {
        public static IUAObject Current { get; set; }
    }

    /// <summary>
    /// Makes nodes and finds them by NodeId.
    /// </summary>
    public static class InformationModel
    {
        private static readonly ConcurrentDictionary<NodeId, IUANode> nodes = new();

        public static IUANode Get(NodeId id) => nodes.TryGetValue(id, out var node) ? node : null;

        public static IUAVariable GetVariable(NodeId id) => Get(id) as IUAVariable;

        public static IUAObject MakeObject(string browseName) => Register(new UAObject(), browseName);

        public static IUAVariable MakeVariable(string browseName, UAValue value) => Register(new UAVariable { Value = value }, browseName);

        /// <summary>
        /// Makes an instance of the loaded class whose [MapType] resolves to typeId.
        /// </summary>
        public static IUAObject MakeObject(string browseName, NodeId typeId)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(assembly => assembly.GetTypes())
                .FirstOrDefault(type => type.GetCustomAttribute<MapTypeAttribute>() is MapTypeAttribute map
                    && new NodeId(NamespaceMapProvider.GetNamespaceIndex(map.NamespaceUri), new Guid(map.Guid)) == typeId);
            return Register((UAObject)Activator.CreateInstance(type ?? typeof(UAObject)), browseName);
        }

        private static T Register<T>(T node, string browseName) where T : UANode
        {
            node.BrowseName = browseName;
            node.NodeId = new NodeId(0, Guid.NewGuid());
            nodes[node.NodeId] = node;
            return node;
        }
    }
}

namespace FTOptix.NetLogic
{
    /// <summary>
    /// Runtime logic; the host sets LogicObject.
    /// </summary>
    public class BaseNetLogic
    {
        public IUAObject LogicObject { get; set; }
        public virtual void Start() { }
        public virtual void Stop() { }
    }
}

namespace FTOptix.UI
{
    public class Window : UAObject { }

    public class Panel : UAObject { }
}
