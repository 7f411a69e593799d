// Stand-in for the TorneTec Hbc data kernel: the bases and attributes of plug-in generators and relation accessors,
// the direct generator of an entity type, and the stored relation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;

namespace TorneTec.Hbc.Data.Helpers.Generator
{
    [AttributeUsage(AttributeTargets.Class)]
    public class GeneratorAttribute(string name) : Attribute
    {
        public string Name { get; } = name;
    }

    public abstract class GeneratorBase<T> : IGenerator<T>
    {
        public T Generate(params object[] args) => GenerateMultiple1(1, args).FirstOrDefault();

        public IEnumerable<T> GenerateMultiple(int n, params object[] args) => GenerateMultiple1(n, args);

        public abstract IEnumerable<T> GenerateMultiple1(int n, IList args);
    }
}

namespace TorneTec.Hbc.Data.Helpers.Generator.Direct
{
    // Makes objects of one entity type, its declared attributes taken from the arguments in declared order
    public class DirectGenerator(DataAspect dataAspect, string entityTypeName, string[] attributes) : GeneratorBase<IObjectBase>
    {
        public override IEnumerable<IObjectBase> GenerateMultiple1(int n, IList args)
        {
            var objects = new List<IObjectBase>();
            for (int i = 0; i < n; ++i)
            {
                var obj = new DataObject { ["EntityTypeName"] = entityTypeName };
                for (int a = 0; a < attributes.Length; ++a)
                    obj[attributes[a]] = args[a];
                dataAspect.Objects.Add(obj);
                objects.Add(obj);
            }
            return objects;
        }
    }
}

namespace TorneTec.Hbc.Data.Helpers.RelationAccessor
{
    [AttributeUsage(AttributeTargets.Class)]
    public class RelationAccessorAttribute(string name) : Attribute
    {
        public string Name { get; } = name;
    }

    public abstract class RelationAccessorBase : IRelationAccessor
    {
        public abstract IEnumerable<IObjectBase> TopNodes { get; }

        public abstract IEnumerable<IObjectBase> Children(IObjectBase t);

        public virtual IRelationAccessor InverseRelation => null;

        public virtual void Add(IObjectBase child, IObjectBase parent, object position) => throw new NotSupportedException();
    }
}

namespace TorneTec.Hbc.Services.Core.Datahandler.Kernel.Helpers
{
    // A relation the kernel stores, and its twin read from child to parent
    public class StoredRelation : RelationAccessorBase
    {
        private readonly DataAspect dataAspect;
        private readonly string name;
        private readonly StoredRelation inverse;
        private readonly Dictionary<IObjectBase, List<IObjectBase>> children = new();

        public StoredRelation(DataAspect dataAspect, string name) : this(dataAspect, name, null) { }

        private StoredRelation(DataAspect dataAspect, string name, StoredRelation inverse)
        {
            this.dataAspect = dataAspect;
            this.name = name;
            this.inverse = inverse ?? new StoredRelation(dataAspect, name + "Inverse", this);
        }

        // The objects of the entity type of the relation's name that have no parent in it
        public override IEnumerable<IObjectBase> TopNodes
        {
            get
            {
                var datEntityTypeName = dataAspect.GetDataAccessor<string>("EntityTypeName");
                return dataAspect.Objects.Where(o => datEntityTypeName.GetValue(o) == name && !inverse.children.ContainsKey(o));
            }
        }

        public override IEnumerable<IObjectBase> Children(IObjectBase t) =>
            children.TryGetValue(t, out var list) ? list : Enumerable.Empty<IObjectBase>();

        public override IRelationAccessor InverseRelation => inverse;

        // position is not used: the child is appended
        public override void Add(IObjectBase child, IObjectBase parent, object position)
        {
            Record(parent, child);
            inverse.Record(child, parent);
        }

        private void Record(IObjectBase parent, IObjectBase child)
        {
            if (!children.TryGetValue(parent, out var list))
                children[parent] = list = new List<IObjectBase>();
            list.Add(child);
        }
    }
}
