using System;
using System.Runtime.Serialization;

using TrackIt.Framework.ErrorHandling;

namespace TrackIt.Business.Dashboard
{
	/// <summary>
	/// This class holds all information needed to generate and log an error
	/// for the Dashboard component. 
	/// </summary>
    [Serializable()]	// Make this class serializable
    [System.Diagnostics.DebuggerNonUserCode()]
	public class DashboardException : BaseException
	{
		/// <summary>
		/// Carries no error code. The overloads that take an ErrorCode resolve its message from the
		/// given parameters.
		/// </summary>
		public DashboardException() : base()
		{
		}

		/// <summary>
		/// This constructor builds the exception based on a given ErrorCode and
		/// a list of parameters that will be used to resolve the runtime error
		/// message.
		/// </summary>
		/// <param name="code">The error code.</param>
		/// <param name="parameters">The array of parameters for the error message.</param>
		public DashboardException(ErrorCode code, params object[] parameters) : base(code, parameters)
		{
		}

		/// <summary>
		/// This constructor builds the exception based on a given ErrorCode and
		/// a list of parameters for the error message. The original exception is
		/// wrapped in a new Dashboard exception.
		/// </summary>
		/// <param name="wrappedException">The original exception, that wil be wrapped in a new Dashboard exception.</param>
		/// <param name="code">The ErrorCode that identifies the error.</param>
		/// <param name="parameters">The array of parameters for the error message.</param>
		public DashboardException(Exception wrappedException, ErrorCode code, params object[] parameters) : base(wrappedException, code, parameters)
		{
		}

		/// <summary>
		/// Wraps an exception without a code. DashboardFactory uses the coded overload instead, so
		/// its failures carry ComponentInitializationError.
		/// </summary>
		public DashboardException(Exception wrappedException) : base(wrappedException)
		{
		}

		/// <summary>
		/// Constructor of the base exception that supports exception serialization.
		/// </summary>
		/// <param name="info">Serialization information encapsulation from where the exception is deserialized.</param>
		/// <param name="context">The serialization context from where the exception is deserialized.</param>
		protected DashboardException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

	}
}
