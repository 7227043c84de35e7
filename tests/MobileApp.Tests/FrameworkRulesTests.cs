/*
 * Unit tests of framework building blocks that run without starting the app: ActionChain launch
 * modes, the Check validators, DesignDataButton margins, ModuleMapping lookup,
 * ConfigDataServer.BuildUrl and FormatHelper conversions. The framework logs through
 * DependencyService, and DependencyService needs Xamarin's platform services. So when nothing has
 * installed them yet, the constructor puts in place a proxy that answers only the calls
 * DependencyService and main-thread dispatch need, together with a log that writes nothing. The
 * culture test changes CurrentCulture and puts it back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using MobileFramework.Config;
using MobileFramework.Config.Design;
using MobileFramework.Engine;
using MobileFramework.Engine.Module;
using MobileFramework.Engine.Utility;
using MobileFramework.Forms.Utility;
using MobileFramework.OnPlatform;
using MobileFramework.Utility;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>
    /// Rules of the framework (006) that every job rests on.
    /// </summary>
    public class FrameworkRulesTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this check runs every time. The platform
        /// services are replaced only when reading them throws InvalidOperationException, which
        /// means a device started earlier in the same process keeps its own services.
        /// </summary>
        public FrameworkRulesTests()
        {
            // The framework's Logger resolves ILogService through DependencyService, which needs
            // Device.PlatformServices; when no device is running, give it the bare minimum.
            try { _ = Device.PlatformServices; }
            catch (InvalidOperationException)
            {
                // DispatchProxy.Create produces an IPlatformServices object that routes every
                // member call to BarePlatform.Invoke.
                Device.PlatformServices = DispatchProxy.Create<IPlatformServices, BarePlatform>();
                DependencyService.Register<ILogService, SilentLog>();
            }
        }

        [Fact]
        public void ActionChain_AsyncMode_RunsEveryActionThenFollowUpOnce()
        {
            var ran = new List<int>();
            var results = new List<ActionChainResult>();
            var chain = new ActionChain { UseProgress = false };
            chain.AddAction(c => { ran.Add(0); c.ActionCompleted(); });
            chain.AddAction(c => { ran.Add(1); c.ActionCompletedWithError("failed"); });
            chain.AddAction(c => { ran.Add(2); c.ActionCompleted(); });

            // The assertions run right after the start, which relies on these actions completing
            // inside StartActionSequence. All three actions run even though the second one reports
            // an error, and the FollowUp fires exactly once, with ErrorFound true and StopBefore
            // false.
            chain.StartActionSequence(LaunchMode.Async, results.Add);

            Assert.Equal(new[] { 0, 1, 2 }, ran);
            var result = Assert.Single(results);
            Assert.False(chain.Running);
            Assert.True(result.ErrorFound);
            Assert.False(result.StopBefore);
            Assert.Equal("failed", result.ErrorList[0].Message);
        }

        [Fact]
        public void ActionChain_AStopIsReportedAndEndsTheChainOnce()
        {
            // Pipe: a stop at the first of two actions leaves the second one unrun.
            var ran = new List<int>();
            var results = new List<ActionChainResult>();
            var pipe = new ActionChain { UseProgress = false };
            pipe.AddAction(c => { ran.Add(0); c.ActionCompletedAndStopChain(); });
            pipe.AddAction(c => { ran.Add(1); c.ActionCompleted(); });
            pipe.StartActionSequence(LaunchMode.Pipe, results.Add);
            Assert.Equal(new[] { 0 }, ran);
            Assert.True(results.Single().StopBefore);
            Assert.False(results.Single().CompletedOk);

            // Async: an action still running when another stops the chain ends later without a second FollowUp.
            results.Clear();
            // The first action keeps its controller and does not complete, and the second stops
            // the chain. Completing the first action afterwards must not add a second result.
            ActionChainController running = null;
            var chain = new ActionChain { UseProgress = false };
            chain.AddAction(c => running = c);
            chain.AddAction(c => c.ActionCompletedAndStopChain());
            chain.StartActionSequence(LaunchMode.Async, results.Add);
            running.ActionCompleted();
            Assert.True(Assert.Single(results).StopBefore);
        }

        [Fact]
        public void Check_AnEmptyDateCallsMandatory()
        {
            var missing = new List<string>();
            var form = new DatedForm();
            // The list collects what the callbacks receive, in order: the property name for the
            // null date, the label for the empty prompt binder, then the date once it is set,
            // written as 2024-03-05T00:00:00.
            Check.IsNotNullAndFormatRS3Framework(form, nameof(DatedForm.Date), missing.Add, missing.Add);
            Check.IsValidDateTime(new UserDialogsDateTimePromptBinder(), "Consegna", d => missing.Add(d.ToString()), missing.Add);
            form.Date = new DateTime(2024, 3, 5);
            Check.IsNotNullAndFormatRS3Framework(form, nameof(DatedForm.Date), missing.Add, missing.Add);
            Assert.Equal(new[] { "Date", "Consegna", "2024-03-05T00:00:00" }, missing);
        }

        class DatedForm { public DateTime? Date { get; set; } }

        [Fact]
        public void DesignDataButton_ASideLeftOutOfTheMarginIsZero()
        {
            // With no side set the margin is null; once any side is set, the unset sides become 0,
            // so MarginTop 8 gives Thickness(left 0, top 8, right 0, bottom 0).
            Assert.Null(new DesignDataButton().ConvertedMargin);
            Assert.Equal(new Thickness(0, 8, 0, 0), new DesignDataButton { MarginTop = 8 }.ConvertedMargin);
        }

        [Fact]
        public void ModuleMapping_LookupIgnoresCase_FirstRegistrationWins_UnknownGivesDummy()
        {
            // ModuleMapping has no public constructor, so the test creates it by reflection.
            var mapping = (ModuleMapping)Activator.CreateInstance(typeof(ModuleMapping), nonPublic: true);
            var first = new DummyService("app-Test");

            // AddService returns the module that ends up registered. Adding "APP-TEST" after
            // "app-Test" returns the first one, and Count stays 1 even after the unknown name has
            // been looked up, which shows the returned Dummy is not registered.
            Assert.Same(first, mapping.AddService(first));
            Assert.Same(first, mapping.AddService(new DummyService("APP-TEST")));
            Assert.Same(first, mapping.GetModule("App-Test"));

            var missing = mapping.GetModule("app-missing");
            Assert.IsType<DummyService>(missing);
            Assert.Equal("app-missing", missing.Name);
            Assert.Equal(1, mapping.Count);

            // An unset root falls back to one cached Dummy; a set root is the registered module.
            Assert.Same(mapping.RootLoggedModule, mapping.RootLoggedModule);
            Assert.IsType<DummyService>(mapping.RootLoggedModule);
            mapping.Setup.AddRootAnonymousService(new DummyService("app-login"));
            Assert.Same(mapping.GetModule("app-login"), mapping.RootAnonymousModule);
        }

        [Fact]
        public void BuildUrl_UsesConfiguredPath_BlankFallsBackToDefault()
        {
            // A configured path is used as it is; a whitespace-only entry (" ") and a missing key
            // both fall back to the default path passed in.
            var server = new ConfigDataServer
            {
                WebApi = new Dictionary<string, string> { { "Session.Verify", "/api/verify" }, { "Session.LogOff", " " } }
            };

            Assert.Equal("/api/verify", server.BuildUrl("Session.Verify", "/Session/Verify"));
            Assert.Equal("/Session/LogOff", server.BuildUrl("Session.LogOff", "/Session/LogOff"));
            Assert.Equal("/Statistics/Trace", server.BuildUrl("Statistics.Trace", "/Statistics/Trace"));
        }

        [Fact]
        public void FormatHelper_DatesAndNumbers_AreWrittenAndReadAsTheServerExpects()
        {
            // The culture is restored in the finally block, so later tests on this thread do not
            // run under it.
            var saved = CultureInfo.CurrentCulture;
            try
            {
                // it-IT uses a comma as decimal separator, which is what shows the dot still being
                // read as a decimal point. "1234,56" is also read as 1234.56, "2.567" cut to 2
                // places gives 2.56, and an empty string gives 0.
                CultureInfo.CurrentCulture = new CultureInfo("it-IT");
                var date = new DateTime(2024, 3, 5, 14, 7, 9);
                Assert.Equal("2024-03-05T14:07:09", date.ToStringResDataFramework());
                Assert.Equal("2024-03-05T14:07:09", FormatHelper.ToStringResDataFramework(date));

                // A dot is a decimal point whatever the culture; extra places are cut, not rounded.
                Assert.Equal(3.5m, FormatHelper.ConvertInvariant("3.5"));
                Assert.Equal(1234.56m, FormatHelper.ConvertInvariant("1234,56"));
                Assert.Equal(2.56m, FormatHelper.ConvertInvariant("2.567", 2));
                Assert.Equal(0m, FormatHelper.ConvertInvariant(""));

                // Under the invariant culture, 1536 bytes is 1536 / 1024 = 1.5, written as "1.5
                // KB".
                CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
                Assert.Equal("3.5", FormatHelper.NumberFormat(3.5m));
                Assert.Equal("1.5 KB", FormatHelper.BytesToString(1536));
            }
            finally
            {
                CultureInfo.CurrentCulture = saved;
            }
        }

        /// <summary>
        /// Platform services with only what DependencyService needs: the loaded assemblies.
        /// </summary>
        public class BarePlatform : DispatchProxy
        {
            protected override object Invoke(MethodInfo method, object[] args)
            {
                // DependencyService discovers its implementations from these assemblies, so every
                // assembly loaded in the AppDomain is returned.
                if (method.Name == nameof(IPlatformServices.GetAssemblies))
                    return AppDomain.CurrentDomain.GetAssemblies();
                // There is no main thread here: the action runs at once on the calling thread,
                // before the method returns.
                if (method.Name == nameof(IPlatformServices.BeginInvokeOnMainThread))
                {
                    ((Action)args[0])();
                    return null;
                }
                // Any other member gives a default: a zero-filled instance for value-type results,
                // and null for reference types and void.
                return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
            }
        }

        /// <summary>
        /// Writes nothing itself. Logger keeps the first log it gets for the whole process, so once
        /// a device stand-in registers its own log, lines are passed on to that one.
        /// </summary>
        public class SilentLog : ILogService
        {
            /// <summary>
            /// The current ILogService is looked up on every call, so a log registered later is
            /// picked up; if the lookup returns this object or another SilentLog, the message is
            /// dropped.
            /// </summary>
            ILogService DeviceLog => DependencyService.Get<ILogService>() is var log && log != this && !(log is SilentLog) ? log : null;

            public void Debug(string tag, string message) => DeviceLog?.Debug(tag, message);
            public void Info(string tag, string message) => DeviceLog?.Info(tag, message);
            public void Warn(string tag, string message) => DeviceLog?.Warn(tag, message);
            public void Warn(string tag, string message, Exception e) => DeviceLog?.Warn(tag, message, e);
            public void Error(string tag, string message) => DeviceLog?.Error(tag, message);
            public void Error(string tag, string message, Exception e) => DeviceLog?.Error(tag, message, e);
        }
    }
}
