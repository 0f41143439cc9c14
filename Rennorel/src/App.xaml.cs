using System;
using System.Collections.Generic;
using System.Windows;
using Rennorel.Runtime;
using Rennorel.Settings;
using Rennorel.Projects;
using System.Reflection;
using System.Threading;
using System.Windows.Media.Animation;

namespace Rennorel
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        List<Guid> availableProjects = new List<Guid>();

        internal static readonly DateTime EXPIRE_DATE = new DateTime(2012, 07, 08);

        public const int CurrentVersion = 9;
        public const string ApplicationVersion = "1.8";

        /// <summary>
        /// Ctor
        /// </summary>
        public App()
            : base()
        {
            availableProjects.Add(new Guid("204dc443-50b5-4881-bbf1-2b79f32ece64"));
        }


        SplashScreen scr;

        /// <summary>
        /// The startup event handler.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event arguments.</param>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Returns an assembly that is already loaded under the requested name, so the same
            // assembly is not loaded a second time, or else the plug-in's own copy from the projects
            // folder, where the normal loader does not look.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            //Show splash screen...
            scr = new SplashScreen(e);
            scr.Show();
            MainWindow wnd = new MainWindow(e.Args);
            // The window is created here but shown only at the end of Boot.
            this.MainWindow = wnd;
        }

        private System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Matched by simple name: the plug-in's packages ask for versions other than the
            // copies they ship with.
            string name = new AssemblyName(args.Name).Name;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if(assembly.GetName().Name == name)
                    return assembly;
            }

            string file = System.IO.Path.Combine(PathHelper.APP_PATH, name + ".dll");
            // Null lets the normal load failure go ahead.
            return System.IO.File.Exists(file) ? Assembly.LoadFile(file) : null;
        }

        /// <summary>
        /// Boot this editor in a background thread.
        /// </summary>
        /// <param name="e"></param>
        internal void Boot(StartupEventArgs e)
        {
            Thread th = new Thread((o=>
            {
                Application.Current.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(Current_DispatcherUnhandledException);
                scr.UpdateBootStatus("Loading settings...");
               
                //Load settings collection.
                GlobalSettings.Current.Load();

                scr.UpdateBootStatus("Loading projects...");
                //Initialize the available projects.
                ProjectsFactory.Init(availableProjects);

                // Animations that set no rate of their own run at 20 frames per second. Metadata
                // can be overridden only once per type, so Boot must run only once.
                Timeline.DesiredFrameRateProperty.OverrideMetadata(
                    typeof(Timeline),
                    new FrameworkPropertyMetadata { DefaultValue = 20 }
                );

                scr.UpdateBootStatus("Loading...");
                // Keeps the splash on screen for a fixed 2.5 seconds after loading.
                Thread.Sleep(2500);

                // Window calls must run on the UI thread. Invoke waits there while the boot thread
                // is blocked.
                this.Dispatcher.Invoke((System.Action)(() =>
                {
                    //...and finaly show the main window.
                    this.MainWindow.Show();
                    scr.Close();
                    scr = null;

                    BootDebugConsole();

                }), null);
                
            }));
            
            th.Start();
        }

        DebugConsole console;

        /// <summary>
        /// Boot the debug console.
        /// </summary>
        private void BootDebugConsole()
        {
            DevConsole.OpenRequest += new DevConsole.OpenRequestHandler(Console_OpenRequest);
        }

        void Console_OpenRequest()
        {
            // One console is created on the first request and reused after that. Owner keeps it
            // tied to the main window.
            if (console == null)
            {
                console = new DebugConsole();
                console.Owner = MainWindow;
            }
            console.Show();
            DevConsole.IsShown = true;
        }

        private void Current_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            LogService.LogException(e.Exception);

            // Clears any busy cursor that was left set when the error happened.
            System.Windows.Input.Mouse.OverrideCursor = null;

            string msg = string.Format("An error occured. The log file was saved into the Rennorel SketchIt userfolder.\n\nDo you want to close the application?", e.Exception.Message);

            if (MessageBox.Show(msg, "Error", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Hand) == System.Windows.MessageBoxResult.Yes)
            {
                Application.Current.Shutdown();
            }

            // Marks the error handled so the application keeps running when the user answers No.
            e.Handled = true;
        }
    }
}
