/*
 * Maps the part of COLLADA 1.4 used for triangle meshes onto plain classes that XmlSerializer
 * writes and reads. The structure is a geometry library of meshes, each built from float sources,
 * a vertices element and triangle lists. Class and field names double as element and attribute
 * names, so renaming one changes the XML. Save and Load share one serializer bound to the COLLADA
 * schema namespace, so every element is written and expected in that namespace.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace RenraTec.TD.COLLADA
{
    /// <summary>
    /// The COLLADA 1.4 document elements that COLLADAExporter writes, serialised under the schema's
    /// element names. Declared in the exporter's own namespace, so the name COLLADA means this
    /// class there rather than the namespace.
    /// </summary>
    public class COLLADA
    {
        /// <summary>
        /// Built once for the class; the second argument sets the default namespace for every
        /// element written and read.
        /// </summary>
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(COLLADA), "http://www.collada.org/2005/11/COLLADASchema");

        [XmlAttribute] public string version = "1.4.1";
        /// <summary>
        /// Only library_geometries children are mapped. XmlSerializer ignores other elements by
        /// default when loading, so a Load followed by Save drops any other libraries.
        /// </summary>
        [XmlElement("library_geometries", typeof(library_geometries))] public object[] Items;

        public void Save(string fileName)
        {
            // StreamWriter creates or overwrites the file and writes UTF-8, and the using block
            // closes it even if serialisation throws.
            using (var writer = new StreamWriter(fileName))
                serializer.Serialize(writer, this);
        }

        public static COLLADA Load(string fileName)
        {
            using (var reader = new StreamReader(fileName))
                return (COLLADA)serializer.Deserialize(reader);
        }
    }

    public class library_geometries
    {
        [XmlElement("geometry")] public geometry[] geometry;
    }

    public class geometry
    {
        [XmlAttribute] public string id;
        [XmlAttribute] public string name;
        [XmlElement("mesh", typeof(mesh))] public object Item;
    }

    public class mesh
    {
        [XmlElement("source")] public source[] source;
        public vertices vertices;
        [XmlElement("triangles", typeof(triangles))] public object[] Items;
    }

    public class source
    {
        [XmlAttribute] public string id;
        [XmlElement("float_array", typeof(float_array))] public object Item;
        public sourceTechnique_common technique_common;
    }

    public class float_array
    {
        [XmlAttribute] public string id;
        /// <summary>
        /// Written as set and not computed from Values. COLLADA expects it to equal the number of
        /// values; for example, 4 points of 3 values need a count of 12.
        /// </summary>
        [XmlAttribute] public ulong count;
        [XmlIgnore] public double[] Values;

        /// <summary>The values as the element's text, separated by spaces.</summary>
        [XmlText]
        public string Text
        {
            // Values must be set before saving, because the getter calls Select on it. "R" gives
            // round-trippable text and the invariant culture keeps '.' as the decimal separator,
            // so the values 1 and 0.25 become "1 0.25".
            get { return string.Join(" ", Values.Select(v => v.ToString("R", CultureInfo.InvariantCulture))); }
            // A null separator splits on any whitespace and empty entries are dropped, so line
            // breaks or repeated spaces in a loaded file parse cleanly. A token that is not a
            // number makes double.Parse throw.
            set { Values = value.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray(); }
        }
    }

    public class sourceTechnique_common
    {
        public accessor accessor;
    }

    public class accessor
    {
        [XmlAttribute] public string source;
        [XmlAttribute] public ulong count;
        /// <summary>
        /// stride is the number of values per element. With count 4 and stride 3 the accessor reads
        /// 12 floats, with one param per component.
        /// </summary>
        [XmlAttribute] public ulong stride;
        [XmlElement("param")] public param[] param;
    }

    public class param
    {
        [XmlAttribute] public string name;
        [XmlAttribute] public string type;
    }

    public class vertices
    {
        [XmlAttribute] public string id;
        [XmlElement("input")] public InputLocal[] input;
    }

    public class InputLocal
    {
        [XmlAttribute] public string semantic;
        /// <summary>
        /// A reference to a source id, which COLLADA writes with a leading '#'.
        /// </summary>
        [XmlAttribute] public string source;
    }

    public class triangles
    {
        /// <summary>
        /// The number of triangles. With a single input at offset 0, p holds 3 × count indices, so
        /// a count of 2 needs 6.
        /// </summary>
        [XmlAttribute] public ulong count;
        [XmlElement("input")] public InputLocalOffset[] input;
        /// <summary>
        /// Indices as space-separated text; unlike float_array, they are not parsed into numbers
        /// here.
        /// </summary>
        public string p;
    }

    public class InputLocalOffset
    {
        /// <summary>
        /// Inputs that share an offset read the same index in p, and each vertex uses one index per
        /// distinct offset.
        /// </summary>
        [XmlAttribute] public ulong offset;
        [XmlAttribute] public string semantic;
        [XmlAttribute] public string source;
    }
}
