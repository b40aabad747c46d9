/*
 * Drives QuadeRiaQuickAccessIconViewModel after Hub.Load has registered services over the given
 * module properties. With a window caption set, each run of LaunchCloseAppCommand switches between
 * raising ShowPresentationArea and ClosePresentationArea. Action then flips between "Launch" and
 * "Stop" followed by the app name. A reported termination resets the icon, so the next launch
 * shows the area again. Without a caption or class, stopping runs the shutdown sequence, which the
 * test sees through a real process exiting. With no properties, the texts fall back to defaults.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;
using ZalreDor;
using ZalreDor.ViewModels;

namespace SolbeVan.Tests
{
    public class QuickAccessIconTests
    {
        [Fact]
        public void WithAWindowCaptionTheIconOpensAndClosesThePresentationArea()
        {
            Hub.Load("AppName", "Camera", "AppWindowCaption", "Camera window");
            var icon = new QuadeRiaQuickAccessIconViewModel { ControlIdentifier = Guid.NewGuid() };
            // Both stay null until their event fires. The casts show that the events carry
            // QuadeRiaEventArgs holding the icon's ControlIdentifier.
            QuadeRiaEventArgs shown = null, closed = null;
            icon.ShowPresentationArea += (sender, e) => shown = (QuadeRiaEventArgs)e;
            icon.ClosePresentationArea += (sender, e) => closed = (QuadeRiaEventArgs)e;

            // The first run launches: shown receives the arguments, closed stays null, and Action
            // now offers Stop.
            icon.LaunchCloseAppCommand.Execute(null);
            Assert.Equal(icon.ControlIdentifier, shown?.ControlIdentifier);
            Assert.Null(closed);
            Assert.Equal("Stop Camera", icon.Action);

            icon.LaunchCloseAppCommand.Execute(null);
            Assert.Equal(icon.ControlIdentifier, closed?.ControlIdentifier);
            Assert.Equal("Launch Camera", icon.Action);

            // The app's exit, reported after the view has closed, opens nothing again.
            shown = null;
            icon.OnAppTerminated(null, EventArgs.Empty);
            Assert.Null(shown);
            Assert.Equal("Launch Camera", icon.Action);
        }

        [Fact]
        public void AfterTheViewClosesElsewhereAClientsOpenOpensItAgain()
        {
            Hub.Load("AppName", "Camera", "AppWindowCaption", "Camera window");
            var icon = new QuadeRiaQuickAccessIconViewModel();
            int shown = 0;
            icon.ShowPresentationArea += (sender, e) => shown++;

            // LaunchApp followed by AppTerminatedHandler stands for the view being closed
            // elsewhere. Action is reset to Launch, so the second LaunchApp shows the area again,
            // giving two ShowPresentationArea events.
            icon.LaunchApp();
            icon.AppTerminatedHandler(null, EventArgs.Empty);
            Assert.Equal("Launch Camera", icon.Action);
            icon.LaunchApp();

            Assert.Equal(2, shown);
            Assert.Equal("Stop Camera", icon.Action);
        }

        [Fact]
        public void WithoutCaptionOrClassStopKillsTheShutdownSequence()
        {
            // A name such as "qr" plus eight hex digits gives this copy a process name that no
            // other process shares.
            string name = "qr" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string program = Path.Combine(Path.GetTempPath(), name);
            // The copy of /bin/sleep stays running for the 30 seconds passed below, under the new
            // name. chmod makes the copy executable.
            File.Copy("/bin/sleep", program);
            Process.Start("chmod", "+x " + program).WaitForExit();
            using (var running = Process.Start(program, "30"))
            {
                // The name is padded with spaces and followed by a comma and a blank entry, so the
                // sequence has to trim entries and skip empty ones to find it.
                Hub.Load("AppShutdownSequence", " " + name + " , ");
                var icon = new QuadeRiaQuickAccessIconViewModel();
                icon.ShowPresentationArea += (sender, e) => Assert.Fail("no presentation area without a caption or class");

                icon.LaunchCloseAppCommand.Execute(null);
                // The process is still alive after the first run, so launching does not run the
                // shutdown sequence.
                Assert.False(running.HasExited);
                icon.LaunchCloseAppCommand.Execute(null);

                // The second run stops the app, and the copy must exit within five seconds, well
                // before sleep's 30.
                Assert.True(running.WaitForExit(5000));
            }
            File.Delete(program);
        }

        [Fact]
        public void MissingSettingsFallBackToTheDefaults()
        {
            Hub.Load();
            var icon = new QuadeRiaQuickAccessIconViewModel();

            // With no properties at all, both texts are built from the name QuadeRia.
            Assert.Equal("Launch QuadeRia", icon.Action);
            Assert.Equal("Use QuadeRia", icon.IconName);
        }
    }
}
