/*
 * Reads and writes layer drawing settings stored as a DrawingAttributes XML document. Loading
 * parses the text with LINQ to XML and sends each child element, by name, to a handler that parses
 * its value into the shared CR_GKT_VAF_Drawing object. If a value fails to parse, the handler
 * leaves the default set by the drawing constructor. ToXML writes the same object back out with
 * XmlSerializer, and a static preset builds settings for soil-sample points. Colour objects store
 * blue, green, red and a reserved value, and can be converted into an RGBA value.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace RenraTec.GIS
{
	public class CR_GKT_VAF
	{
		/// <summary>
		/// The property cannot be reassigned, but the object it returns is mutable. Loading and the
		/// preset both change it in place.
		/// </summary>
		public CR_GKT_VAF_Drawing DrawingAttributes { get; }

		public CR_GKT_VAF()
		{
			DrawingAttributes = new CR_GKT_VAF_Drawing();
		}

		/// <summary>
		/// Throws from XDocument.Load if the text is not well-formed XML.
		/// </summary>
		public CR_GKT_VAF(string text)
		{
			DrawingAttributes = new CR_GKT_VAF_Drawing();

			LoadFromText(text);
		}

		private void LoadFromText(string text)
		{
			using (Stream memStream = StreamFromString(text))
			{
				XDocument theDocument = XDocument.Load(memStream);
				// Reads settings only when the root element is named DrawingAttributes with no
				// namespace. Otherwise every setting keeps its default.
				XElement drawingAttributes = theDocument.Element(XName.Get("DrawingAttributes"));

				if (drawingAttributes != null)
				{
					foreach (XElement theElement in drawingAttributes.Elements())
					{
						ProcessElement(theElement);
					}
				}
			}
		}

		public string ToXML()
		{
			using (MemoryStream mStream = new MemoryStream())
			{
				XmlWriterSettings xWSettings = new XmlWriterSettings();
				// CloseOutput is false, so disposing the writer flushes it but leaves mStream open
				// for ToArray below.
				xWSettings.CloseOutput = false;
				xWSettings.Encoding = Encoding.UTF8;
				xWSettings.OmitXmlDeclaration = false;
				xWSettings.Indent = true;

				using (XmlWriter xWriter = XmlWriter.Create(mStream, xWSettings))
				{
					// The XmlRoot attribute names the root DrawingAttributes, and each colour is
					// written as Blue, Green, Red and Reserved child elements, so LoadFromText can
					// read the output back.
					XmlSerializer xSer = new XmlSerializer(typeof(CR_GKT_VAF_Drawing));
					xSer.Serialize(xWriter, this.DrawingAttributes);
				}

				string writtenText = UTF8Encoding.UTF8.GetString(mStream.ToArray());

				return writtenText;
			}
		}

		private void ProcessElement(XElement element)
		{
			string elementName = element.Name.LocalName;

			switch (elementName)
			{
				case "LabelPrecision":
					ProcessLabelPrecision(element);
					break;
				case "PointStyle":
					ProcessPointStyle(element);
					break;
				case "LabelColor":
					ProcessLabelColor(element);
					break;
				case "PointWorldSize":
					ProcessPointWorldSize(element);
					break;
				case "LabelAlignment":
					ProcessLabelAlignment(element);
					break;
				case "LabelFont":
					ProcessLabelFont(element);
					break;
				case "LayerContents":
					ProcessLayerContents(element);
					break;
				case "LabelSize":
					ProcessLabelSize(element);
					break;
				case "DrawLabels":
					ProcessDrawLabels(element);
					break;
				case "DrawingLineWidth":
					ProcessDrawingLineWidth(element);
					break;
				case "FillPolygon":
					ProcessFillPolygon(element);
					break;
				case "LabelField":
					ProcessLabelField(element);
					break;
				case "DrawThematic":
					ProcessDrawThematic(element);
					break;
				case "DrawingLineColor":
					ProcessDrawingLineColor(element);
					break;
				case "LabelRotation":
					ProcessLabelRotation(element);
					break;
				case "ThematicColumn":
					ProcessThematicColumn(element);
					break;
				case "PointFixedSize":
					ProcessPointFixedSize(element);
					break;
				case "DrawingFillColor":
					ProcessDrawingFillColor(element);
					break;
				case "DrawWithWorldSize":
					ProcessDrawWithWorldSize(element);
					break;
				// Unknown elements are ignored.
				default:
					break;
			}
		}

		private void ProcessDrawingLineColor(XElement element)
		{
			var name = element.Name.LocalName;

			if (name == "DrawingLineColor")
			{
				// Updates the existing colour object in place rather than replacing it.
				ProcessColor(DrawingAttributes.DrawingLineColor, element);
			}
		}

		private void ProcessDrawingFillColor(XElement element)
		{
			var name = element.Name.LocalName;

			if (name == "DrawingFillColor")
			{
				ProcessColor(DrawingAttributes.DrawingFillColor, element);
			}
		}

		private void ProcessLabelColor(XElement element)
		{
			var name = element.Name.LocalName;

			if (name == "LabelColor")
			{
				ProcessColor(DrawingAttributes.LabelColor, element);
			}
		}

		/// <summary>
		/// Reads only Blue, Green and Red. A missing or unparsable component keeps its current
		/// value, and Reserved is never read.
		/// </summary>
		private void ProcessColor(CR_GKT_VAF_Color cr_GKT_VAF_Color, XElement element)
		{
			IEnumerable<XElement> colorElements = element.Elements();

			foreach (XElement colorElement in colorElements)
			{
				string colorElementName = colorElement.Name.LocalName;

				switch (colorElementName)
				{
					case "Blue":
						int b = 0;
						if (int.TryParse(colorElement.Value, out b))
						{
							cr_GKT_VAF_Color.Blue = b;
						}
						break;
					case "Green":
						int g = 0;
						if (int.TryParse(colorElement.Value, out g))
						{
							cr_GKT_VAF_Color.Green = g;
						}
						break;
					case "Red":
						int r = 0;
						if (int.TryParse(colorElement.Value, out r))
						{
							cr_GKT_VAF_Color.Red = r;
						}
						break;
				}
			}
		}

		private void ProcessDrawingLineWidth(XElement element)
		{
			// TryParse sets i to 0 on failure, so this starting value is not a fallback. On
			// failure the property keeps the default from the CR_GKT_VAF_Drawing constructor.
			int i = 1;
			if (int.TryParse(element.Value, out i))
			{
				DrawingAttributes.DrawingLineWidth = i;
			}
		}

		private void ProcessFillPolygon(XElement element)
		{
			bool b = false;
			// bool.TryParse accepts "true" or "false" in any letter case, but not "1" or "0".
			if (bool.TryParse(element.Value, out b))
			{
				DrawingAttributes.FillPolygon = b;
			}
		}

		private void ProcessDrawLabels(XElement element)
		{
			bool b = false;
			if (bool.TryParse(element.Value, out b))
			{
				DrawingAttributes.DrawLabels = b;
			}
		}

		private void ProcessLabelAlignment(XElement element)
		{
			// Text values are copied as written, so an empty element gives "".
			DrawingAttributes.LabelAlignment = element.Value;
		}
		private void ProcessLabelRotation(XElement element)
		{
			int i = 0;
			if (int.TryParse(element.Value, out i))
			{
				DrawingAttributes.LabelRotation = i;
			}
		}
		private void ProcessLabelFont(XElement element)
		{
			DrawingAttributes.LabelFont = element.Value;
		}

		private void ProcessLabelSize(XElement element)
		{
			int i = 100;
			if (int.TryParse(element.Value, out i))
			{
				DrawingAttributes.LabelSize = i;
			}
		}

		private void ProcessLabelField(XElement element)
		{
			DrawingAttributes.LabelField = element.Value;
		}

		private void ProcessLabelPrecision(XElement element)
		{
			DrawingAttributes.LabelPrecision = element.Value;
		}

		private void ProcessDrawThematic(XElement element)
		{
			bool b = false;
			if (bool.TryParse(element.Value, out b))
			{
				DrawingAttributes.DrawThematic = b;
			}
		}

		private void ProcessPointStyle(XElement element)
		{
			int i = 1;
			if (int.TryParse(element.Value, out i))
			{
				DrawingAttributes.PointStyle = i;
			}
		}
		private void ProcessPointFixedSize(XElement element)
		{
			int i = 5;
			if (int.TryParse(element.Value, out i))
			{
				DrawingAttributes.PointFixedSize = i;
			}
		}
		private void ProcessPointWorldSize(XElement element)
		{
			int i = 10;
			if (int.TryParse(element.Value, out i))
			{
				DrawingAttributes.PointWorldSize = i;
			}
		}

		private void ProcessDrawWithWorldSize(XElement element)
		{
			bool b = false;
			if (bool.TryParse(element.Value, out b))
			{
				DrawingAttributes.DrawWithWorldSize = b;
			}
		}

		private void ProcessThematicColumn(XElement element)
		{
			DrawingAttributes.ThematicColumn = element.Value;
		}

		private void ProcessLayerContents(XElement element)
		{
			DrawingAttributes.LayerContents = element.Value;
		}

		private Stream StreamFromString(string s)
		{
			// The writer is not disposed, so the stream stays open. The caller owns the returned
			// stream and disposes it.
			MemoryStream stream = new MemoryStream();
			StreamWriter writer = new StreamWriter(stream);
			writer.Write(s);
			writer.Flush();
			stream.Position = 0;
			return stream;
		}

		/// <summary>
		/// Starts from the drawing defaults and overrides every setting.
		/// </summary>
		public static CR_GKT_VAF GetStandardSoilSamplesGKTVAF()
		{
			CR_GKT_VAF gvkt = new CR_GKT_VAF();
			CR_GKT_VAF_Drawing drawingAttributes = gvkt.DrawingAttributes;

			drawingAttributes.DrawingLineColor = new CR_GKT_VAF_Color(0, 0, 0, 0);
			// The arguments are in blue, green, red, reserved order, so this fill is pure red.
			drawingAttributes.DrawingFillColor = new CR_GKT_VAF_Color(0, 0, 255, 0);
			drawingAttributes.LabelColor = new CR_GKT_VAF_Color(0, 0, 0, 0);
			drawingAttributes.DrawingLineWidth = 1;
			drawingAttributes.FillPolygon = false;
			drawingAttributes.DrawLabels = true;
			drawingAttributes.LabelAlignment = "Center";
			drawingAttributes.LabelRotation = 0;
			drawingAttributes.LabelFont = "Arial";
			drawingAttributes.LabelSize = 200;
			drawingAttributes.LabelField = "AUTO_ID";
			drawingAttributes.LabelPrecision = "0";
			drawingAttributes.DrawThematic = false;
			drawingAttributes.PointStyle = 1;
			drawingAttributes.PointFixedSize = 2;
			drawingAttributes.PointWorldSize = 10; // meter diameter
			drawingAttributes.DrawWithWorldSize = true;
			drawingAttributes.ThematicColumn = "Notta";
			drawingAttributes.LayerContents = "0";

			return gvkt;
		}
	}

	/// <summary>
	/// The root element name matches the one LoadFromText looks for, so the two directions agree.
	/// </summary>
	[XmlRoot("DrawingAttributes")]
	public class CR_GKT_VAF_Drawing
	{
		public CR_GKT_VAF_Color DrawingLineColor { get; set; }
		public CR_GKT_VAF_Color DrawingFillColor { get; set; }
		public CR_GKT_VAF_Color LabelColor { get; set; }

		public int DrawingLineWidth { get; set; }
		public bool FillPolygon { get; set; }

		public bool DrawLabels { get; set; }
		public string LabelAlignment { get; set; }
		public int LabelRotation { get; set; }
		public string LabelFont { get; set; }
		public int LabelSize { get; set; }
		public string LabelField { get; set; }
		public string LabelPrecision { get; set; }

		public bool DrawThematic { get; set; }

		public int PointStyle { get; set; }
		public int PointFixedSize { get; set; }
		public int PointWorldSize { get; set; }
		public bool DrawWithWorldSize { get; set; }

		public string ThematicColumn { get; set; }

		public string LayerContents { get; set; }

		/// <summary>
		/// These defaults are what LoadFromText keeps for any element that is missing or fails to
		/// parse.
		/// </summary>
		public CR_GKT_VAF_Drawing()
		{
			DrawingLineColor = new CR_GKT_VAF_Color();
			DrawingFillColor = new CR_GKT_VAF_Color();
			LabelColor = new CR_GKT_VAF_Color();

			DrawingLineWidth = 1;
			FillPolygon = true;

			DrawLabels = true;
			LabelAlignment = "Center";
			LabelRotation = 0;
			LabelFont = "Arial";
			LabelSize = 100;
			LabelField = "";
			LabelPrecision = "0";

			DrawThematic = false;

			PointStyle = 1;
			PointFixedSize = 5;
			PointWorldSize = 10;
			DrawWithWorldSize = false;

			ThematicColumn = "";

			LayerContents = "0";
		}
	}

	/// <summary>
	/// Components are stored in blue, green, red order, with a fourth Reserved value that neither
	/// loading nor conversion reads.
	/// </summary>
	public class CR_GKT_VAF_Color
	{
		public int Blue { get; set; }
		public int Green { get; set; }
		public int Red { get; set; }
		public int Reserved { get; set; }

		public CR_GKT_VAF_Color()
		{
			Blue = 0;
			Green = 0;
			Red = 0;
			Reserved = 0;
		}

		public CR_GKT_VAF_Color(int blue, int green, int red, int reserved)
		{
			Blue = blue;
			Green = green;
			Red = red;
			Reserved = reserved;
		}

		/// <summary>
		/// Reorders the components to red, green, blue and sets alpha to 255. For example, (0, 0,
		/// 255, 0) becomes (255, 0, 0, 255).
		/// </summary>
		public CR_RGBA toCF_RGBA()
		{
			return new CR_RGBA(Red, Green, Blue, 255);
		}
	}

	public class CR_RGBA
	{
		public int Red { get; set; }
		public int Green { get; set; }
		public int Blue { get; set; }
		public int Alpha { get; set; }

		/// <summary>
		/// Defaults to opaque black.
		/// </summary>
		public CR_RGBA()
		{
			Red = 0;
			Green = 0;
			Blue = 0;
			Alpha = 255;
		}

		public CR_RGBA(int red, int green, int blue, int alpha)
		{
			Red = red;
			Green = green;
			Blue = blue;
			Alpha = alpha;
		}
	}
}
