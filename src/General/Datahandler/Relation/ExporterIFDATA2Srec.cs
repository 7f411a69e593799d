/*
 * Relation accessor that leads from an object to the Srec exporter files of the same application.
 * Children takes the first A2L IF_DATA exporter related to the object and finds that exporter's
 * application. It then lists the application's exporters through the inverse of the same relation,
 * keeping only those typed as Srec files. TopNodes is always empty.
 */
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;
using TorneTec.Hbc.Data.Management;
using torneTec.EIF.Tools;

namespace torneTec.EIF.Datahandler.Exporter.Base.Relation
{
	[RelationAccessorAttribute ("torneTec_EIF_Datahandler_Exporter_IF_DATA2Srec")]
	public class ExporterIFDATA2Srec : RelationAccessorBase 
	{
		#region Accessor variables

		// Data access instances
		private TorneTec.Hbc.Data.Access  dataKernel;
		private TorneTec.Hbc.Data.Access  dataManagement;




		// A2L_IF_DATA
		private IRelationAccessor	relIFData2A2L;													// torneTec_EIF_Exporter_File_A2L_IF_DATAInverse
        private IRelationAccessor   relExporter2Application;                                        // torneTec_EIF_Exporter_ApplicationInverse

        // Misc
        private IDataAccessor<string> datEntityTypeName;
											
		#endregion

		#region Ctor and initializer

		public ExporterIFDATA2Srec (IInitializationInfo initInfo)
		{
			// Get access objects
			this.dataKernel = initInfo.BaseAccess;
			this.dataManagement = initInfo.Access;

	
			// Acquire accessors

			// Relation accessors
			relIFData2A2L = this.dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_Exporter_File_A2L_IF_DATAInverse");
            relExporter2Application = this.dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_Exporter_ApplicationInverse");

            // Get DataIndicators
            datEntityTypeName = dataKernel.DataAspect.GetDataAccessor<string>("EntityTypeName");
		}

		#endregion

		#region IRelationAccessor implementation

		public override IEnumerable<IObjectBase> TopNodes
		{
			get { return Enumerable.Empty<IObjectBase> (); }
		}

		public override IEnumerable<IObjectBase> Children (IObjectBase t)
		{
            // Only the first related IF_DATA exporter is followed. If there is none, the result is
            // empty.
            var exporterIFData = relIFData2A2L.Children(t).FirstOrDefault();
            if (exporterIFData != null)
            {
                var app = relExporter2Application.Children(exporterIFData).FirstOrDefault();
                // For example, t leads to exporter E1 and application P, and P relates to E1
                // (A2L), S1 (Srec) and S2 (Srec). The result is then S1 and S2, filtered when
                // enumerated.
                if (app != null)
                    return relExporter2Application.InverseRelation.Children(app).Where(o => datEntityTypeName.GetValue(o) == "torneTec_EIF_Exporter_File_Srec");
            }
            return Enumerable.Empty<IObjectBase>(); 
		}
		#endregion
	}
}
