/*
 * Relation accessor that leads from an Srec exporter file to the segments of its application.
 * Children checks the object's EntityTypeName, follows the inverse exporter-application relation
 * to the first application, and returns that application's segments. TopNodes is always empty, so
 * results come only from navigating from a given object. The constructor places both Access
 * instances in a named Handle and builds both relation accessors on it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;
using TorneTec.Hbc.Data.Management;
using TorneTec.Hbc.Services.Core.Datahandler.Kernel.Helpers;


namespace torneTec.EIF.Datahandler.Exporter.Base.Relation
{
	[RelationAccessorAttribute ("torneTec_EIF_Datahandler_Exporter_ApplicationSegments")]
	public class ExportApplicationSegments : RelationAccessorBase
	{
		#region Accessor variables

		// Data access instances
		private Access dataKernel;
		private Access dataManagement;

		// Accessors
		Container Handle;

        // Relation accessors
        IRelationAccessor relExporterApplication;
        IRelationAccessor relApplSegments;

        // Data accessors
        IDataAccessor<string> datEntityTypeName;

		#endregion

		#region Ctor and initializer

		public ExportApplicationSegments (IInitializationInfo initInfo)
		{
			// Get access objects
			dataKernel = initInfo.BaseAccess;
			dataManagement = initInfo.Access;

			Handle = new Container("torneTec_EIF_Datahandler_Palladion_Exporter_Base", "");
			Handle.Add (typeof (Access), dataManagement);
			Handle.Add ("DataKernel", typeof (Access), dataKernel);

			// Acquire accessors

			// Relation accessors
			relApplSegments = dataManagement.DataAspect.GetRelationAccessor ("torneTec_EIF_ApplicationSegments", Handle);
            // The application link is taken from the kernel data aspect, while the segment
            // relation above comes from the management data aspect.
            relExporterApplication= dataKernel.DataAspect.GetRelationAccessor ("torneTec_EIF_Exporter_ApplicationInverse", Handle);
			
			// Data accessors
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
            // Any object whose type name is not exactly this string gets no children.
            if (datEntityTypeName.GetValue(t) == "torneTec_EIF_Exporter_File_Srec")
            {
                // Only the first related application is used. With none, the result is empty.
                var application = relExporterApplication.Children(t).FirstOrDefault();
                if (application != null)
                {
                    return relApplSegments.Children(application);
                }
            }
            return Enumerable.Empty<IObjectBase>(); 
		}
		#endregion
	}
}
