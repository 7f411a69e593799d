/*
 * Builds an exporter object, either from an XML element or from its already separated parts. The
 * XML overload reads the Name, Processors and GeneratorExporterInfo elements through a static
 * schema and passes them to the parts overload. That overload uses a generator named
 * "torneTec_EIF_Exporter" to create the object, taking it from the caller's handle container if
 * one is registered there and from the data aspect otherwise.
 */
using System.Xml;
using System.Collections.Generic;
using TorneTec.Hbc.Data;

namespace torneTec.EIF.Datahandler.Exporter.Base.Functions
{
    public class ExporterBase
    {
        private readonly static XMLImporter.XMLImportSchema[] torneTec_EIF_ExporterBaseType = new XMLImporter.XMLImportSchema[]{
            new XMLImporter.XMLImportSchema("Name", XMLImporter.XMLNodeImportType.ElementSingle),        
            new XMLImporter.XMLImportSchema("Processors", XMLImporter.XMLNodeImportType.ElementSingle, new[]{"Name"}),         
            new XMLImporter.XMLImportSchema("GeneratorExporterInfo", XMLImporter.XMLNodeImportType.ElementSingle)         
        };
        public static IObjectBase Generate(Container Handle, XmlElement xNode, Container flags)
        {
            var XMLContent = XMLImporter.GetXMLContent(xNode, torneTec_EIF_ExporterBaseType);
            // Name and GeneratorExporterInfo are single values, so only their first entry is used;
            // Processors is passed on as the whole list of names.
            return Generate(Handle, XMLContent["Name"][0], XMLContent["Processors"], XMLContent["GeneratorExporterInfo"][0], flags);
        }

        public static IObjectBase Generate(Container Handle, string name, IList<string> processors, string generatorExporterInfo, Container flags)
        {
            var access = Handle.Get<Access>();

            // A generator placed in the handle container under this key takes precedence over the
            // one in the data aspect.
            var exporterGenerator = Handle.Get<IGenerator<IObjectBase>>("torneTec_EIF_Exporter")
                ?? access.DataAspect.GetGenerator<IObjectBase>("torneTec_EIF_Exporter");

            return exporterGenerator.Generate(name, processors, generatorExporterInfo);
        }

        public override string ToString()
        {
            return "torneTec_EIF_Datahandler_Function_Exporter";
        }
    }
}
