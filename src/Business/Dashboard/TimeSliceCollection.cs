/*
 * A list of TimeSlice objects with an extra indexer that searches linearly for the first entry
 * with a given enum value, returning null if none matches.
 */
using System.Collections.Generic;
using TrackIt.Core.BOM.Dashboard;

namespace TrackIt.Business.Dashboard
{
	/// <summary>
	/// Collection of TimeSlice objects.
	/// </summary>
	public class TimeSliceCollection : List<TimeSlice>
	{
        public virtual TimeSlice this[TrackIt.Core.BOM.Dashboard.TimeSlice timeSlice]
		{
			get
			{
				foreach (TimeSlice slice in this)
				{
					if (slice.EnumTimeSlice == timeSlice) return slice;
				}
				return null;
			}
		}
    }
}
