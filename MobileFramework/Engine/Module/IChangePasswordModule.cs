/*
 * Module variant that stores a success callback for a password change and exposes it back.
 */
using System;

namespace MobileFramework.Engine.Module
{
    public interface IChangePasswordModule: IAppModule
    {
        void SetCompleteWithSuccessAction(Action action);
        Action CompleteWithSuccessAction { get; }
    }
}
