// The start: does the TorneTec Hbc data kernel's part. It registers the plug-in with the kernel, loads Model.xml
// and the data file named as its one argument, generates the file's <Exporter> elements and prints the relations.
using System;
using System.IO;
using System.Linq;
using System.Xml;
using TorneTec.Hbc.Data;
using torneTec.EIF.Datahandler.Exporter.Base.Generators;

var access = new Access();
access.DataAspect.Register(typeof(ExporterBaseGenerator).Assembly);
var data = new XmlDocument();
// Model.xml goes first so the data file's Relation elements can refer to its objects by Id; after
// the loop data holds only the data file, read below.
foreach (var file in new[] { Path.Combine(AppContext.BaseDirectory, "Model.xml"), args[0] })
{
    data.Load(file);
    access.DataAspect.Load(data.DocumentElement);
}

// This one container is passed as caller handle and as flags; it holds no torneTec_EIF_Exporter
// accessor, so the generator uses its own.
var handle = new Container("example", "");
handle.Add(typeof(Access), access);
var datName = access.DataAspect.GetDataAccessor<string>("Name");
var generator = access.DataAspect.GetGenerator<IObjectBase>("torneTec_EIF_Datahandler_Exporter");
var exporters = access.DataAspect.GetRelationAccessor("torneTec_EIF_Exporter");
foreach (var element in data.DocumentElement.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "Exporter"))
{
    var exporter = generator.Generate(handle, element, handle);
    var parent = exporters.InverseRelation.Children(exporter).FirstOrDefault();
    Console.WriteLine($"Exporter {datName.GetValue(exporter)}" + (parent == null ? "" : $" under {datName.GetValue(parent)}"));
}

foreach (var name in new[] { "Application", "ApplicationSegments", "Segment_SWModule", "ApplicationSvcFcnCalls", "IF_DATA2Srec" })
{
    var accessor = access.DataAspect.GetRelationAccessor("torneTec_EIF_Datahandler_Exporter_" + name, handle);
    foreach (var obj in access.DataAspect.Objects)
    {
        var children = accessor.Children(obj).Select(datName.GetValue).ToList();
        if (children.Count > 0)
            Console.WriteLine($"torneTec_EIF_Datahandler_Exporter_{name}: {datName.GetValue(obj)} -> {string.Join(", ", children)}");
    }
}
