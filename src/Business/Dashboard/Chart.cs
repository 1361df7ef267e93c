using System;
using TrackIt.Core.BOM.Dashboard;

namespace TrackIt.Business.Dashboard
{
    /// <summary>
    /// Class that encapsulates the information needed to plot a chart.
    /// </summary>
    public class Chart : Kpi
    {
        /// <summary>
        /// The first grouping is typed as BaseDimension but the second as Dimension, so the two
        /// setters accept different types.
        /// </summary>
        private BaseDimension _firstGrouping;	/// the first grouping for the chart
        private Measure _measure;				/// the measure to plot (Y axis)
        private Dimension _secondGrouping;		/// the second grouping (serie)

        /// <summary>The FirstGrouping for the chart.</summary>
        public BaseDimension FirstGrouping
        {
            get
            {
                return _firstGrouping;
            }
            set
            {
                _firstGrouping = value;
            }
        }
		/// <summary>The Measure of the chart.</summary>
        public Measure Measure
        {
            get
            {
                return _measure;
            }
            set
            {
                _measure = value;
            }
        }
		/// <summary>The second Dimension or grouping.</summary>
        public Dimension SecondGrouping
        {
            get
            {
                return _secondGrouping;
            }
            set
            {
                _secondGrouping = value;
            }
        }
 
		/// <summary>
		/// Checks to see if the chart is displaying two groups.
		/// </summary>
		/// <returns>True if the chart has two groups.</returns>
        public bool DisplayingTwoGroups()
        {
            // A second grouping counts only when it is set and its Id is non-zero; an Id of 0 is
            // treated the same as having no second grouping.
            return SecondGrouping != null && SecondGrouping.Id != 0;
        }
		/// <summary>
		/// Indicates if the current filter is not set.
		/// </summary>
		/// <returns>If true then the chart has no filter.</returns>
        public bool IsFilterEmpty()
        {
            // A filter of type EmptyParameter counts as no filter, exactly like a null one.
            return this.Filter == null || this.Filter.Type == TrackIt.Utility.Filter.ParameterType.EmptyParameter;
        }
    }
}
