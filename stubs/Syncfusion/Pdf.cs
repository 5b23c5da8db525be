// Replacement of Syncfusion.Pdf (not Syncfusion's code): the members the app's ticket uses. Pages
// record what is drawn on them; Save draws it with PdfSharpCore. The standard fonts come from
// Debian's fonts-liberation (Times Roman is Liberation Serif), found under /usr/share/fonts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharpCore.Drawing;
using PdfSharpCore.Fonts;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Drawing
{
    public struct SizeF
    {
        public SizeF(float width, float height) { Width = width; Height = height; }
        public float Width { get; set; }
        public float Height { get; set; }
    }

    public struct PointF
    {
        public PointF(float x, float y) { X = x; Y = y; }
        public float X { get; set; }
        public float Y { get; set; }
    }
}

namespace Syncfusion.Pdf
{
    public class PdfDocument
    {
        static PdfDocument()
        {
            GlobalFontSettings.FontResolver = new Fuentes();
        }

        public PdfDocument() { Pages = new PdfPageCollection(this); }

        public PdfPageSettings PageSettings { get; } = new PdfPageSettings();
        public PdfPageCollection Pages { get; }

        public void Save(Stream stream)
        {
            using PdfSharpCore.Pdf.PdfDocument documento = new PdfSharpCore.Pdf.PdfDocument();
            foreach (PdfPage pagina in Pages.Lista)
            {
                PdfSharpCore.Pdf.PdfPage hoja = documento.AddPage();
                hoja.Width = XUnit.FromPoint(pagina.Tamaño.Width);
                hoja.Height = XUnit.FromPoint(pagina.Tamaño.Height);
                using XGraphics lienzo = XGraphics.FromPdfPage(hoja);
                pagina.Graphics.Dibujar(lienzo, pagina.Margen);
            }
            documento.Save(stream, false);
        }

        public void Close(bool completely) => Pages.Lista.Clear();
    }

    public class PdfPageSettings
    {
        public PdfMargins Margins { get; } = new PdfMargins();
        /// <summary>A4 in points unless set.</summary>
        public SizeF Size { get; set; } = new SizeF(595, 842);
    }

    public class PdfMargins
    {
        internal float Valor { get; private set; } = 40;
        public float All { set => Valor = value; }
    }

    public class PdfPageCollection
    {
        readonly PdfDocument documento;
        internal readonly List<PdfPage> Lista = new List<PdfPage>();
        internal PdfPageCollection(PdfDocument documento) { this.documento = documento; }

        /// <summary>A new page takes the document's page settings as they are now.</summary>
        public PdfPage Add()
        {
            PdfPage pagina = new PdfPage(documento.PageSettings.Size, documento.PageSettings.Margins.Valor);
            Lista.Add(pagina);
            return pagina;
        }
    }

    public class PdfPage
    {
        internal PdfPage(SizeF tamaño, float margen) { Tamaño = tamaño; Margen = margen; }
        internal SizeF Tamaño { get; }
        internal float Margen { get; }
        public PdfGraphics Graphics { get; } = new PdfGraphics();
    }

    /// <summary>Liberation fonts in place of the standard PDF families.</summary>
    class Fuentes : IFontResolver
    {
        public string DefaultFontName => "Liberation Serif";

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic) =>
            new FontResolverInfo(familyName.Replace(" ", "") + (isBold ? "-Bold" : "-Regular"));

        public byte[] GetFont(string faceName)
        {
            string archivo = Directory.EnumerateFiles("/usr/share/fonts", faceName + ".ttf", SearchOption.AllDirectories).FirstOrDefault()
                ?? throw new FileNotFoundException("Falta la fuente " + faceName + " (paquete fonts-liberation).");
            return File.ReadAllBytes(archivo);
        }
    }
}

namespace Syncfusion.Pdf.Graphics
{
    public enum PdfFontFamily { TimesRoman }

    [Flags]
    public enum PdfFontStyle { Regular = 0, Bold = 1 }

    public enum PdfTextAlignment { Left, Center, Right, Justify }

    public abstract class PdfFont
    {
        internal abstract XFont Fuente();
    }

    public class PdfStandardFont : PdfFont
    {
        readonly float tamaño;
        readonly PdfFontStyle estilo;

        public PdfStandardFont(PdfFontFamily fontFamily, float size) : this(fontFamily, size, PdfFontStyle.Regular) { }
        public PdfStandardFont(PdfFontFamily fontFamily, float size, PdfFontStyle style) { tamaño = size; estilo = style; }

        internal override XFont Fuente() => new XFont("Liberation Serif", tamaño,
            estilo.HasFlag(PdfFontStyle.Bold) ? XFontStyle.Bold : XFontStyle.Regular, new XPdfFontOptions(PdfSharpCore.Pdf.PdfFontEncoding.WinAnsi));
    }

    public class PdfBrush
    {
        internal PdfBrush(XBrush pincel) { Pincel = pincel; }
        internal XBrush Pincel { get; }
    }

    public static class PdfBrushes
    {
        public static PdfBrush Black { get; } = new PdfBrush(XBrushes.Black);
    }

    public class PdfStringFormat
    {
        public PdfTextAlignment Alignment { get; set; }
    }

    public class PdfGraphics
    {
        readonly List<Action<XGraphics, float>> trazos = new List<Action<XGraphics, float>>();

        public void DrawString(string s, PdfFont font, PdfBrush brush, PointF point) => DrawString(s, font, brush, point, new PdfStringFormat());

        /// <summary>The point is the text's top left, or its top right when aligned right.</summary>
        public void DrawString(string s, PdfFont font, PdfBrush brush, PointF point, PdfStringFormat format)
        {
            trazos.Add((lienzo, margen) =>
            {
                XFont fuente = font.Fuente();
                double x = margen + point.X;
                if (format.Alignment == PdfTextAlignment.Right) x -= lienzo.MeasureString(s, fuente).Width;
                lienzo.DrawString(s, fuente, brush.Pincel, x, margen + point.Y, XStringFormats.TopLeft);
            });
        }

        internal void Dibujar(XGraphics lienzo, float margen)
        {
            foreach (Action<XGraphics, float> trazo in trazos) trazo(lienzo, margen);
        }
    }
}
