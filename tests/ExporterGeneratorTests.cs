/*
 * Checks the exporter generator of a kernel loaded with Model.xml. It must fill Name, Processors
 * and GeneratorExporterInfo from an Exporter element or from plain values, and hang each new
 * exporter under one named base in torneTec_EIF_Exporter. For argument forms it does not know, it
 * must return null and make no objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using TorneTec.Hbc.Data;
using Xunit;

namespace torneTec.EIF.Datahandler.Exporter.Base.Tests
{
    public class ExporterGeneratorTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts from its own freshly
        /// loaded kernel and sees none of the objects another test made.
        /// </summary>
        private readonly Kernel kernel = new Kernel(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Model.xml")));
        private readonly Container handle = new Container("", "");
        private readonly IGenerator<IObjectBase> generator;
        private readonly IRelationAccessor exporters;

        public ExporterGeneratorTests()
        {
            handle.Add(typeof(Access), kernel.Access);
            generator = kernel.Access.DataAspect.GetGenerator<IObjectBase>("torneTec_EIF_Datahandler_Exporter");
            exporters = kernel.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Exporter");
        }

        private T Read<T>(IObjectBase exporter, string attribute) => kernel.Access.DataAspect.GetDataAccessor<T>(attribute).GetValue(exporter);

        /// <summary>
        /// Value form: container, name, processor names, exporter info, container; every exporter
        /// made here has the single processor CPU0.
        /// </summary>
        private IObjectBase Make(string name) => generator.Generate(handle, name, new List<string> { "CPU0" }, "info", handle);

        [Fact]
        public void FromXmlElement()
        {
            var document = new XmlDocument();
            document.LoadXml("<Exporter><Name>Hex</Name><Processors><Name>CPU0</Name><Name>CPU1</Name></Processors><GeneratorExporterInfo>info</GeneratorExporterInfo></Exporter>");

            var exporter = generator.Generate(handle, document.DocumentElement, handle);

            Assert.Equal("Hex", Read<string>(exporter, "Name"));
            Assert.Equal(new[] { "CPU0", "CPU1" }, Read<IList<string>>(exporter, "Processors"));
            Assert.Equal("info", Read<string>(exporter, "GeneratorExporterInfo"));
        }

        [Fact]
        public void FromValues()
        {
            var exporter = Make("Hex");

            Assert.Equal("Hex", Read<string>(exporter, "Name"));
            Assert.Equal(new[] { "CPU0" }, Read<IList<string>>(exporter, "Processors"));
            Assert.Equal("info", Read<string>(exporter, "GeneratorExporterInfo"));
        }

        [Fact]
        public void HungUnderBase()
        {
            var early = Make("Early");
            var root = Make(" base ");
            var late = Make("Late");

            // Early was made before any base existed, so it stays a top node, and so does the base
            // itself, named with spaces. Late, made after the base, hangs under it instead.
            Assert.Equal(new[] { early, root }, exporters.TopNodes);
            Assert.Equal(new[] { late }, exporters.Children(root));
            Assert.Empty(exporters.InverseRelation.Children(early));
        }

        [Fact]
        public void SeveralAtOnceEachUnderBase()
        {
            var root = Make("base");

            var made = generator.GenerateMultiple(2, handle, "Hex", new List<string>(), "info", handle).ToList();

            Assert.Equal(2, made.Distinct().Count());
            Assert.Equal(made, exporters.Children(root));
        }

        [Fact]
        public void ArgumentsOfNoKnownFormMakeNothing()
        {
            // The first call has too few arguments and the second a number where the name belongs;
            // neither may add an object.
            Assert.Null(generator.Generate(handle, "Hex"));
            Assert.Null(generator.Generate(handle, 5, new List<string>(), "info", handle));
            Assert.Empty(kernel.Access.DataAspect.Objects);
        }
    }
}
