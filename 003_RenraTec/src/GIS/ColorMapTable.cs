/*
 * Builds a 255-entry RGBA color list from one of four named byte arrays and hands out SkiaSharp
 * paints by index.
 */
using System.Collections.Generic;
using System;
using SkiaSharp;

namespace RenraTec.GIS
{
	public class ColorMapTable
	{
		public string ColorMapName { get; set; } = "";
		public List<CR_RGBA> Colors { get; set; } = new List<CR_RGBA>();

		public ColorMapTable()
		{
        }
		public ColorMapTable(string colorMapName)
		{
			this.ColorMapName = colorMapName;

			// The name is lower-cased before matching, so "Rainbow" works too. An unknown name
			// throws, and the parameterless constructor leaves Colors empty.
			switch(colorMapName.ToLower())
			{
				case "desert":
					LoadFromColorArray(ref ColorArrays.Desert);
					
					break;
				case "rainbow":
					LoadFromColorArray(ref ColorArrays.Rainbow);
					
					break;
				case "red - yellow - green":
					LoadFromColorArray(ref ColorArrays.RedYellowGreen);
					break;
				case "swatcambrowntogreen":
					LoadFromColorArray(ref ColorArrays.SWATCAMBrownToGreen);
					break;
				default:
					throw new Exception("Unknown color type to return.");
			}
		}

		private void LoadFromColorArray(ref Byte[] colorArray)
		{
			// Skips the first 4 bytes and then reads 255 four-byte entries. i=0 reads bytes 4–7
			// and i=254 reads bytes 1020–1023, so the array needs at least 1024 bytes.
			int offset = 4;

			for (int i= 0; i <= 254; i++)
			{
				CR_RGBA crColor = new CR_RGBA(colorArray[(i * 4) + offset], colorArray[(i * 4) + offset + 1], colorArray[(i * 4) + offset + 2], colorArray[(i * 4) + offset + 3]);
				this.Colors.Add(crColor);
			}
		}

		/// <summary>
		/// Valid positions are 0 to 254 after a named load; any other position makes the list
		/// indexer throw.
		/// </summary>
		public SKPaint GetSKPaintAtPosition(int colorPosition)
		{
			SKPaint paint = new SKPaint();
			SKColor color = new SKColor(
				Convert.ToByte(Colors[colorPosition].Red),
				Convert.ToByte(Colors[colorPosition].Green),
				Convert.ToByte(Colors[colorPosition].Blue),
				Convert.ToByte(Colors[colorPosition].Alpha)
				);
			paint.Color = color;

			return paint;
		}
	}
}
