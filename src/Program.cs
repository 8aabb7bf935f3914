/*
 * Starts the application by building and verifying the dependency container and applying the
 * Aspose.Words license from an embedded resource. It then either runs the command-line controller
 * when arguments are present or opens the main form. The container is ready before either path
 * runs, and the license is set before any document is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Aspose.Words;
using Fennotra.Printing.Utility.Controllers;
using Fennotra.Printing.Utility.Services;
using SimpleInjector;

namespace Fennotra.Printing.Utility
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            var container = BootstrapDependencies();
            SetLicense();
            var commandArgs = Environment.GetCommandLineArgs().ToList();
            // Valid argument always contains at least 2
            if (commandArgs.Count > 1)
            {
                // Stack<string> pushes items in enumeration order, so reversing first leaves the
                // executable path on top; for example, "app.exe print a.pdf" pops as app.exe,
                // print, a.pdf.
                commandArgs.Reverse();
                container.GetInstance<CommandLineController>().Run(new Stack<string>(commandArgs));
            }
            else
            {
                Application.Run(container.GetInstance<MainForm>());
            }
        }

        private static Container BootstrapDependencies()
        {
            Container container = new Container();
            container.Register<IDocumentService, DocumentServiceFramework>();
            container.Register<IPrintSettingsService, PrintSettingsService>();
            container.Register<CommandLineController>();
            AutoRegisterWindowsForms(container);
            // Verify runs after every registration, including the forms, so a missing dependency
            // fails at startup rather than on first use.
            container.Verify();
            return container;
        }

        private static void AutoRegisterWindowsForms(Container container)
        {
            var forms = container.GetTypesToRegister<Form>(typeof(Program).Assembly);
            foreach (var form in forms)
            {
                var registration = Lifestyle.Transient.CreateRegistration(form, container);
                // Without this suppression, Verify would flag each transient form as a disposable
                // component that the container never disposes.
                registration.SuppressDiagnosticWarning(SimpleInjector.Diagnostics.DiagnosticType.DisposableTransientComponent, "Forms should be disposed by app code; not by the container.");
                container.AddRegistration(form, registration);
            }
        }

        private static void SetLicense()
        {
            License asposeLicense = new License();
            var licenseStream =
                Assembly.GetExecutingAssembly().GetManifestResourceStream(
                    "Fennotra.Printing.Utility.Resources.Aspose.Words.NET.lic");
            // A missing resource is ignored, and the license is simply not applied.
            if (licenseStream != null)
            {
                asposeLicense.SetLicense(licenseStream);
            }
        }
    }
}
