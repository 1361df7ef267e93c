using System;
using TrackIt.Utility.Filter;

namespace TrackIt.Business.Dashboard
{
    ///<summary>
    /// Class that encapsulates the basic informaion needed to run a query.
    ///</summary>
    public class Kpi
    {
        #region Public Members
        /// <summary>
        /// Chart.IsFilterEmpty treats both null and an EmptyParameter filter as no filter.
        /// </summary>
        private FilterParameter _filter;
        ///<summary>The filter for the query</summary>
        public FilterParameter Filter
        {
            get
            {
                return _filter;
            }
            set
            {
                _filter = value;
            }
        }
        private TimeSlice _timePeriod;
        ///<summary>The time period for the query.</summary>
        public TimeSlice TimePeriod
        {
            get
            {
                return _timePeriod;
            }
            set
            {
                _timePeriod = value;
            }
        }
        private String _tableName;
        ///<summary>The name of the table to query.</summary>
        public String TableName
        {
            get
            {
                return _tableName;
            }
            set
            {
                _tableName = value;
            }
        }
        /// <summary>
        /// Only the flag is stored here; the value of N is not part of the KPI.
        /// </summary>
        private bool _isTopQuery;
        ///<summary>Indicates if this is a Top N query (find out what the N is in the configuration).</summary>
        public bool IsTopQuery
        {
            get
            {
                return _isTopQuery;
            }
            set
            {
                _isTopQuery = value;
            }
        }

        /// <summary>
        /// Holds the query text from a run. Nothing here clears or updates it when the other
        /// properties change afterwards.
        /// </summary>
        private String _activeQuery;
        ///<summary>The query that was executed on this KPI.</summary>
        public String ActiveQuery
        {
            get
            {
                return _activeQuery;
            }
            set
            {
                _activeQuery = value;
            }
        }
        #endregion
        #region Infrastructure
        ///<summary>Constructor for Kpi.</summary>
        public Kpi()
        {
        }

		#region Dispose Methods
		/// <summary>
		/// Releases resources before the process releases control 
		/// of the object.
		/// </summary>
		public virtual void Dispose()
		{
		}
		#endregion


        #endregion
    }
}
