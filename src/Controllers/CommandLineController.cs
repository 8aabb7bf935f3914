/*
 * Dispatches command-line arguments to one of two actions and reports each outcome as a single
 * console line. "printsettings" shows the printer dialog and writes the chosen settings as JSON,
 * and "print" prints a file, optionally with settings JSON in that same shape, so the first
 * command's output can be passed to the second. Any exception is caught and written as an error
 * line, so a failure does not end the process with an unhandled error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fennotra.Printing.Utility.Services;
using Newtonsoft.Json;

namespace Fennotra.Printing.Utility.Controllers
{
    public class CommandLineController
    {
        private readonly IPrintSettingsService _printSettingsService;

        private readonly IDocumentService _documentService;

        public CommandLineController(IPrintSettingsService printSettingsService, IDocumentService documentService)
        {
            _printSettingsService = printSettingsService;
            _documentService = documentService;
        }

        public void Run(Stack<string> args)
        {
            // The stack's top is the executable path, which Program places there by reversing the
            // argument list; it is discarded so the next pop yields the command.
            args.Pop();
            try
            {
                var command = args.Pop();

                // An unrecognised command matches no case and produces no output at all.
                switch (command)
                {
                    case "printsettings":
                        var settings = _printSettingsService.ShowPrinterSettings();
                        var documentPrinterSettings = PrinterSettingsMapper.ToDocumentPrinterSettings(settings);
                        if (documentPrinterSettings != null)
                        {
                            Console.WriteLine(JsonConvert.SerializeObject(documentPrinterSettings,
                                Formatting.None, new JsonSerializerSettings
                                {
                                    ReferenceLoopHandling = ReferenceLoopHandling.Ignore
                                }));
                        }
                        else
                        {
                            Console.WriteLine("Error - print settings not saved");
                        }

                        break;
                    case "print":
                        if (!args.Any())
                        {
                            Console.WriteLine("Error - file path not provided");
                            break;
                        }

                        var filePath = args.Pop();
                        Models.DocumentPrinterSettings deserializedPrinterSettings = null;
                        // The optional third argument is DocumentPrinterSettings JSON; malformed
                        // JSON throws and is reported by the catch below.
                        if (args.Any())
                        {
                            deserializedPrinterSettings = JsonConvert
                                .DeserializeObject<Models.DocumentPrinterSettings>(args.Pop());
                        }

                        _documentService.PrintDocument(filePath,
                            _printSettingsService.LoadPrinterSettings(deserializedPrinterSettings));
                        Console.WriteLine("Success - file sent to be printed.");
                        break;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error - " + ex.Message);
            }
        }
    }
}
