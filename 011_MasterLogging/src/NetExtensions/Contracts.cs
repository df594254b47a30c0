/*
 * Guards that callers run at the start of a method to reject bad arguments. Each one compares a
 * single value with its rule and throws an ArgumentException subtype carrying the parameter's
 * name, and otherwise returns quietly. Most are extension methods, so a call reads as
 * value.RequireArgNotNull("name").
 */
using System;

namespace NetExtensions
{
    /// <summary>
    /// Argument checks shared by the product's libraries; each throws the matching argument exception.
    /// </summary>
    public static class Contracts
    {
        public static void RequireArgNotNull(this object argument, string paramName)
        {
            if (argument == null)
            {
                throw new ArgumentNullException(paramName);
            }
        }

        public static void RequireArgNotNullOrWhiteSpace(this string argument, string paramName)
        {
            // A null string throws ArgumentNullException here, so callers can tell null from
            // blank; empty or whitespace-only text then gets the plain ArgumentException below.
            RequireArgNotNull(argument, paramName);
            if (string.IsNullOrWhiteSpace(argument))
            {
                throw new ArgumentException("Argument is empty or white space.", paramName);
            }
        }

        public static void RequireArgNotEmpty(this Guid argument, string paramName)
        {
            if (argument == Guid.Empty)
            {
                throw new ArgumentException("Argument is an empty GUID.", paramName);
            }
        }

        public static void RequireArgPositive(int argument, string paramName)
        {
            // Zero fails too, so 0 throws and 1 passes; the out-of-range exception carries the
            // rejected value.
            if (argument <= 0)
            {
                throw new ArgumentOutOfRangeException(paramName, argument, "Argument must be positive.");
            }
        }

        public static void RequireArgPositiveOrZero(this int argument, string paramName)
        {
            if (argument < 0)
            {
                throw new ArgumentOutOfRangeException(paramName, argument, "Argument must not be negative.");
            }
        }

        public static void RequireArgPositiveOrZero(this long argument, string paramName)
        {
            if (argument < 0)
            {
                throw new ArgumentOutOfRangeException(paramName, argument, "Argument must not be negative.");
            }
        }

        /// <summary>
        /// A general check for rules the other guards don't cover; the message comes from the
        /// caller and the parameter name goes into the exception.
        /// </summary>
        public static void Require(bool condition, string paramName, string message)
        {
            if (!condition)
            {
                throw new ArgumentException(message, paramName);
            }
        }
    }
}
