/*
 * Builds a kernel stub with the exporter plug-in registered and each given XML text loaded in
 * turn, and looks objects up by Name for the tests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TorneTec.Hbc.Data;
using torneTec.EIF.Datahandler.Exporter.Base.Generators;

namespace torneTec.EIF.Datahandler.Exporter.Base.Tests
{
    // A stand-in kernel with the plug-in registered and the given data loaded
    public class Kernel
    {
        public readonly Access Access = new Access();
        private readonly IDataAccessor<string> datName;

        public Kernel(params string[] data)
        {
            Access.DataAspect.Register(typeof(ExporterBaseGenerator).Assembly);
            foreach (var xml in data)
            {
                var document = new XmlDocument();
                document.LoadXml(xml);
                Access.DataAspect.Load(document.DocumentElement);
            }
            datName = Access.DataAspect.GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Single throws unless exactly one object has the name, so names in test data must be
        /// unique.
        /// </summary>
        public IObjectBase Object(string name) => Access.DataAspect.Objects.Single(o => datName.GetValue(o) == name);

        /// <summary>
        /// Keeps the enumeration's order, so asserts on the result check order too.
        /// </summary>
        public string[] Names(IEnumerable<IObjectBase> objects) => objects.Select(datName.GetValue).ToArray();
    }
}
