using System;
using System.Collections.Generic;

namespace VisuNetCC4.Infrastructure.Extensions
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The messages of the exception and of all its inner exceptions, outermost first.
        /// </summary>
        public static IEnumerable<string> IterateInnerMessages(this Exception exception)
        {
            var messages = new List<string>();
            for (var current = exception; current != null; current = current.InnerException)
            {
                messages.Add(current.Message);
            }

            return messages;
        }
    }
}
