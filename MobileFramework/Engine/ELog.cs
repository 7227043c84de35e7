/*
 * Offers static Debug, Info, Error and Warn methods whose bodies are empty, so every call returns
 * immediately and writes nothing.
 */
using System;

namespace MobileFramework.Engine
{
    public static class ELog
    {

        public static void Debug(string message)
        {
        }
        public static void Info(string message)
        {
        }

        public static void Error(string message, Exception e=null)
        {
        }

        public static void Warn(string message, Exception e = null)
        {
        }

    }
}
