/*
 * Feeds one printer settings JSON line through LoadPrinterSettings and back out through both
 * mappers, and requires the identical text each time.
 */
using Fennotra.Printing.Utility.Models;
using Fennotra.Printing.Utility.Services;
using Newtonsoft.Json;
using Xunit;

namespace Fennotra.Printing.Utility.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// LoadPrinterSettings applies a printsettings line, and both maps give the same line back.
        /// </summary>
        [Fact]
        public void SettingsComeBackThroughLoadAndBothMaps()
        {
            // The comparison is on exact strings, so the mapped object must serialize with these
            // properties, in this order, with these values.
            const string json = "{\"PrinterName\":\"PDF\",\"IsLandscape\":true,\"IsPrintToFile\":false," +
                "\"PaperType\":\"A5\",\"PaperHeight\":827,\"PaperWidth\":583,\"NumberOfCopies\":2}";
            var settings = new PrintSettingsService().LoadPrinterSettings(JsonConvert.DeserializeObject<DocumentPrinterSettings>(json));
            Assert.Equal(json, JsonConvert.SerializeObject(PrinterSettingsMapper.ToDocumentPrinterSettings(settings)));
            Assert.Equal(json, JsonConvert.SerializeObject(
                MapperProfile.BuildProfile().CreateMapper().Map<DocumentPrinterSettings>(settings)));
            // A null input to the hand-written mapper gives null rather than throwing.
            Assert.Null(PrinterSettingsMapper.ToDocumentPrinterSettings(null));
        }
    }
}
