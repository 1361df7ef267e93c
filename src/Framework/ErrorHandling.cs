using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace TrackIt.Framework.ErrorHandling
{
    /// <summary>The default message of an error code.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class DefaultErrorMessageAttribute : Attribute
    {
        private String _message;
        public DefaultErrorMessageAttribute(String message) { _message = message; }
        public String Message { get { return _message; } }
    }

    /// <summary>
    /// Identifies an error. Each code is a static field of its class, whose
    /// DefaultErrorMessage attribute holds the message of the error.
    /// </summary>
    [Serializable()]
    public class ErrorCode
    {
        private String _code;

        /// <summary>
        /// DefaultErrorMessage returns this text for this code.
        /// </summary>
        [DefaultErrorMessage("Error creating or initializing the component.")]
        public static readonly ErrorCode ComponentInitializationError = new ErrorCode("Framework.Component.001");

        protected ErrorCode(String code) { _code = code; }

        /// <summary>The message of the DefaultErrorMessage attribute on the field that holds this code.</summary>
        public String DefaultErrorMessage
        {
            get
            {
                // Only the public static fields of the code's runtime type are searched. Without
                // FlattenHierarchy, inherited static fields are not included.
                foreach (FieldInfo codeField in this.GetType().GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    DefaultErrorMessageAttribute attribute = codeField.GetCustomAttribute<DefaultErrorMessageAttribute>();
                    // The match is by instance, not by code string, so two fields holding the same
                    // string are still told apart.
                    if (attribute != null && ReferenceEquals(codeField.GetValue(null), this)) return attribute.Message;
                }
                // When no attributed field holds this instance, the raw code is the message, for
                // example "Framework.Component.001".
                return _code;
            }
        }
    }

    /// <summary>
    /// Base of the exceptions of every component: its message is the default
    /// message of its error code, formatted with the parameters given.
    /// </summary>
    [Serializable()]
    public class BaseException : Exception
    {
        private ErrorCode _errorCode;

        public BaseException() : base()
        {
        }

        public BaseException(ErrorCode code, params object[] parameters) : base(FormatMessage(code, parameters))
        {
            _errorCode = code;
        }

        public BaseException(Exception wrappedException, ErrorCode code, params object[] parameters) : base(FormatMessage(code, parameters), wrappedException)
        {
            _errorCode = code;
        }

        /// <summary>
        /// The message comes from the wrapped exception, and ErrorCode stays null.
        /// </summary>
        public BaseException(Exception wrappedException) : base(wrappedException.Message, wrappedException)
        {
        }

        protected BaseException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // This reads the code stored under the same key that GetObjectData writes.
            _errorCode = (ErrorCode)info.GetValue("ErrorCode", typeof(ErrorCode));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ErrorCode", _errorCode, typeof(ErrorCode));
        }

        public ErrorCode ErrorCode { get { return _errorCode; } }

        /// <summary>
        /// A null code throws NullReferenceException before the base constructor runs.
        /// </summary>
        private static String FormatMessage(ErrorCode code, object[] parameters)
        {
            String message = code.DefaultErrorMessage;
            // Without parameters, the message is returned as is and braces in it are not parsed.
            // With parameters, String.Format throws FormatException when a placeholder index is
            // not below the parameter count.
            return parameters == null || parameters.Length == 0 ? message : String.Format(message, parameters);
        }
    }
}
