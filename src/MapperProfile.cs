/*
 * Builds an AutoMapper configuration that flattens System.Drawing printer settings, including the
 * default page's orientation and paper size, into the DocumentPrinterSettings model.
 */
using AutoMapper;
using Fennotra.Printing.Utility.Models;

namespace Fennotra.Printing.Utility
{
    public class MapperProfile
    {
        /// <summary>
        /// Each call builds a fresh configuration; nothing is cached between calls.
        /// </summary>
        public static MapperConfiguration BuildProfile()
        {
            return new MapperConfiguration(cfg =>
            {
                // Paper width and height are in hundredths of an inch as System.Drawing reports
                // them, so A4 maps to about 827 by 1169.
                cfg.CreateMap<System.Drawing.Printing.PrinterSettings, DocumentPrinterSettings>()
                   .ForMember(dest => dest.PrinterName, o => o.MapFrom(src => src.PrinterName))
                   .ForMember(dest => dest.IsLandscape, o => o.MapFrom(src => src.DefaultPageSettings.Landscape))
                   .ForMember(dest => dest.IsPrintToFile, o => o.MapFrom(src => src.PrintToFile))
                   .ForMember(dest => dest.NumberOfCopies, o => o.MapFrom(src => src.Copies))
                   .ForMember(dest => dest.PaperType, o => o.MapFrom(src => src.DefaultPageSettings.PaperSize.PaperName))
                   .ForMember(dest => dest.PaperWidth, o => o.MapFrom(src => src.DefaultPageSettings.PaperSize.Width))
                   .ForMember(dest => dest.PaperHeight, o => o.MapFrom(src => src.DefaultPageSettings.PaperSize.Height));
            });
        }
    }
}
