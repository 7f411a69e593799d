/*
 * Relation accessor that gives a segment's children through the inverse segment relation. Any
 * other object gets none, and TopNodes is always empty.
 */
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Services.Core.Datahandler.Kernel.Helpers;
using TorneTec.Hbc.Data.Management;


namespace torneTec.EIF.Datahandler.Exporter.Base.Relation
{
    [RelationAccessorAttribute ("torneTec_EIF_Datahandler_Exporter_Segment_SWModule")]
    public class ExportSegmentSWModule :RelationAccessorBase 
    {
        // Data access instances
        private Access dataKernel;
        private Access dataManagement;



		// Relation accessors


		IRelationAccessor relSegmentInverse;

		// Data accessors

		IDataAccessor<string> datEntityTypeName;

		public ExportSegmentSWModule (IInitializationInfo initInfo)
		{
			// Get access objects
			dataKernel = initInfo.BaseAccess;
			dataManagement = initInfo.Access;

			// Acquire accessors

			// Relation accessors
			relSegmentInverse = dataKernel.DataAspect.GetRelationAccessor ("torneTec_EIF_SegmentInverse");

			// Data accessors
            datEntityTypeName = dataKernel.DataAspect.GetDataAccessor<string>("EntityTypeName");
		}
		#region IRelationAccessor implementation
		public override IEnumerable<IObjectBase> TopNodes {
			get
			{
				return Enumerable.Empty<IObjectBase> ();
			}
		}

		public override IEnumerable<IObjectBase> Children (IObjectBase t)
		{	
			// The segment test compares the EntityTypeName value exactly, so a differently named
			// type gets no children.
			if (datEntityTypeName.GetValue(t) == "torneTec_EIF_Segment")
			{
				// The inverse relation's children are returned as they are, with no further
				// filtering or ordering.
				return relSegmentInverse.Children(t);
			}
			return Enumerable.Empty<IObjectBase>(); 
		}
		#endregion
    }
}
