using System;

namespace TrackIt.Utility.CodeGeneration
{
    /// <summary>Marks the kind of a component class.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ComponentTypeAttribute : Attribute
    {
        public ComponentTypeAttribute(String type) {}
    }

    /// <summary>Marks the name of a component class.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ComponentNameAttribute : Attribute
    {
        public ComponentNameAttribute(String name) {}
    }

    /// <summary>Marks the kind of a component method, such as "visible".</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ComponentMethodTypeAttribute : Attribute
    {
        public ComponentMethodTypeAttribute(String methodType) {}
    }
}

namespace TrackIt.Utility.Common
{
    /// <summary>Checks on values.</summary>
    public static class ValueUtility
    {
        public static bool IsEmptyOrNullString(String value)
        {
            return String.IsNullOrEmpty(value);
        }

        public static bool IsNotEmptyOrNullString(String value)
        {
            return !String.IsNullOrEmpty(value);
        }
    }
}

namespace TrackIt.Utility.Common.Data
{
}

namespace TrackIt.Utility.Common.Logging
{
    /// <summary>The category that a log line is written under.</summary>
    public class LoggingCategory
    {
        private String _name;
        public LoggingCategory(String name) { _name = name; }
        public String Name { get { return _name; } }
    }

    /// <summary>Times the span between Log.TraceIn and Log.TraceOut.</summary>
    public class Stopwatch : System.Diagnostics.Stopwatch
    {
    }

    /// <summary>Writes warnings and errors to standard error, one line each.</summary>
    public static class Log
    {
        public static Stopwatch TraceIn(LoggingCategory category)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            return stopwatch;
        }

        public static void TraceOut(LoggingCategory category, Stopwatch stopwatch)
        {
            stopwatch.Stop();
        }

        public static void Warn(LoggingCategory category, String message)
        {
            Write("WARN", category, message);
        }

        public static void Error(LoggingCategory category, Exception exception)
        {
            Write("ERROR", category, exception.ToString().Replace(Environment.NewLine, " "));
        }

        private static void Write(String level, LoggingCategory category, String message)
        {
            Console.Error.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + level + " [" + category.Name + "] " + message);
        }
    }
}

namespace TrackIt.Utility.Filter
{
    /// <summary>The kinds of filter parameter.</summary>
    public enum ParameterType
    {
        EmptyParameter,
        EqualTo
    }

    /// <summary>A filter of a query: its field equal to its value, unless it is empty.</summary>
    public class FilterParameter
    {
        private ParameterType _type;
        private String _field;
        private Object _value;

        public ParameterType Type { get { return _type; } set { _type = value; } }
        public String Field { get { return _field; } set { _field = value; } }
        public Object Value { get { return _value; } set { _value = value; } }
    }
}
