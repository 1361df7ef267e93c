using System;
using TrackIt.Core.BOM.Dashboard;

namespace TrackIt.Business.Dashboard
{
    /// <summary>
    /// Class that encapsulates the information needed to run an analysis.
    /// </summary>
    public class Analysis : Kpi
    {
        /// <summary>
        /// Starts empty rather than null; a new analysis has no grouping until one is assigned.
        /// </summary>
        private String _groupByFields = "";		/// The group by for the query
        /// <summary>
        /// Created up front so Measures is not null on a new instance, though the setter accepts
        /// any value, null included.
        /// </summary>
        private MeasureCollection _measures =	/// the collection of measures to display in the analysis
            new MeasureCollection();
        /// <summary>
        /// Also defaults to empty rather than null.
        /// </summary>
        private String _timeDimension = ""; 	/// the time dimension to use to display the values 

        /// <summary>
        /// The group by fields for the query.
        /// </summary>
        public String GroupByFields
        {
            get
            {
                return _groupByFields;
            }
            set
            {
                _groupByFields = value;
            }
        }
		/// <summary>The measures of the analysis.</summary>
        public MeasureCollection Measures
        {
            get
            {
                return _measures;
            }
            set
            {
                _measures = value;
            }
        }
		/// <summary>The time dimension used to display the values.</summary>
        public String TimeDimension
        {
            get
            {
                return _timeDimension;
            }
            set
            {
                _timeDimension = value;
            }
        }

    }
}
