// Stand-in for the TorneTec Hbc data kernel: its objects, containers, accessor interfaces and XML import.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TorneTec.Hbc.Data.Management;

namespace TorneTec.Hbc.Data
{
    public interface IObjectBase { }

    // The kernel's object: its attribute values by name.
    public class DataObject : Dictionary<string, object>, IObjectBase { }

    public interface IDataAccessor<T>
    {
        T GetValue(IObjectBase obj);
    }

    public interface IGenerator<T>
    {
        T Generate(params object[] args);
        IEnumerable<T> GenerateMultiple(int n, params object[] args);
    }

    public interface IRelationAccessor
    {
        IEnumerable<IObjectBase> TopNodes { get; }
        IEnumerable<IObjectBase> Children(IObjectBase t);
        IRelationAccessor InverseRelation { get; }
        void Add(IObjectBase child, IObjectBase parent, object position);
    }

    // The kernel itself; it is both the base access and the access handed to what it creates.
    public class Access : IInitializationInfo
    {
        public Access()
        {
            DataAspect = new DataAspect(this);
        }

        public DataAspect DataAspect { get; }

        Access IInitializationInfo.BaseAccess => this;
        Access IInitializationInfo.Access => this;
    }

    public class Container(string name, string description) : IDisposable
    {
        private readonly List<(string Name, Type Type, object Value)> entries = new();

        public void Add(Type type, object value) => Add(null, type, value);
        public void Add(string name, object value) => Add(name, value.GetType(), value);
        public void Add(string name, Type type, object value) => entries.Add((name, type, value));

        // The entry of that name (unnamed without one) holding a T, else null
        public T Get<T>(string name = null) where T : class =>
            entries.FirstOrDefault(e => e.Name == name && typeof(T).IsAssignableFrom(e.Type)).Value as T;

        public Container Clone()
        {
            var clone = new Container(name, description);
            clone.entries.AddRange(entries);
            return clone;
        }

        public void Dispose() => entries.Clear();
    }

    public static class XMLImporter
    {
        public enum XMLNodeImportType { ElementSingle }

        public class XMLImportSchema(string name, XMLNodeImportType type, string[] childNames = null)
        {
            public string Name { get; } = name;
            public XMLNodeImportType Type { get; } = type;
            public string[] ChildNames { get; } = childNames;
        }

        // For each entry: the text of the child element of its name, or the texts of that element's children of its child names
        public static Dictionary<string, IList<string>> GetXMLContent(XmlElement element, XMLImportSchema[] schema)
        {
            return schema.ToDictionary(entry => entry.Name, entry =>
            {
                var node = element[entry.Name];
                if (entry.ChildNames == null)
                    return (IList<string>)new List<string> { node?.InnerText };
                return node?.ChildNodes.OfType<XmlElement>().Where(c => entry.ChildNames.Contains(c.Name)).Select(c => c.InnerText).ToList() ?? new List<string>();
            });
        }
    }
}

namespace TorneTec.Hbc.Data.Management
{
    public interface IInitializationInfo
    {
        Access BaseAccess { get; }
        Access Access { get; }
    }
}
