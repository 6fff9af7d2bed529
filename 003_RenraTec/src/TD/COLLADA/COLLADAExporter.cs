/*
 * Builds a COLLADA document that holds one geometry, then saves it to exportPath, loads it back,
 * prints what it read to the console, saves the loaded copy to a second file and breaks into the
 * debugger. The input is one interleaved array of 8 floats per vertex (position x y z, normal x y
 * z, texture s t) plus a flat list of triangle indices. CreateMesh calls the three source
 * builders, and each of them reads its own slice of every 8-float vertex. The ids the builders
 * assign ("positions", "normals", "texture1" and the "*_values" arrays) must match the "#..."
 * references written in CreateMesh and in each accessor, or the references in the saved file point
 * at nothing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace RenraTec.TD.COLLADA
{
    public static class COLLADAExporter
    {
        public static void ExportCOLLADA(string exportPath, float[] vertexData, uint[] surfaceIndexData)
        {
            var collada = new COLLADA();

            library_geometries libraryGeometries = new library_geometries();
            List<geometry> geometries = new List<geometry>();
            var geometry = new geometry();
            geometry.name = "GeometryName";
            geometry.id = "GeometryId";

            // Array.Copy throws unless vertexData holds at least 80 floats (10 vertices) and
            // surfaceIndexData at least 9 indices (3 triangles), so those are minimum input sizes
            // for this method.
            float[] vertexDataDebug = new float[10 * 8];
            Array.Copy(vertexData, 0, vertexDataDebug, 0, 10 * 8);

            uint[] surfaceIndexDataDebug = new uint[9];
            Array.Copy(surfaceIndexData, 0, surfaceIndexDataDebug, 0, 9);

            geometry.Item = CreateMesh(vertexData, surfaceIndexData);
            geometries.Add(geometry);

            libraryGeometries.geometry = geometries.ToArray();

            // The document's only top-level item is the geometry library, so the saved file holds
            // only this one mesh.
            collada.Items = new object[]
            {
                libraryGeometries
            };

            collada.Save(exportPath);


            // The file just written is read back from disk, and the loop below prints only
            // float_array sources, the inputs of vertices items, and the inputs and index string
            // of triangles items; any other item types are skipped.
            var loaded_collada = COLLADA.Load(exportPath);

            foreach (object item in loaded_collada.Items)
            {
                library_geometries library_geometries = item as library_geometries;
                if (library_geometries != null)
                {

                    foreach (geometry geo in library_geometries.geometry)
                    {
                        // check if the geometry has a mesh
                        mesh m = geo.Item as mesh;
                        if (m != null)
                        {

                            // Each source's values print on one line after its geometry id and
                            // source id, for example "Geometry GeometryId source positions : 0 0 1
                            // ...".
                            foreach (source s in m.source)
                            {
                                // check if the source has a float array
                                float_array f = s.Item as float_array;
                                if (f != null)
                                {
                                    Console.Write("Geometry {0} source {1} : ", geo.id, s.id);
                                    foreach (double d in f.Values)
                                    {
                                        Console.Write("{0} ", d);
                                    }
                                    Console.WriteLine();
                                }
                            }

                            // faces are the polygons (tris, quads or n-gons)
                            foreach (var item2 in m.Items)
                            {
                                // The "is" checks are independent, so an item that is neither
                                // vertices nor triangles prints nothing.
                                if (item2 is vertices)
                                {
                                    foreach (InputLocal input in (item2 as vertices).input)
                                    {
                                        Console.WriteLine("\t Semantic {0} Source {1}", input.semantic, input.source);
                                    }
                                }


                                if (item2 is triangles)
                                {
                                    triangles tri = item2 as triangles;

                                    foreach (var inputTri in tri.input)
                                    {
                                        Console.WriteLine("\t Semantic {0} Source {1} Offset {2}", inputTri.semantic, inputTri.source, inputTri.offset);
                                    }

                                    // show the list of vertex indices
                                    Console.WriteLine("\t Indices {0}", tri.p);
                                }
                            }
                        }
                    }
                }
            }

           
            // The reloaded document is written to a second path formed by appending ".test.dae" to
            // exportPath, which leaves the first file unchanged.
            loaded_collada.Save(exportPath + ".test.dae");
            Debugger.Break();
        }

        /// <summary>
        /// Assembles the mesh from the three sources, one vertices element and one triangles
        /// element whose index string is copied directly from surfaceIndexData.
        /// </summary>
        private static mesh CreateMesh(float[] vertexData, uint[] surfaceIndexData)
        {
            var m = new mesh();

            // list of sources
            source positions = CreatePositionsSource(vertexData);

            
            source normals = CreateNormalsSource(vertexData);
            source textureCoords = CreateTextureCoordinatesSource(vertexData);

            // put into mesh list of sources
            m.source = new source[] { positions, normals, textureCoords };

            // set mesh vertices
            vertices v = new vertices();
            // The vertices element wraps the positions source, and the triangles VERTEX input
            // below refers to it through "#vertices".
            v.id = "vertices";
            InputLocal input = new InputLocal();
            input.semantic = "POSITION";
            input.source = "#positions";
            v.input = new InputLocal[] { input };
            m.vertices = v;

            // set polygons as triangles
            triangles t = new triangles();
            // Three indices make one triangle, so 9 indices give a count of 3; any leftover
            // indices (length not divisible by 3) are dropped by the integer division.
            t.count = (ulong)surfaceIndexData.Length / 3;



            // All three inputs use offset 0, so each entry in p serves as the position, normal and
            // texture index at the same time. This only works because every vertex carries all
            // three attributes in the same slot.
            InputLocalOffset offset1 = new InputLocalOffset();
            offset1.semantic = "VERTEX";
            offset1.source = "#vertices";
            offset1.offset = 0;
            

            InputLocalOffset offset2 = new InputLocalOffset();
            offset2.semantic = "NORMAL";
            offset2.source = "#normals";
            offset2.offset = 0;

            InputLocalOffset offset3 = new InputLocalOffset();
            offset3.semantic = "TEXCOORD";
            offset3.source = "#texture1";
            offset3.offset = 0;

            t.input = new InputLocalOffset[] { offset1, offset2, offset3 };
            // Each index is followed by a space and Trim removes the last one, so {0, 1, 2}
            // becomes "0 1 2"; an empty index array gives an empty string.
            var sb = new System.Text.StringBuilder();
            foreach (var surfaceIndex in surfaceIndexData)
            {
                sb.Append(surfaceIndex.ToString() + " ");
            }
            t.p = sb.ToString().Trim();

            m.Items = new object[] { t };
            return m;
        }

        private static source CreatePositionsSource(float[] vertexData)
        {
            float_array positionArray = new float_array();
            positionArray.id = "position_values";

            List<double> values = new List<double>();
            // The stride of 8 jumps from one vertex to the next and offsets 0 to 2 are its
            // position. For example, 16 floats give 2 positions, 6 values and an accessor count of
            // 2.
            for (int i = 0; i < vertexData.Length; i = i + 8)
            {
                values.Add((double)vertexData[i]);
                values.Add((double)vertexData[i+1]);
                values.Add((double)vertexData[i+2]);
            }

            positionArray.Values = values.ToArray();
            // The float_array count is the total number of values, while the accessor count below
            // is the number of 3-value points.
            positionArray.count = (ulong)values.Count;

            var source1 = new source();
            source1.id = "positions";
            source1.Item = positionArray;
            sourceTechnique_common tc = new sourceTechnique_common();
            accessor acc = new accessor();
            acc.source = "#position_values";
            acc.count = (ulong)values.Count / 3;
            acc.stride = 3;
            param p1 = new param();
            p1.name = "X"; p1.type = "float";
            param p2 = new param();
            p2.name = "Y"; p2.type = "float";
            param p3 = new param();
            p3.name = "Z"; p3.type = "float";

            acc.param = new param[] { p1, p2, p3 };
            tc.accessor = acc;
            source1.technique_common = tc;

            return source1;
        }

        private static source CreateNormalsSource(float[] vertexData)
        {
            float_array positionArray = new float_array();
            positionArray.id = "normal_values";

            List<double> values = new List<double>();
            // Normals begin at offset 3 of each vertex.
            for (int i = 3; i < vertexData.Length; i = i + 8)
            {
                // Only the x component is checked; when it is NaN the whole normal is replaced by
                // (1, 0, 0), which keeps NaN out of the file for that vertex.
                if (Single.IsNaN(vertexData[i]))
                {
                    values.Add(1);
                    values.Add(0);
                    values.Add(0);
                }
                else
                {
                    values.Add((double)vertexData[i]);
                    values.Add((double)vertexData[i + 1]);
                    values.Add((double)vertexData[i + 2]);
                }
            }

            positionArray.Values = values.ToArray();
            positionArray.count = (ulong)values.Count;

            var source1 = new source();
            source1.id = "normals";
            source1.Item = positionArray;
            sourceTechnique_common tc = new sourceTechnique_common();
            accessor acc = new accessor();
            acc.source = "#normal_values";
            acc.count = (ulong)values.Count / 3;
            acc.stride = 3;
            param p1 = new param();
            p1.name = "X"; p1.type = "float";
            param p2 = new param();
            p2.name = "Y"; p2.type = "float";
            param p3 = new param();
            p3.name = "Z"; p3.type = "float";

            acc.param = new param[] { p1, p2, p3 };
            tc.accessor = acc;
            source1.technique_common = tc;

            return source1;
        }

        private static source CreateTextureCoordinatesSource(float[] vertexData)
        {
            float_array positionArray = new float_array();
            positionArray.id = "texture_values";

            List<double> values = new List<double>();
            // Texture coordinates are the last two floats (offsets 6 and 7) of each vertex, so
            // this accessor has stride 2 and its count is the number of values divided by 2.
            for (int i = 6; i < vertexData.Length; i = i + 8)
            {
                values.Add((double)vertexData[i]);
                values.Add((double)vertexData[i + 1]);
            }

            positionArray.Values = values.ToArray();
            positionArray.count = (ulong)values.Count;

            var source1 = new source();
            source1.id = "texture1";
            source1.Item = positionArray;
            sourceTechnique_common tc = new sourceTechnique_common();
            accessor acc = new accessor();
            acc.source = "#texture_values";
            acc.count = (ulong)values.Count / 2;
            acc.stride = 2;
            param p1 = new param();
            p1.name = "S"; p1.type = "float";
            param p2 = new param();
            p2.name = "T"; p2.type = "float";

            acc.param = new param[] { p1, p2 };
            tc.accessor = acc;
            source1.technique_common = tc;

            return source1;
        }
    }
}
