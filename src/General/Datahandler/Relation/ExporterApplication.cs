/*
 * Relation accessor that forwards Children unchanged to the kernel's inverse exporter-application
 * relation. TopNodes is always empty.
 */
using System.Collections.Generic;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Management;
using System.Linq;

namespace torneTec.EIF.Datahandler.Exporter.Base.Relation
{
    [RelationAccessorAttribute("torneTec_EIF_Datahandler_Exporter_Application")]
    public class ExporterApplication : RelationAccessorBase
    {
        // DataAccesses
        Access dataKernel;
        Access dataManagement;

        // Rel Accessors
        IRelationAccessor relExporterApplication;
        
        // Misc
        IDataAccessor<string> datEntityTypeName;

        public ExporterApplication(IInitializationInfo initInfo)
        {

            // save data accessires
            dataKernel = initInfo.BaseAccess;
            dataManagement = initInfo.Access;

            // get rel Accessors
            relExporterApplication = dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_Exporter_ApplicationInverse");

            // Get DataIndicators
            datEntityTypeName = dataKernel.DataAspect.GetDataAccessor<string>("EntityTypeName");
        }

        public override IEnumerable<IObjectBase> TopNodes
        {
            get { return Enumerable.Empty<IObjectBase>(); }
        }

        public override IEnumerable<IObjectBase> Children(IObjectBase t)
        {
            // Unlike the other exporter relations, no entity-type check is made here. Whatever the
            // inverse relation yields for t is returned, in its order.
            return relExporterApplication.Children(t);
        }
    }
}
