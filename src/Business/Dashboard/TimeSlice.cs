/*
 * Wraps a core TimeSlice enum value with a display caption. When the caption is unset or empty,
 * Caption falls back to the enum name and stores it.
 */
using System;
using TrackIt.Core.BOM.Dashboard;


namespace TrackIt.Business.Dashboard
{
	/// <summary>
	/// Class for time slices.
	/// </summary>
	public class TimeSlice
	{
        public const String TimeSliceLocalizationString = "TechConsole.Dashboard.TimeSlice.{0}.Label";
		private TrackIt.Core.BOM.Dashboard.TimeSlice _timeSlice;
		private String _caption;

		public TrackIt.Core.BOM.Dashboard.TimeSlice EnumTimeSlice
		{
			set
			{
				_timeSlice = value;
			}
			get
			{
				return _timeSlice;
			}
		}

		public String Caption
		{
			get
			{
				// For example, after Caption is set to "" the next read returns the enum value's
				// name and keeps it as the caption.
				if(String.IsNullOrEmpty(_caption))
				{
					_caption = this.EnumTimeSlice.ToString();
				}
				return _caption;
			}
			set
			{
				_caption = value;
			}
		}
		
        public TimeSlice(TrackIt.Core.BOM.Dashboard.TimeSlice timeSlice)
		{
			EnumTimeSlice = timeSlice;
		}

    }
}
