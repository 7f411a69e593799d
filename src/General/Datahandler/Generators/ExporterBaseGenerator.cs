/*
 * Registered generator that creates exporter objects and links each one to a "base" exporter.
 * Generate1 matches the argument list against two parameter shapes and delegates to
 * ExporterBase.Generate. If the new object's trimmed Name is not "base", it finds the top node of
 * a "base" nameable relation and relates the new object to it through the exporter relation. The
 * constructor must run InitAccessors first, because every later call reads the Handle, name
 * accessor and relation accessor that it creates. GenerateMultiple1 simply repeats Generate1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Generator;
using TorneTec.Hbc.Data.Helpers.Generator.Direct;
using TorneTec.Hbc.Data.Management;
using torneTec.EIF.Tools;
using torneTec.EIF.Datahandler.Exporter.Base.Functions;

namespace torneTec.EIF.Datahandler.Exporter.Base.Generators
{
    [GeneratorAttribute ("torneTec_EIF_Datahandler_Exporter")]
    public class ExporterBaseGenerator : GeneratorBase<IObjectBase>
    {
        // Data access instances
        private Access dataKernel;
        private Access dataManagement;

        // Accessors
        private Container Handle;

        private IDataAccessor<string> datName;
        private IDataAccessor<IList<string>> datProcessors;
        private IDataAccessor<string> datGeneratorExporterInfo;

        private IGenerator<IObjectBase> iGen;
        private IRelationAccessor iRel;

        /// <summary>
        /// The index of each entry is the value CheckArgumentSchema returns for a match: 0 is the
        /// XML form (handle, element, flags) and 1 is the five-part form (handle, name, processors,
        /// info, flags).
        /// </summary>
        private static Type[][] ParemeterSets = new[]{
        new[] { typeof(Container), typeof(System.Xml.XmlElement),typeof(Container)},
        new[] { typeof(Container), typeof(string), typeof(IList<string>),typeof(string), typeof(Container)},
    };

        private void InitAccessors()
        {
            // Handle is this generator's own container, holding the management Access. It is
            // passed to the fallback relation accessors, so it must exist before Generate1 runs.
            Handle = new Container("", "");
            Handle.Add(typeof(Access), dataManagement);
            Handle.Add("DataKernel", typeof(Access), dataManagement);

            // create attribute accessors
            datName = dataManagement.DataAspect.GetDataAccessor<string>("Name");
            datProcessors = dataManagement.DataAspect.GetDataAccessor<IList<string>>("Processors");
            datGeneratorExporterInfo = dataManagement.DataAspect.GetDataAccessor<string>("GeneratorExporterInfo");

            // create generator accessors
            iGen = dataManagement.DataAspect.GetGenerator<IObjectBase>("torneTec_EIF_Exporter");

            // create relation accessor
            iRel = dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_Exporter", Handle);
        }

        public ExporterBaseGenerator(IInitializationInfo initInfo)
        {
            dataKernel = initInfo.BaseAccess;
            dataManagement = initInfo.Access;
            // This runs after both Access fields are set, because InitAccessors reads
            // dataManagement.
            InitAccessors();
        }

        public IObjectBase Generate1(IList args)
        {
            IObjectBase rObject = null;
            Container callerHandle = null, flags = null;
            // An argument list matching neither shape returns null without creating anything.
            switch (ArgumentParser.CheckArgumentSchema(args, ParemeterSets))
            {
                case 0:
                    // The assignments inside the call keep the caller's handle and flags for the
                    // linking step below.
                    rObject = ExporterBase.Generate((callerHandle = (Container)args[0]), (System.Xml.XmlElement)args[1], (flags = (Container)args[2]));
                    break;
                case 1:
                    rObject = ExporterBase.Generate(callerHandle = (Container)args[0], (string)args[1], (IList<string>)args[2], (string)args[3], flags = (Container)args[4]);
                    break;
                default:
                    return null;
            }
            // If the generator yields no object, the linking step is skipped.
            if (rObject == null)
                return null;

            // The name is trimmed before the comparison, so " base " also counts as the base
            // object and is not linked to itself.
            if ("base" != datName.GetValue(rObject).Trim())
            {
                // Connect this object to the "base" object for reasons of visibility purpore
                
                // Retrieve the appropriate exporter relation accessors
                IRelationAccessor rExporter;
                // A relation accessor supplied in the caller's container is preferred. Otherwise
                // one is built on this generator's own Handle.
                if((rExporter=callerHandle.Get<IRelationAccessor>("torneTec_EIF_Exporter"))==null)
                // create relation accessor
                rExporter = dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_Exporter", Handle);

                // Clone the container to inject key which will be used to generate nameable
                using (Container basetobeusedflags = callerHandle.Clone())
                {
                    // The key is added to a clone, so the caller's container is left unchanged.
                    // The clone is disposed when the using block ends.
                    basetobeusedflags.Add("torneTec_EIF_Nameable", rExporter);
                    // create relation accessor
                    var nameableAccessor = dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_Nameable", basetobeusedflags, "base", flags);
                    // Retrieve the only element in the root of newly created traversal
                    var connectTo =nameableAccessor.TopNodes.FirstOrDefault();
                    // If the "base" traversal has no top node, the object is returned without
                    // being linked.
                    if(connectTo!=null) 
                        iRel.Add(rObject, connectTo, null);
                }
            }

            return rObject;

        }

        public override IEnumerable<IObjectBase> GenerateMultiple1(int n, IList args)
        {
            var lst = new List<IObjectBase>();
            // n of zero or less gives an empty list. Each pass parses the same args again, so a
            // non-matching list yields n null entries.
            for (int i = 0; i < n; ++i)
                lst.Add(Generate1(args));
            return lst;
        }
        public override string ToString()
        {
            return "torneTec_EIF_Datahandler_Exporter";
        }
    }

}
