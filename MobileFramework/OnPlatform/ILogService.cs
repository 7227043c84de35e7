/*
 * Tagged logging at debug, info, warn and error levels; warn and error also have overloads that
 * take an Exception.
 */
using System;
namespace MobileFramework.OnPlatform
{
    public interface ILogService
    {
        void Debug(string tag, string message);
        void Info(string tag, string message);
        void Error(string tag, string message);
        void Error(string tag, string message, Exception e);
        void Warn(string tag, string message);
        void Warn(string tag, string message, Exception e);
    }
}
