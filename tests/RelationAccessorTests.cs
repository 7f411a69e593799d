/*
 * Checks the exporter relation accessors on a small fixed data set. Each test asks one accessor
 * for the children of a chosen object and compares their names, and also checks an object for
 * which the accessor must give nothing.
 */
using TorneTec.Hbc.Data;
using Xunit;

namespace torneTec.EIF.Datahandler.Exporter.Base.Tests
{
    public class RelationAccessorTests
    {
        private readonly Kernel kernel = new Kernel(@"<Data>
            <Object Id='app' EntityTypeName='torneTec_EIF_Application' Name='App'/>
            <Object Id='seg1' EntityTypeName='torneTec_EIF_Segment' Name='Seg1'/>
            <Object Id='seg2' EntityTypeName='torneTec_EIF_Segment' Name='Seg2'/>
            <Object Id='mod' EntityTypeName='torneTec_EIF_SWModule' Name='Mod'/>
            <Object Id='occ' EntityTypeName='torneTec_EIF_Occurrence' Name='Occ'/>
            <Object Id='c34' EntityTypeName='torneTec_EIF_SvcFcnCall' Name='C34' ServiceID='34'/>
            <Object Id='c20' EntityTypeName='torneTec_EIF_SvcFcnCall' Name='C20' ServiceID='20'/>
            <Object Id='c0' EntityTypeName='torneTec_EIF_SvcFcnCall' Name='C0' ServiceID='0'/>
            <Object Id='srec' EntityTypeName='torneTec_EIF_Exporter_File_Srec' Name='Srec'/>
            <Object Id='a2l' EntityTypeName='torneTec_EIF_Exporter_File_A2L' Name='A2L'/>
            <Object Id='item' EntityTypeName='torneTec_EIF_IF_DATA' Name='Item'/>
            <Object Id='loose' EntityTypeName='torneTec_EIF_IF_DATA' Name='Loose'/>
            <Relation Name='torneTec_EIF_ApplicationSegments' Parent='app' Child='seg1'/>
            <Relation Name='torneTec_EIF_ApplicationSegments' Parent='app' Child='seg2'/>
            <Relation Name='torneTec_EIF_Segment' Parent='mod' Child='seg1'/>
            <Relation Name='torneTec_EIF_Segment' Parent='mod' Child='occ'/>
            <Relation Name='torneTec_EIF_SWModule_Occurrence' Parent='mod' Child='occ'/>
            <Relation Name='torneTec_EIF_SWModule_Occurrence' Parent='c34' Child='occ'/>
            <Relation Name='torneTec_EIF_SWModule_Occurrence' Parent='c20' Child='occ'/>
            <Relation Name='torneTec_EIF_SWModule_Occurrence' Parent='c0' Child='occ'/>
            <Relation Name='torneTec_EIF_Exporter_Application' Parent='app' Child='srec'/>
            <Relation Name='torneTec_EIF_Exporter_Application' Parent='app' Child='a2l'/>
            <Relation Name='torneTec_EIF_Exporter_File_A2L_IF_DATA' Parent='a2l' Child='item'/>
        </Data>");

        /// <summary>
        /// Only the service call accessor is given an argument here: a container holding the
        /// access.
        /// </summary>
        private IRelationAccessor Accessor(string name, params object[] args) =>
            kernel.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Datahandler_Exporter_" + name, args);

        [Fact]
        public void ApplicationOfExporter()
        {
            // Srec is a child of App in torneTec_EIF_Exporter_Application, so this reads that
            // relation from the exporter back to its application.
            Assert.Equal(new[] { "App" }, kernel.Names(Accessor("Application").Children(kernel.Object("Srec"))));
        }

        [Fact]
        public void SegmentsOfSrecExporterOnly()
        {
            var accessor = Accessor("ApplicationSegments");
            Assert.Equal(new[] { "Seg1", "Seg2" }, kernel.Names(accessor.Children(kernel.Object("Srec"))));
            // A2L hangs under the same App as Srec yet gets no segments, so only Srec exporters
            // get them.
            Assert.Empty(accessor.Children(kernel.Object("A2L")));
        }

        [Fact]
        public void SWModulesOfSegmentOnly()
        {
            var accessor = Accessor("Segment_SWModule");
            Assert.Equal(new[] { "Mod" }, kernel.Names(accessor.Children(kernel.Object("Seg1"))));
            // Occ is also a child of Mod in torneTec_EIF_Segment, but its entity type is an
            // occurrence, not a segment, and it gets nothing.
            Assert.Empty(accessor.Children(kernel.Object("Occ")));
        }

        [Fact]
        public void ServiceCallsSharingOccurrencesInServiceIDOrder()
        {
            var handle = new Container("", "");
            handle.Add(typeof(Access), kernel.Access);
            var accessor = Accessor("ApplicationSvcFcnCalls", handle);
            // Occ has the parents Mod, C34, C20 and C0 in torneTec_EIF_SWModule_Occurrence. Of
            // these, the calls C20 and C34 come back, ordered by ServiceID although 34 was stored
            // first, while C0, with ServiceID 0, is not listed.
            Assert.Equal(new[] { "C20", "C34" }, kernel.Names(accessor.Children(kernel.Object("Mod"))));
            // A service call itself gets no calls, even though it shares the occurrence.
            Assert.Empty(accessor.Children(kernel.Object("C34")));
        }

        [Fact]
        public void SrecExportersOfIFDataHoldersApplication()
        {
            var accessor = Accessor("IF_DATA2Srec");
            // Item belongs to A2L, which hangs under App, whose Srec exporter is the result; Loose
            // has no A2L above it.
            Assert.Equal(new[] { "Srec" }, kernel.Names(accessor.Children(kernel.Object("Item"))));
            Assert.Empty(accessor.Children(kernel.Object("Loose")));
        }
    }
}
