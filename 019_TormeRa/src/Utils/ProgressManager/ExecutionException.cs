/*
 * An exception type that carries no message or data and adds only a parameterless constructor.
 */
using System;
using System.Collections.Concurrent;

namespace TormeRa.Utils.ProgressManager
{
    public class ExecutionException : Exception
    {
        public ExecutionException()
        {

        }
    }
}
