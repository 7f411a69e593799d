/*
 * Narrows a relation accessor taken from a container to the top nodes whose trimmed Name equals a
 * given name; children come from the wrapped accessor unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;
using TorneTec.Hbc.Data.Management;

namespace torneTec.EIF.Datahandler.Exporter.Base.Relation
{
	[RelationAccessorAttribute ("torneTec_EIF_Nameable")]
	public class Nameable : RelationAccessorBase
	{
		#region Accessor variables

		// Data access instances
		private Access dataManagement;

		// Relation accessors
		IRelationAccessor relNameable;			// handed in under torneTec_EIF_Nameable

		// Data accessors
		IDataAccessor<string> datName;

		// The name searched for
		string name;

		#endregion

		#region Ctor and initializer

		/// <summary>
		/// args[0] must be a Container and args[1] a string, or a cast throws.
		/// </summary>
		public Nameable (IInitializationInfo initInfo, IList args)
		{
			// Get access objects
			dataManagement = initInfo.Access;

			// Relation accessors
			relNameable = ((Container)args[0]).Get<IRelationAccessor>("torneTec_EIF_Nameable");
			name = (string)args[1];

			// Data accessors
			datName = dataManagement.DataAspect.GetDataAccessor<string>("Name");
		}

		#endregion

		#region IRelationAccessor implementation

		public override IEnumerable<IObjectBase> TopNodes
		{
			// Only the object's name is trimmed, so a search for "base" matches an object named "
			// base ", while a search for " base " matches none.
			get { return relNameable.TopNodes.Where(o => datName.GetValue(o).Trim() == name); }
		}

		public override IEnumerable<IObjectBase> Children (IObjectBase t)
		{
			return relNameable.Children(t);
		}
		#endregion
	}
}
