/*
 * Joins the messages of an exception and its inner chain, outermost first, with " - "; a null
 * exception gives an empty string.
 */
using System;
using System.Collections.Generic;

namespace PhoneBar.MotionAPI.Utils
{
    public static class Exceptions
    {
        public static string GetNestedExceptionMessage(Exception e)
        {
            var messages = new List<string>();
            for (var inner = e; inner != null; inner = inner.InnerException)
            {
                messages.Add(inner.Message);
            }
            return string.Join(" - ", messages);
        }
    }
}
