/*
 * Relation accessor that, for a software module, collects objects reached through its occurrences
 * and orders them by ServiceID. Children follows each occurrence of the module back through the
 * inverse occurrence relation and drops other software modules. It then keeps objects with a
 * non-zero ServiceID, sorted ascending. TopNodes is always empty. The constructor takes its handle
 * container from the first argument and adds the kernel Access to it before building the relation
 * accessors on it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;
using TorneTec.Hbc.Data.Management;
using TorneTec.Hbc.Services.Core.Datahandler.Kernel.Helpers;


namespace torneTec.EIF.Datahandler.Exporter.Base.Relation
{
	[RelationAccessorAttribute ("torneTec_EIF_Datahandler_Exporter_ApplicationSvcFcnCalls")]
	public class ExportApplicationSvcFcnCalls : RelationAccessorBase
	{
		#region Accessor variables

		// Data access instances
		private Access dataKernel;
		private Access dataManagement;

        // Accessors
        Container Handle=null;

		// Relation accessors
        IRelationAccessor relSWModuleOccurrence;            // torneTec_EIF_SWModule_Occurrence
        IRelationAccessor relSWModuleOccurrenceInverse;     // torneTec_EIF_SWModule_OccurrenceInverse
		IRelationAccessor relSWModuleCopy;					// torneTec_EIF_Datahandler_Configuration_Object_Copy

		// Data accessors
		IDataAccessor<uint> datServiceID;
        IDataAccessor<string> datEntityTypeName;

		#endregion

		#region Ctor and initializer

		public ExportApplicationSvcFcnCalls (IInitializationInfo initInfo,IList args)
		{
			// Get access objects
			dataKernel = initInfo.BaseAccess;
			dataManagement = initInfo.Access;

            // args[0] must be a Container, otherwise the cast throws. The caller's own container
            // receives the "DataKernel" entry added below.
            Handle = (Container)args[0];
            Handle.Add("DataKernel", typeof(Access), dataKernel);

			// Acquire accessors

			// Data accessors
			datServiceID = dataManagement.DataAspect.GetDataAccessor<uint> ("ServiceID");
	
			// Relation accessors
            relSWModuleOccurrence = dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule_Occurrence", Handle);
            relSWModuleOccurrenceInverse = dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule_OccurrenceInverse", Handle);
			relSWModuleCopy = dataManagement.DataAspect.GetRelationAccessor ("torneTec_EIF_Datahandler_Configuration_Object_Copy", Handle);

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
            // Sort key for the result. The ServiceID is a uint and is boxed here, and boxed uints
            // compare numerically.
            Func<IObjectBase, object> fOrder = obj => datServiceID.GetValue(obj);
            if (datEntityTypeName.GetValue(t) == "torneTec_EIF_SWModule")
            {
				var occInSWModules = new List<IObjectBase>();
                var sOcc = relSWModuleOccurrence.Children(t);
                foreach (var occ in sOcc)
                {
                   // Other software modules, including the starting module itself, are excluded.
                   // Duplicates are not removed, so an object reached through two occurrences
                   // appears twice.
                   var inverseChildren = relSWModuleOccurrenceInverse.Children(occ).Where(o => datEntityTypeName.GetValue(o) != "torneTec_EIF_SWModule");
					occInSWModules.AddRange(inverseChildren);
                }
                // For example, if occurrence A yields X (ServiceID 5) and occurrence B yields Y
                // (ServiceID 0) and Z (ServiceID 2), Y is dropped and the result is Z, X. The
                // filter and the sort run only when the result is enumerated.
                return occInSWModules.Where(o => datServiceID.GetValue(o) != 0).OrderBy(fOrder);
            }
            return Enumerable.Empty<IObjectBase>(); 
		}
		#endregion
	}
}
