/*
 * Adds two-state fill and stroke colours to a multi-polygon built from a polygon list or from
 * well-known text, and forwards drawing calls to the base overloads with the colours for the given
 * state.
 */
using System.Collections.Generic;
using SkiaSharp;

namespace RenraTec.TD
{
    public class MultiPolygon : CRMultiPolygon
    {
        public MultiPolygon(List<CRPolygon> polygons) : base(polygons)
        {
            // Each array has one slot per state, so the integer values of CRPolygonStates.Normal
            // and Selected have to be 0 or 1.
            this.StateColors = new SKColor[2];
            this.StateStrokeColors = new SKColor[2];
            CreateDefaultColors();
        }
        public MultiPolygon(string wellKnownText) : base(wellKnownText)
        {
            this.StateColors = new SKColor[2];
            this.StateStrokeColors = new SKColor[2];
            CreateDefaultColors();
        }

        public SKColor[] StateColors { get; }
        public SKColor[] StateStrokeColors { get; }

        private void CreateDefaultColors()
        {
            // Normal and Selected differ only in fill; both states use a yellow stroke.
            StateColors[(int)CRPolygonStates.Normal] = SKColor.Parse("C3BD9F");
            StateColors[(int)CRPolygonStates.Selected] = SKColor.Parse("F87875");
            StateStrokeColors[(int)CRPolygonStates.Normal] = SKColors.Yellow;
            StateStrokeColors[(int)CRPolygonStates.Selected] = SKColors.Yellow;
        }
        /// <summary>
        /// The state picks the fill and stroke colours; the other base arguments are fixed, with a
        /// transparent background and stroke width 0.
        /// </summary>
        public SKBitmap CreateSKBitmap(SKImageInfo imageInfo, int state)
        {
            return (CreateSKBitmap(imageInfo, SKColors.Transparent, StateColors[state], StateStrokeColors[state], 0.0f, CRPolygonStates.Normal, false, true));
        }

        public void DrawPolygon(SKPath path, SKCanvas canvas, CRPoint scaleFactor, float strokeWidth, int state)
        {
            DrawPolygon(path, canvas, scaleFactor, StateColors[state], StateStrokeColors[state], strokeWidth, false);
        }
    }
}
