/*
 * Exercises AppViewModel against the hub that Hub.Load sets up. The deallocate command and a Close
 * message from a client must each raise an event carrying the view's own id. A ZoomIn sent when
 * there is no application window must only be logged. Settings come from the loaded properties,
 * with defaults for missing or unparsable ones.
 */
using System;
using Xunit;
using ZalreDor;
using ZalreDor.Constants;
using ZalreDor.Models;
using ZalreDor.ViewModels;

namespace SolbeVan.Tests
{
    public class AppViewModelTests
    {
        private static AppViewModel NewView()
        {
            // Each view gets a fresh Guid, so the tests can tell that the event arguments carry
            // this view's id and not some other one.
            return new AppViewModel { ControlIdentifier = Guid.NewGuid() };
        }

        [Fact]
        public void DeallocateCommandRaisesDeallocateView()
        {
            Hub.Load();
            var view = NewView();
            QuadeRiaEventArgs deallocated = null;
            view.DeallocateView += (sender, e) => deallocated = (QuadeRiaEventArgs)e;

            view.DeallocateCommand.Execute(null);

            // If the event never fires, the null-conditional gives null, and the assert fails
            // instead of throwing a NullReferenceException.
            Assert.Equal(view.ControlIdentifier, deallocated?.ControlIdentifier);
        }

        [Fact]
        public void CloseFromAClientClosesThePresentationArea()
        {
            Hub.Load();
            var view = NewView();
            QuadeRiaEventArgs closed = null;
            view.ClosePresentationArea += (sender, e) => closed = (QuadeRiaEventArgs)e;

            view.SendMessage(QuadeRiaMessage.Close);

            Assert.Equal(view.ControlIdentifier, closed?.ControlIdentifier);
        }

        [Fact]
        public void ACommandWithNoApplicationWindowIsLoggedNotPosted()
        {
            var context = Hub.Load();
            var view = NewView();
            // Fails the test if ZoomIn is treated like Close.
            view.ClosePresentationArea += (sender, e) => Assert.Fail("only Close closes the presentation area");

            view.SendMessage(QuadeRiaMessage.ZoomIn);

            // With no application window, the command is only logged. The check looks for it among
            // the log entries of the context that Hub.Load returned.
            Assert.Contains(context.Log.Entries, e => e.Contains("No application window to send ZoomIn"));
        }

        [Fact]
        public void SettingsAreReadAndMissingOnesFallBackToTheDefaults()
        {
            Hub.Load("AppPath", "/opt/camera/app", "AppLoadDelayMilliseconds", "250");
            var configured = NewView();
            // The second load replaces the settings. Its AppPath is absent and its delay "soon" is
            // not a number, so the next view should get the ModuleConstants defaults. The first
            // view still holds 250 and its path, which shows that the values are read when a view
            // is created.
            Hub.Load("AppLoadDelayMilliseconds", "soon");
            var defaults = NewView();

            Assert.Equal("/opt/camera/app", configured.AppPath);
            Assert.Equal(250, configured.AppLoadDelayMilliseconds);
            Assert.Equal(ModuleConstants.HostedApplicationExePath, defaults.AppPath);
            Assert.Equal(ModuleConstants.HostedApplicationWindowCaption, defaults.AppWindowCaption);
            Assert.Equal(string.Empty, defaults.AppWindowClass);
            Assert.Equal(ModuleConstants.ApplicationLoadingDelayMilliseconds, defaults.AppLoadDelayMilliseconds);
        }
    }
}
