// Stands in for the Android API (Mono.Android): the Java.Lang exceptions, as .NET exceptions.
namespace Java.Lang
{
    public class Exception : global::System.Exception
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
        public Exception(string message, global::System.Exception cause) : base(message, cause) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
        public RuntimeException(string message, global::System.Exception cause) : base(message, cause) { }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException() { }
        public IllegalArgumentException(string message) : base(message) { }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException() { }
        public IllegalStateException(string message) : base(message) { }
    }
}
