/*
 * Declares the fixed set of Dashboard error codes. Each is a static readonly instance carrying a
 * code string, with its default message in the DefaultErrorMessage attribute. Because the
 * constructor is private, codes can be added only in this class. A code is passed to
 * DashboardException together with any message parameters, and the base exception builds the
 * runtime message from them.
 */
using System;
using TrackIt.Framework.ErrorHandling;

namespace TrackIt.Business.Dashboard
{
	/// <summary>
	/// This class defines the error codes related to the Dashboard.
	/// </summary>
	public sealed class DashboardErrorCode : ErrorCode
	{
		/// <summary>
		/// Private, so the static fields below are the only instances.
		/// </summary>
		private DashboardErrorCode(String code) : base(code) {}

		/// <summary>
		/// Code strings follow the pattern Business.Dashboard.NNN and run from 001 to 012 in
		/// declaration order.
		/// </summary>
		[DefaultErrorMessage("Error reading the Dashboard Configuration File.")]
		public static readonly DashboardErrorCode ConfigurationFileError = new DashboardErrorCode("Business.Dashboard.001");
        [DefaultErrorMessage("Error retreiving Dashboard Views.  Could not initialize Dashboard Component")]
        public static readonly DashboardErrorCode DashboardViewsRetrievalError = new DashboardErrorCode("Business.Dashboard.002");
        [DefaultErrorMessage("There is no dasboard view for the passed in table or view name: {0}, TableName")]
        public static readonly DashboardErrorCode NoCorrespondingViewWasFound = new DashboardErrorCode("Business.Dashboard.003");
        [DefaultErrorMessage("There is no query builder defined in the configuration file. The default {0} will be used. This can cause big issues trying to display charts in the Dashboard., TrackIt.Core.Dashboard.DahsboardImpl.SQLQueryBuilder")]
        public static readonly DashboardErrorCode NoQueryBuilderOnConfiguration = new DashboardErrorCode("Business.Dashboard.004");
        [DefaultErrorMessage("The querybuilder {0} could not be created. Please make sure the Dashboard configuration file has a valid QueryBuilder for the current database type., QueryBuilder")]
        public static readonly DashboardErrorCode FailToCreateQueryBuilder = new DashboardErrorCode("Business.Dashboard.005");
        /// <summary>
        /// The {0} placeholder takes the argument name, given as a parameter to DashboardException.
        /// </summary>
        [DefaultErrorMessage("Argument {0} cannot be null or empty.")]
        public static readonly DashboardErrorCode NullOrEmptyArgument = new DashboardErrorCode("Business.Dashboard.006");
        [DefaultErrorMessage("There was an error trying to get the chart data set.")]
        public static readonly DashboardErrorCode ErrorGettingTheChartDataSet = new DashboardErrorCode("Business.Dashboard.007");
        /// <summary>
        /// The {0} placeholder takes the name of the part of the chart that is missing.
        /// </summary>
        [DefaultErrorMessage("The {0} is missing from the chart.  Please make sure your chart is complete before asking for its DataSet.")]
        public static readonly DashboardErrorCode ChartIsIncomplete = new DashboardErrorCode("Business.Dashboard.008");
        /// <summary>
        /// Thrown by DashboardSecureDelegator.Authorize when a call brings null credentials, which
        /// happens when DashboardLocal was initialized without credentials.
        /// </summary>
        [DefaultErrorMessage("When creating an instance of this object, pass in client credentials.")]
        public static readonly DashboardErrorCode ClientCredentialsMustBePassedToThisComponent = new DashboardErrorCode("Business.Dashboard.009");
        /// <summary>
        /// The two placeholders take the dimension field name and then the table name, in that
        /// order.
        /// </summary>
        [DefaultErrorMessage("Error loading available values for dimension {0} under table {1}, dimension.FieldName, tableName")]
        public static readonly DashboardErrorCode DimensionValuesError = new DashboardErrorCode("Business.Dashboard.010");
		[DefaultErrorMessage("Error retrieving the chart views.")]
		public static readonly DashboardErrorCode ChartViewsRetrievalError = new DashboardErrorCode("Business.Dashboard.011");
        [DefaultErrorMessage("Error retrieving the chart view definition for table {0}, TableName")]
        public static readonly DashboardErrorCode DashboardViewDefinitionRetreivalError = new DashboardErrorCode("Business.Dashboard.012");
    }
}
