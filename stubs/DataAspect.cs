// Stand-in for the TorneTec Hbc data kernel: the data aspect that registers plug-ins, loads data and hands out accessors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using TorneTec.Hbc.Data.Helpers.Generator;
using TorneTec.Hbc.Data.Helpers.Generator.Direct;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;
using TorneTec.Hbc.Data.Management;
using TorneTec.Hbc.Services.Core.Datahandler.Kernel.Helpers;

namespace TorneTec.Hbc.Data
{
    public class DataAspect(Access access)
    {
        private readonly Dictionary<string, Type> generatorTypes = new(), accessorTypes = new();
        private readonly Dictionary<string, string[]> entityTypes = new();
        private readonly Dictionary<string, object> generators = new();
        private readonly Dictionary<string, StoredRelation> relations = new();
        private readonly Dictionary<string, IObjectBase> ids = new();

        public List<IObjectBase> Objects { get; } = new();

        public void Register(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes())
            {
                var generator = type.GetCustomAttribute<GeneratorAttribute>();
                if (generator != null)
                    generatorTypes[generator.Name] = type;
                var accessor = type.GetCustomAttribute<RelationAccessorAttribute>();
                if (accessor != null)
                    accessorTypes[accessor.Name] = type;
            }
        }

        // Reads the Entity, Object and Relation elements directly under root
        public void Load(XmlElement root)
        {
            foreach (var element in root.ChildNodes.OfType<XmlElement>())
            {
                switch (element.Name)
                {
                    case "Entity":
                        entityTypes[element.GetAttribute("Name")] = element.GetAttribute("Attributes").Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        break;
                    case "Object":
                        var obj = new DataObject();
                        foreach (XmlAttribute attribute in element.Attributes)
                            if (attribute.Name != "Id")
                                obj[attribute.Name] = attribute.Value;
                        ids[element.GetAttribute("Id")] = obj;
                        Objects.Add(obj);
                        break;
                    case "Relation":
                        Relation(element.GetAttribute("Name")).Add(ids[element.GetAttribute("Child")], ids[element.GetAttribute("Parent")], null);
                        break;
                }
            }
        }

        public IDataAccessor<T> GetDataAccessor<T>(string name) => new DataAccessor<T>(name);

        public IGenerator<T> GetGenerator<T>(string name)
        {
            if (!generators.TryGetValue(name, out var generator))
            {
                if (generatorTypes.TryGetValue(name, out var type))
                    generator = Activator.CreateInstance(type, access);
                else if (entityTypes.TryGetValue(name, out var attributes))
                    generator = new DirectGenerator(this, name, attributes);
                else
                    return null;
                generators[name] = generator;
            }
            return generator as IGenerator<T>;
        }

        public IRelationAccessor GetRelationAccessor(string name, params object[] args)
        {
            if (!accessorTypes.TryGetValue(name, out var type))
                return Relation(name);
            if (type.GetConstructor(new[] { typeof(IInitializationInfo), typeof(IList) }) != null)
                return (IRelationAccessor)Activator.CreateInstance(type, access, args);
            return (IRelationAccessor)Activator.CreateInstance(type, access);
        }

        // The stored relation of that name; "RInverse" is R read from child to parent
        private IRelationAccessor Relation(string name)
        {
            if (name.EndsWith("Inverse"))
                return Relation(name[..^"Inverse".Length]).InverseRelation;
            if (!relations.TryGetValue(name, out var relation))
                relations[name] = relation = new StoredRelation(this, name);
            return relation;
        }
    }

    // Reads an attribute, converting the text that Load stored
    internal class DataAccessor<T>(string name) : IDataAccessor<T>
    {
        public T GetValue(IObjectBase obj)
        {
            if (!((DataObject)obj).TryGetValue(name, out var value) || value == null)
                return default;
            return value is T typed ? typed : (T)Convert.ChangeType(value, typeof(T));
        }
    }
}
