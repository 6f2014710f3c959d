/*
 * Pairs a list of ActivityInfo entries with an ActivitySummary of daily quantity, completed count
 * and goal, both returned through a GalritecApiResult.
 */
using System.Collections.Generic;
using System.Web;

namespace Galritec.Callback.SalesmanApp
{
	public class GetActivityResult : Model.GalritecApiResult
	{
		public ActivitySummary ActivitySummary { get; set; }

		public List<ActivityInfo> Activities { get; set; }
	}

	public class ActivitySummary
	{
		public int DailyQuantity { get; set; }

		public int Completed { get; set; }

		public int Goal { get; set; }
	}
}
