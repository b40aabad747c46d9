/*
 * Runs the module in a console host on one STA thread. It builds a runtime context holding the
 * module's settings, then loads the module on the dispatcher. It feeds the module two client
 * commands as messages and shuts the dispatcher down once it goes idle.
 */
using HubStandIn;
using Intel.Unite.Common.Command.Serialize;
using Ninject;
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using ZalreDor;
using ZalreDor.Constants;
using ZalreDor.Models;
using ZalreDor.Static;

namespace HubExample
{
    /// <summary>
    /// Does what the hub does for the module: creates it with a runtime context, gives it a UI
    /// dispatcher, loads it, and hands it a client's "open" and "zoomIn".
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// WPF dispatchers and controls need a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            var context = new StandInRuntimeContext(Guid.Parse(ModuleConstants.ModuleId), new Dictionary<string, string>
            {
                ["AppName"] = "Notepad",
                ["HubIconTitle"] = "Use Notepad",
                ["AppPath"] = @"C:\Windows\System32\notepad.exe",
                ["AppWindowCaption"] = "Untitled - Notepad",
                ["AppLoadDelayMilliseconds"] = "2000"
            });
            var module = new QuadeRiaHandlerModule(context);
            module.CurrentUiDispatcher = Dispatcher.CurrentDispatcher;

            // Queued work runs only once Dispatcher.Run below starts pumping, so Load and the
            // messages run on the UI thread.
            module.CurrentUiDispatcher.BeginInvoke(new Action(() =>
            {
                module.Load();
                var serializer = NinjectConfig.Initialize().Get<ICommandSerializer>();
                foreach (var command in new[] { "open", "zoomIn" })
                {
                    module.IncomingMessage(new QuadeRiaRequest(serializer) { MessageProperty = command }.ToMessage());
                }
                // ApplicationIdle lets already-queued work of higher priority run first; then
                // Dispatcher.Run returns and Main ends.
                module.CurrentUiDispatcher.BeginInvokeShutdown(DispatcherPriority.ApplicationIdle);
            }));
            Dispatcher.Run();
        }
    }
}
