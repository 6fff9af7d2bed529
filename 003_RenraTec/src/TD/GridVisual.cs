namespace RenraTec.TD
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using NLog;
	using SkiaSharp;
	using Urho;
	using Urho.Resources;
	using Logging;
	using GIS;

	/// <summary>  Represents a 3D UrhoSharp surface model, according to a LiDAR grid file, a UrhoSharp Urho.Scene object, and a layer image file.  
	/// This is a heavyweight and potentially large object that retains filesystem and graphics resources.  It's memory usage must be tracked in case garbage collection need be forced.
	/// Implements IDisposable to enforce clean-up of any unmanaged resources.
	/// </summary>  
	public class GridVisual : UrhoSkiaBase
	{
		private bool isDisposed;

		/// <summary>  Switch this to unitless if we would get much better relative performance - but we have a lot of 1.0f vs 0.3048 code to check for misuse </summary>  
		public const double FeetToMeters = 0.3048;

		/// <summary>  Target visual height used to derive the default vertical scaling of the grid.
		/// </summary>
		private const float StandardVerticalHeight = 300.0f;

		/// <summary>In Urho3D, each 3D model instance is composed of some number of vertices, which are specified 
		/// by 8 single-precision floating-point numbers (float data type) each:
		/// 1. x coordinate, 2. y coordinate, 3. z coordinate, 4. normal x vector, 5. normal y vector, 6. normal z vector,
		/// 7. U texture coordinate, 8. V texture coordinate.
		/// </summary>
		public const uint VertexSize = 8;

		/// <summary>Height given to grid points that carry no data, just below the surface so they can be told apart
		/// from real elevations when generating the edges.
		/// </summary>
		private const float NullValueRenderHeight = -00.00001F;

		/// <summary>  The number used to generate Nullish values, with respect to altitude and rounding errors. </summary>  
		private const float Epsilon = 0.00001F;

		/// <summary>  The number used to roughly distinguish between horizontal and vertical walls when creating the lighting map data </summary>  
		private const float LightMapEpsilon = 0.1f;

		/// <summary>  Band-aid solution to a Region Of Interest / Scoping problem. </summary>  
		private readonly RenraTec.Logging.ICRLogger logger;

		/// <summary>  Band-aid solution to a Region Of Interest / Scoping problem. </summary>  
		private readonly string tempDirectoryName;

		/// <summary>  Band-aid solution to a Region Of Interest / Scoping problem. </summary>  
		private readonly bool trace;

		/// <summary>  Band-aid solution to a Region Of Interest / Scoping problem. </summary>  
		private Context context;

		/// <summary>  Indicates whether the viewport needs to be re-projected from the raw data points. </summary>  
		private bool isPendingGeometryRebuild;

		/// <summary>  Indicates whether the Urho Material needs to have its texture reloaded or altered. </summary>  
		private bool isPendingSurfaceMaterialUpdate;

		/// <summary>  The real-world dimensions of the grid. </summary>  
		private BoundingBox renderedGridRealWorldBoundingBox;

		/// <summary>  The count of elements needing updated UV coordinates. </summary>  
		private uint renderedGridSurfaceVertexCount;

		/// <summary>  Band-aid solution to a Region Of Interest / Scoping problem. </summary>  
		private ResourceCache resourceCache;

		private int smoothingLevel;

		private bool showSidesModel;

		/// <summary>
		/// Scoping variable for the x3 model transformation
		/// </summary>
		public float CalculatedVerticalScaling { get; set; }

		/// <summary>  Register one or more image transparency layers that will be overlaid over the grid  </summary>  
		public void SetLayers(System.Collections.Generic.List<Layer> layers)
		{
			// The layers are converted using the current UTMZone, so the zone must be set before
			// this call.
			LayerSet.SetLayers(layers, UTMZone);

			lock (isPendingLock)
			{
				isPendingSurfaceMaterialUpdate = true;
			}
		}

		/// <summary>  The transparent image composition maintained by this object (for saving back to the database) </summary>  
		public LayerSet LayerSet { get; set; } = new LayerSet();

		/// <summary>  Creates 3D UrhoSharp visualization based on an yield-grid file.  This is a heavyweight and potentially large object that retains filesystem and graphics resources.
		///    The LayerFilePath image files must be cleanable via the cleanable cache, and must follow the syntax and semantics of a UrhoSharp Material/Technique - either alpha channel or color keying.
		/// </summary>  
		public GridVisual(string gridFile, string layerFilePath, uint layerOpacity, Color sceneBackColor,
			string tempDirectoryName, int smoothingLevel, bool showSidesModel, bool trace,
			RenraTec.Logging.ICRLogger logger, int fieldUTMZone)
		{
			this.trace = trace;
			this.logger = logger;

			this.tempDirectoryName = tempDirectoryName;
			this.SmoothingLevel = smoothingLevel;
			this.ShowSidesModel = showSidesModel;
			this.GridFile = gridFile;

			if (!string.IsNullOrWhiteSpace(layerFilePath))
			{
				// Drop in a grid
				if (!layerFilePath.EndsWith(".kmz", StringComparison.OrdinalIgnoreCase) && !layerFilePath.EndsWith(".grd",
					StringComparison.OrdinalIgnoreCase))
				{
					throw new NotImplementedException();
				}
				// Scene colour channels are floats from 0 to 1, scaled to bytes for the layer's
				// no-data colour.
				SKColor skNoDataColor = new SKColor((byte)(sceneBackColor.R * 255), (byte)(sceneBackColor.G * 255),
					(byte)(sceneBackColor.B * 255), (byte)(sceneBackColor.A * 255));
				Layer layer = new Layer(layerFilePath, layerOpacity, skNoDataColor, double.MinValue, double.MaxValue,
					double.MaxValue, double.MinValue);

				LayerSet.Layers.Add(layer);
			}

			// A zone of 0 means unknown. It is left for CreateLayeredTexture to derive from the
			// top layer.
			if (fieldUTMZone != 0)
			{
				UTMZone = fieldUTMZone;
			}
		}

		public bool IsPendingLabelUpdate { get; set; }

		/// <summary>  Path to the grid/.GDW/.Col_Tab files  </summary>  
		public string GridFile { get; set; }

		/// <summary>  Set to TRUE to copy the grid and layer resources out of the resource cache into temporary files before the geometry is generated.</summary>  
		public bool GenerateMobileTestFiles { get; set; }

		/// <summary>  Grid edge length squares are blended together via averaged imputing together.  Apply this average minus (0..1].  </summary>  
		public int SmoothingLevel
		{
			get { return smoothingLevel; }
			set
			{
				smoothingLevel = value;
				lock (isPendingLock)
				{
					isPendingGeometryRebuild = true;
				}
			}
		}

		public bool ShowSidesModel
		{
			get { return showSidesModel; }
			set
			{
				showSidesModel = value;
				lock (isPendingLock)
				{
					isPendingGeometryRebuild = true;
					isPendingSurfaceMaterialUpdate = true;
				}
			}
		}

		/// <summary>  Scene node for the terrain surface  </summary>  
		public Node SurfaceSceneNode { get; set; }
		/// <summary>  Scene node for the terrain sides  </summary>  
		public Node SidesSceneNode { get; set; }

		/// <summary>  UrhoSharp scene object for the terrain surface  </summary>  
		public StaticModel SurfaceSceneStaticModel { get; set; }
		/// <summary>  UrhoSharp scene object for the terrain sides  </summary>  
		public StaticModel SidesSceneStaticModel { get; set; }

		public VertexBuffer VertexBuffer { get; set; }

		/// <summary>  Lowest grid altitude  </summary>  
		public float ZLo { get; set; }
		/// <summary>  Highest grid altitude  </summary>  
		public float ZHi { get; set; }
		/// <summary>  Real-world projected minimum eastward grid location  </summary>  
		public double XLo { get; set; }
		/// <summary>  Real-world projected maximum eastward grid location  </summary>  
		public double XHi { get; set; }
		/// <summary>  Real-world projected minimum northward grid location  </summary>  
		public double YLo { get; set; }
		/// <summary>  Real-world projected maximum northward grid location  </summary>  
		public double YHi { get; set; }

		public int UTMZone { get; set; }
		public bool IsNorthernHemisphere { get; set; }

		/// <summary>
		/// Applies the pending rebuilds. Call by UrhoSurface.OnUpdate
		/// Determines if any of the flags isPendingSurfaceMaterialUpdate, isPendingGeometryRebuild, and isPendingLabelUpdates is set and performs the respective actions
		/// </summary>
		/// <param name="verticalScale">Vertical scale.</param>
		internal bool ApplyPendingUpdates(float verticalScale)
		{
			bool rebuildOccurred = false;
			// reconstitute when ready
			lock (isPendingLock)
			{
				// The new texture is set before the old one is disposed, so the material never
				// points at a disposed texture.
				if (isPendingSurfaceMaterialUpdate)
				{
					// this does dispose the image...
					Texture oldTexture = SurfaceSceneStaticModel.Material.GetTexture(TextureUnit.Diffuse);
					SurfaceSceneStaticModel.Material.SetTexture(TextureUnit.Diffuse, CreateLayeredTexture(false));
					if (oldTexture != null)
					{
						oldTexture.Dispose();
					}
					rebuildOccurred = true;
				}
				// A material change also forces a UV-only rebuild, because the UVs depend on the
				// top layer. A pending geometry flag upgrades this to a full rebuild.
				if (isPendingGeometryRebuild || isPendingSurfaceMaterialUpdate)
				{
					this.RebuildGeometryNonDestructive(verticalScale, isPendingGeometryRebuild);
					rebuildOccurred = true;
				}
				if (IsPendingLabelUpdate)
				{
					rebuildOccurred = true;
				}
				// Flags are cleared under the same lock that sets them, so a request arriving
				// during the update is not lost.
				isPendingSurfaceMaterialUpdate = false;
				isPendingGeometryRebuild = false;
				IsPendingLabelUpdate = false;
			}
			return rebuildOccurred;
		}

		/// <summary>  Recalculates LiDAR surface geometry or UV coordinate positions. </summary>  
		public void RebuildGeometryNonDestructive(float currentVerticalScale, bool isFullRebuild)
		{
			if (SurfaceSceneStaticModel != null)
			{
				if (isFullRebuild)
				{
					RebuildGeometryNonDestructiveFull(currentVerticalScale);
				}
				else
				{
					RebuildGeometryNonDestructiveUVCoordinates();
				}
			}
		}

		private void RebuildGeometryNonDestructiveFull(float currentVerticalScale)
		{
			float[] vertexData;
			GridLite grid;
			uint[] indexData;
			BoundingBox realWorldBoundingBox;
			BoundingBox viewBox;
			uint[] indexData2;

			this.GenerateGeometry(GridFile, out grid, out vertexData, out indexData, out indexData2,
				out realWorldBoundingBox, out viewBox);

			if (grid != null)
			{
				// The fresh vertex data is built at CalculatedVerticalScaling, and this ratio
				// rescales it to the current view scale.
				GeometryHelper.UpdateVertices(VertexBuffer, vertexData, currentVerticalScale / CalculatedVerticalScaling);
			}
			else
			{
				// the VBO is set between Create and here - which shouldn't be the case
				this.VertexBuffer = null;
			}
		}

		/// <summary>  Create scene nodes for terrain surface and terrain sides  </summary>  
		public void InitializeFieldGeometry(ResourceCache resourceCache, Context context, Scene scene,
			out BoundingBox realWorldBoundingBox, out BoundingBox viewBox)
		{
			CropRecordsCoreTrace.UrhoTrace(@"InitializeFieldGeometry");
			this.resourceCache = resourceCache;
			this.context = context;

			if (this.GenerateMobileTestFiles)
			{
				this.CreateTemporaryFilesForMobileTestVersion(resourceCache);
			}

			GridLite grid;
			float[] vertexData;
			uint[] indexData;
			uint[] indexData2;

			GenerateGeometry(this.GridFile, out grid, out vertexData, out indexData, out indexData2,
				out realWorldBoundingBox, out viewBox);

			if (grid != null)
			{
				VertexBuffer vb = new VertexBuffer(context, false) { Shadowed = true };
				// The vertex count comes from the trimmed float array, which is eight floats per
				// vertex.
				vb.SetSize((uint)vertexData.Length / VertexSize, ElementMask.Position | ElementMask.Normal | ElementMask.TexCoord1, false);
				vb.SetData(vertexData);

				// Both models share one vertex buffer. The sides index wall vertices and the
				// surface indexes grid vertices.
				GenerateSidesModel(scene, System.Guid.NewGuid().ToString(), indexData, vb, realWorldBoundingBox,
					viewBox);
				GenerateSurfaceModel(scene, System.Guid.NewGuid().ToString(), indexData2, vb, realWorldBoundingBox,
					viewBox);

				VertexBuffer = vb;

				ZLo = (float)grid.Zlo;
				ZHi = (float)grid.Zhi;
				XLo = grid.Xlo;
				XHi = grid.Xhi;
				YLo = grid.Ylo;
				YHi = grid.Yhi;

				lock (isPendingLock)
				{
					isPendingSurfaceMaterialUpdate = true;
				}
			}
			else
			{
				// the VBO is set between Create and here - which shouldn't be the case
				VertexBuffer = null;
			}
		}

		/// <summary>  Copies the grid files and the first layer out of the resource cache into temporary files and points this object at them.  </summary>  
		private void CreateTemporaryFilesForMobileTestVersion(ResourceCache resourceCache)
		{
			var sourceFile = resourceCache.GetFile(Path.Combine("Models", this.GridFile), true);

			byte[] fileBytes = new byte[sourceFile.Size];

			sourceFile.Read(fileBytes, sourceFile.Size);
			string tempFile = Path.GetTempFileName();
			System.IO.File.WriteAllBytes(tempFile, fileBytes);

			sourceFile = resourceCache.GetFile(Path.Combine("Models", Path.ChangeExtension(this.GridFile, "gdw")), true);

			fileBytes = new byte[sourceFile.Size];
			sourceFile.Read(fileBytes, sourceFile.Size);
			System.IO.File.WriteAllBytes(Path.ChangeExtension(tempFile, "gdw"), fileBytes);

			sourceFile = resourceCache.GetFile(Path.Combine("Models", Path.ChangeExtension(this.GridFile, "COL_TAB")), true);

			fileBytes = new byte[sourceFile.Size];
			sourceFile.Read(fileBytes, sourceFile.Size);
			System.IO.File.WriteAllBytes(Path.ChangeExtension(tempFile, "COL_TAB"), fileBytes);

			string layerName = string.Empty;
			uint layerOpacity = 100;
			// Only the first layer is copied. Any others are dropped when the list is replaced.
			if (this.LayerSet.Layers != null && this.LayerSet.Layers.Count > 0)
			{
				layerName = this.LayerSet.Layers[0].LayerPath;
				layerOpacity = this.LayerSet.Layers[0].Opacity;
			}

			if (!string.IsNullOrWhiteSpace(layerName))
			{
				sourceFile = resourceCache.GetFile(Path.Combine("Textures", layerName), true);

				fileBytes = new byte[sourceFile.Size];
				sourceFile.Read(fileBytes, sourceFile.Size);

				layerName = Path.ChangeExtension(Path.GetTempFileName(), Path.GetExtension(layerName));
				File.WriteAllBytes(layerName, fileBytes);


				Layer layer = new Layer(layerName, layerOpacity, SKColors.Black, double.MinValue, double.MaxValue, double.MaxValue, double.MinValue);
				this.LayerSet.Layers.Clear();
				this.LayerSet.Layers.Add(layer);
			}

			// GridFile is switched last, so the companion .gdw and .COL_TAB copies share the temp
			// name stem.
			this.GridFile = tempFile;
		}

		/// <summary>  Reads the UrhoSharp model resources associated with this GridVisual, without reincarnating the model itself.  </summary>  
		private void GenerateGeometry(string gridFile, out GridLite grid, out float[] vertexData,
			out uint[] sideIndexData, out uint[] surfaceIndexData, out BoundingBox realWorldBoundingBox,
			out BoundingBox viewBox)
		{
			CropRecordsCoreTrace.UrhoTrace(@"GenerateGeometry gridFile=" + gridFile);
			int step = 0;
			try
			{
				step = 1;
				grid = new GridLite(gridFile, SKColors.Black);
				step = 2;
				var allGridArray = grid.CreateGridArray(this.SmoothingLevel);
				float[,] gridArray = null;
				step = 3;
				CreateTrimmedGrid(grid, allGridArray, out gridArray, out realWorldBoundingBox);
				renderedGridRealWorldBoundingBox = realWorldBoundingBox;
				step = 4;
				this.GenerateVertices(grid, gridArray, realWorldBoundingBox, this.LayerSet.TopLayer, out vertexData,
					out uint vertexDataLocation, out viewBox);
				step = 5;
				this.GenerateTriangles(vertexData, ref vertexDataLocation, gridArray.GetUpperBound(0),
					gridArray.GetUpperBound(1), out sideIndexData, out surfaceIndexData);
				step = 6;

				// Trim the unused portion of the array from the edge count overestimation
				Array.Resize(ref vertexData, (int)vertexDataLocation);

				step = 7;
				this.NormalizeNormals(vertexData);
				step = 8;
			}
			catch (Exception e)
			{
				// On any failure every out value is reset and the layers are cleared. Callers
				// detect this through a null grid.
				grid = null;
				vertexData = null;
				sideIndexData = null;
				surfaceIndexData = null;
				realWorldBoundingBox = new BoundingBox();
				viewBox = new BoundingBox();
				SetLayers(new List<Layer>());
				CropRecordsCoreTrace.UrhoTrace(string.Format("No grid available, traceStep={0}, Exception={1}", step, e));
			}
		}

		/// <summary>  Lightweight algorithm that updates geometry that would change based on the right-click visualization lens.  </summary>  
		private unsafe void RebuildGeometryNonDestructiveUVCoordinates()
		{
			LatLngUTMConverter latLngUTMConverter = new LatLngUTMConverter();

			IntPtr dataPointer = this.VertexBuffer.Lock(0, this.VertexBuffer.VertexCount, false);
			// take dataPointer and index it to the start of the data you wish to write. Every VertexBuffer has a fixed "stride" size. This implementation uses 32.
			// First sizeof(float) * 3 bytes contain vertex coordinates.
			// Second sizeof(float) * 3 bytes contain vertex normal.
			// Third sizeof(float) * 2 bytes contain UV wms layer UV coordinates.   

			if (dataPointer != IntPtr.Zero)
			{
				// Only the leading surface vertices are rewritten. Wall copies keep their
				// light-map UVs.
				uint maxItemsWhichCanBeWritten = Math.Min(VertexBuffer.VertexCount, renderedGridSurfaceVertexCount);
				uint vertSize = VertexBuffer.VertexSize;

				if (this.LayerSet.TopLayer != null)
				{
					bool isUTM = this.LayerSet.TopLayer.IsUTM;
					// We're only concerned with the UV coordinates - the vertex coordinate and normal don't change.
					for (int i = 0; i < maxItemsWhichCanBeWritten; i++)
					{
						Vector3* vertexPos = (Vector3*)IntPtr.Add(dataPointer, (i * (int)vertSize));
						// Offset 24 skips the position and normal, six floats of four bytes each.
						Vector2* vertexUV = (Vector2*)IntPtr.Add(dataPointer, (i * (int)vertSize) + 24);

						CRLatLon latLon;
						if (isUTM)
						{
							// For UTM layers, the latitude slot takes the northing and the
							// longitude slot the easting.
							latLon = new CRLatLon(
								(double)renderedGridRealWorldBoundingBox.Min.Z + (vertexPos->Z / MetersToUrhoUnits),
								(double)renderedGridRealWorldBoundingBox.Min.X + (vertexPos->X / MetersToUrhoUnits));
						}
						else
						{
							latLon = latLngUTMConverter.convertUtmToLatLng(
								renderedGridRealWorldBoundingBox.Min.X + (vertexPos->X / MetersToUrhoUnits),
								renderedGridRealWorldBoundingBox.Min.Z + (vertexPos->Z / MetersToUrhoUnits),
								this.UTMZone,
								this.IsNorthernHemisphere);
						}

						// for UTM - Min X/Min Z translates both the UTM location and the grid coordinate to the origin - so we only need to add them back together

						Vector2 uvCoord = this.LayerSet.TopLayer.GetUVAtRealWorldPosition(latLon.Lon, latLon.Lat);
						vertexUV->X = uvCoord.X;
						vertexUV->Y = uvCoord.Y;
					}
				}

				// Unlock only after a successful lock, which is when the pointer is non-zero.
				this.VertexBuffer.Unlock();
			}
		}

		/// <summary>  Creates a 3d terrain model (sides) for attaching the surface show (LiDAR and wmsoverlay), given grid data  </summary>  
		private void GenerateSidesModel(Scene scene, string gridName, uint[] indexData, VertexBuffer vb,
			BoundingBox realWorldBoundingBox, BoundingBox viewBox)
		{
			Model model = new Model();
			IndexBuffer ib = new IndexBuffer(context, false);
			Geometry geom = new Geometry();
			ib.Shadowed = true;

			// These are all 32-bit, so the size is the length of our concatenated array (X,Y,Z float array)
			ib.SetSize((uint)indexData.Length, true, true);
			ib.SetData(indexData);

			geom.SetVertexBuffer(0, vb);
			geom.IndexBuffer = ib;
			geom.SetDrawRange(PrimitiveType.TriangleList, 0, (uint)indexData.Length, true);

			model.NumGeometries = 1;
			model.SetGeometry(0, 0, geom);
			// Our little side bit is pretty small, so tell it it's BB is as big as the terrain (for occlusion culling)
			model.BoundingBox = viewBox;

			// This node specifies at what world position the model is.
			Node terrainSidesNode = scene.CreateChild(gridName + ".Sides", CreateMode.Replicated, 0, false);
			terrainSidesNode.Position = new Vector3(realWorldBoundingBox.Min.X * MetersToUrhoUnits, 0,
				realWorldBoundingBox.Min.Z * MetersToUrhoUnits);

			StaticModel sidesSceneStaticModel = terrainSidesNode.CreateComponent<StaticModel>(CreateMode.Replicated, 0);
			sidesSceneStaticModel.Model = model;
			Material mat = this.resourceCache.GetMaterial(@"Materials/SideMaterial.xml", true);
			sidesSceneStaticModel.SetMaterial(mat);
			SidesSceneNode = terrainSidesNode;
			SidesSceneStaticModel = sidesSceneStaticModel;
		}

		/// <summary>  Creates a 3d terrain model (surface) for attaching the surface show (LiDAR and wms overlay), given grid data  </summary>  
		private void GenerateSurfaceModel(Scene scene, string gridName, uint[] indexData, VertexBuffer vb,
			BoundingBox realWorldBoundingBox, BoundingBox viewBox)
		{
			Model model = new Model();
			IndexBuffer ib = new IndexBuffer(context, false);
			Geometry geom = new Geometry();

			ib.Shadowed = true;

			// These are all 32-bit, so the size is the length of our concatenated array (X,Y,Z float array)
			ib.SetSize((uint)indexData.Length, true, true);
			ib.SetData(indexData);

			geom.SetVertexBuffer(0, vb);
			geom.IndexBuffer = ib;
			geom.SetDrawRange(PrimitiveType.TriangleList, 0, (uint)indexData.Length, true);

			model.NumGeometries = 1;
			model.SetGeometry(0, 0, geom);
			// Enlarge the bounding box vertically (for occlusion culling)
			var modelBB = viewBox;
			// Scaling only Max.Y keeps the box valid if the vertical scale grows later without a
			// rebuild.
			modelBB.Max.Y *= 10;
			model.BoundingBox = modelBB;

			// This node specifies at what world position the model is.
			Node terrainSurfaceNode = scene.CreateChild(gridName + ".Surface", CreateMode.Replicated, 0, false);
			terrainSurfaceNode.Position = new Vector3(realWorldBoundingBox.Min.X * MetersToUrhoUnits, 0,
				realWorldBoundingBox.Min.Z * MetersToUrhoUnits);

			StaticModel surfaceSceneStaticModel = terrainSurfaceNode.CreateComponent<StaticModel>(CreateMode.Replicated, 0);
			surfaceSceneStaticModel.Model = model;
			Image scriptDummyMaterialImage = LayerUrho.InitializeDummyImage();
			surfaceSceneStaticModel.SetMaterial(GeometryHelper.CreateMaterial(scriptDummyMaterialImage,
				Urho.CoreAssets.Techniques.Diff));
			SurfaceSceneNode = terrainSurfaceNode;
			SurfaceSceneStaticModel = surfaceSceneStaticModel;
		}

		private Urho.Urho2D.Texture2D CreateLayeredTexture(bool preserveAlpha)
		{
			var surfaceImage = LayerSet.CreateLayeredSurfaceImage();

			RemoveImageAlpha(surfaceImage);

			// A zone of zero or less is taken from the top layer's western longitude. The
			// hemisphere is always set to northern.
			if (UTMZone <= 0)
			{
				// get from layer - called before field assignment - meaning the layer is non-empty - meaning we KNOW longitude is correct
				if (LayerSet.TopLayer != null)
				{
					UTMZone = CoordinateSharp.UniversalTransverseMercator.GetUTMZoneFromLongitude(
						LayerSet.TopLayer.LongitudeWest);
					IsNorthernHemisphere = true;
				}
			}
			else
			{
				IsNorthernHemisphere = true;
			}

			return GeometryHelper.CreateTextureFromImage(surfaceImage);
		}

		/// <summary>  
		/// Replaces fully transparent pixels of the layered image with white.
		/// </summary>
		private static void RemoveImageAlpha(Image image)
		{
			for (int y = 0; y < image.Height; y++)
			{
				for (int x = 0; x < image.Width; x++)
				{
					if (image.GetPixel(x, y).A == 0)
					{
						image.SetPixel(x, y, Color.White);
					}
				}
			}
		}

		/// <summary>  
		/// Split out the complicated object mutation to make it easy to roll-back changes 
		/// <param name="trimmedGridArray">OUT - your input grid 2d array, minus unimportant (empty) edges</param>
		/// </summary>
		private void CreateTrimmedGrid(GridLite grid, float[,] gridArray, out float[,] trimmedGridArray,
			out BoundingBox realWorldBoundingBox)
		{
			Vector3 vertexBasePosition = new Vector3((float)grid.Xlo, 0, (float)grid.Ylo);
			realWorldBoundingBox = new BoundingBox(new Vector3(float.MaxValue, (float)(grid.Zlo * FeetToMeters), float.MaxValue),
				new Vector3(float.MinValue, (float)(grid.Zhi * FeetToMeters), float.MinValue));

			int gridXIndex, gridZIndex;
			Vector3 iteratedPosition = new Vector3();
			for (gridZIndex = 0; gridZIndex <= gridArray.GetUpperBound(0); gridZIndex++)
			{
				iteratedPosition.X = vertexBasePosition.X + (float)(gridZIndex * grid.XResolution);

				for (var gridXIndex2 = 0; gridXIndex2 <= gridArray.GetUpperBound(1); gridXIndex2++)
				{
					iteratedPosition.Z = vertexBasePosition.Z + (float)(gridXIndex2 * grid.YResolution);

					// 1.70141E+38F is the grid's no-data marker; rows are read from the far end of
					// the second dimension, so the Z axis is flipped relative to the array order.
					if (gridArray[gridZIndex, gridArray.GetUpperBound(1) - gridXIndex2] != 1.70141E+38F)
					{
						if (iteratedPosition.X < realWorldBoundingBox.Min.X)
						{
							realWorldBoundingBox.Min.X = iteratedPosition.X;
						}

						if (iteratedPosition.X > realWorldBoundingBox.Max.X)
						{
							realWorldBoundingBox.Max.X = iteratedPosition.X;
						}

						if (iteratedPosition.Z < realWorldBoundingBox.Min.Z)
						{
							realWorldBoundingBox.Min.Z = iteratedPosition.Z;
						}

						if (iteratedPosition.Z > realWorldBoundingBox.Max.Z)
						{
							realWorldBoundingBox.Max.Z = iteratedPosition.Z;
						}
					}
				}
			}

			// Pad the occupied extent by one cell on every side, so the trimmed grid keeps a ring
			// of no-data around the field for the side walls to close against.
			realWorldBoundingBox.Min.X -= (float)grid.XResolution;
			realWorldBoundingBox.Min.Z -= (float)grid.YResolution;
			realWorldBoundingBox.Max.X += (float)grid.XResolution;
			realWorldBoundingBox.Max.Z += (float)grid.YResolution;

			// Index bounds of the padded box in the source array. For example, with Xlo 1000,
			// XResolution 5 and padded Min.X 1020, xLoIndex is 4.
			var xLoIndex = (int)Math.Round((realWorldBoundingBox.Min.X - vertexBasePosition.X) / grid.XResolution);
			var zLoIndex = (int)Math.Round((realWorldBoundingBox.Min.Z - vertexBasePosition.Z) / grid.YResolution);
			var xHiIndex = (int)Math.Round((realWorldBoundingBox.Max.X - vertexBasePosition.X) / grid.XResolution);
			var zHiIndex = (int)Math.Round((realWorldBoundingBox.Max.Z - vertexBasePosition.Z) / grid.YResolution);
			trimmedGridArray = new float[xHiIndex - xLoIndex + 1, zHiIndex - zLoIndex + 1];
			for (var shiftedGridX = 0; shiftedGridX <= trimmedGridArray.GetUpperBound(0); shiftedGridX++)
			{
				for (var shiftedGridZ = 0; shiftedGridZ <= trimmedGridArray.GetUpperBound(1); shiftedGridZ++)
				{
					// trimmedGridArray = gridArray[gridXIndexLo:gridZIndexHi][gridXIndexLo:gridZIndexHi]
					var gridX = shiftedGridX + xLoIndex;
					// The source array is read with its second dimension reversed, which matches
					// the scan that built the bounding box.
					var gridZ = gridArray.GetUpperBound(1) - shiftedGridZ - zLoIndex;
					float val;
					// Cells outside the source array, including those on its last row or column
					// because of the strict less-than, become no-data rather than throwing.
					if (gridX >= 0
						&& gridX < gridArray.GetUpperBound(0)
						&& gridZ >= 0
						&& gridZ < gridArray.GetUpperBound(1))
					{
						 val = gridArray[gridX, gridZ];
					}
					else
					{
						val = 1.70141E+38F;
					}

					if (val == 1.70141E+38F)
					{
						trimmedGridArray[shiftedGridX, shiftedGridZ] = 1.70141E+38F;
					}
					else
					{
						// Elevations are scaled by FeetToMeters here, so every later stage works
						// in meters; no-data cells keep the marker unscaled.
						trimmedGridArray[shiftedGridX, shiftedGridZ] = (float)(val * FeetToMeters);
					}
				}
			}
		}

		/// <summary>
		///     Generate the vertex location, texture coordinate, and normal vertex data required by UrhoSharp to render 3-D
		///     meshes cached in grid files
		/// </summary>
		/// <param name="vertexData">OUT Raw data suitable for allocation to a VBO using UrhoSharp.Graphics.SetData</param>
		private unsafe void GenerateVertices(GridLite grid, float[,] gridArray, BoundingBox realWorldBoundingBox,
			LayerUrho layer, out float[] vertexData, out uint vertexDataLocation, out BoundingBox viewBox)
		{
			// The scaling is derived only once, on the first build, so later rebuilds keep the
			// same factor. RebuildGeometryNonDestructiveFull divides by it to rescale vertices.
			// For example, Zlo 900 and Zhi 960 give 300 / 60 = 5. A flat grid (Zhi equal to Zlo)
			// divides by zero.
			if (CalculatedVerticalScaling == 0.0)
			{
				// Common among US grid files, and it IS a Quality-of-Life improvement
				CalculatedVerticalScaling = StandardVerticalHeight / (float)(grid.Zhi - grid.Zlo);
			}

			viewBox = new BoundingBox(new Vector3(0.0f, 0.0f, 0.0f),
				new Vector3((realWorldBoundingBox.Max - realWorldBoundingBox.Min) * MetersToUrhoUnits));
			viewBox.Min.Y = float.MaxValue;
			viewBox.Max.Y = float.MinValue;

			Vector3Double vertexBasePosition = Vector3Double.ToVector3Double(viewBox.Min);
			var edgeCount = CountEdgeTransitions(grid, gridArray);
			var renderedVertexCount = (uint)((gridArray.GetUpperBound(0) + 1) * (gridArray.GetUpperBound(1) + 1));
			this.renderedGridSurfaceVertexCount = renderedVertexCount;
			// Capacity is one surface vertex per cell plus six wall vertices per counted edge
			// transition. The array is resized to the used length after triangulation.
			vertexData = new float[((int)renderedVertexCount + ((int)edgeCount * 6)) * VertexSize];

			// slightly favors making a smaller vertex buffer, and preserves data in the overflow case.  This because we have more vertices than triangles.
			vertexDataLocation = 0;

			// generate vertices
			LatLngUTMConverter converter = new LatLngUTMConverter();
			bool layerIsUTM = false;
			if (layer != null)
			{
				layerIsUTM = layer.IsUTM;
			}

			for (var gridX = 0; gridX <= gridArray.GetUpperBound(0); gridX++)
			{
				var iteratedPosition = vertexBasePosition;
				iteratedPosition.X += gridX * grid.XResolution;

				for (var gridZ = 0; gridZ <= gridArray.GetUpperBound(1); gridZ++)
				{
					vertexData[vertexDataLocation++] = (float)(iteratedPosition.X * MetersToUrhoUnits);
					// No-data cells sit just below zero, so GenerateTriangles can find field edges
					// by sign.
					if (gridArray[gridX, gridZ] == 1.70141E+38f)
					{
						vertexData[vertexDataLocation++] = NullValueRenderHeight;
						viewBox.Min.Y = NullValueRenderHeight;
					}
					else
					{
						// Heights are measured from the grid minimum plus 0.01, so every real cell
						// ends up above zero and apart from the no-data height.
						iteratedPosition.Y = gridArray[gridX, gridZ] - (float)(grid.Zlo * FeetToMeters - 0.01);
						iteratedPosition.Y *= MetersToUrhoUnits * CalculatedVerticalScaling;
						vertexData[vertexDataLocation++] = (float)iteratedPosition.Y;
						if (iteratedPosition.Y < viewBox.Min.Y)
						{
							viewBox.Min.Y = (float)iteratedPosition.Y;
						}

						if (iteratedPosition.Y > viewBox.Max.Y)
						{
							viewBox.Max.Y = (float)iteratedPosition.Y;
						}
					}

					// Z is set after the vertex is written. The UV lookup below therefore uses
					// this row's Z, while the position already stored used the previous row's
					// value.
					iteratedPosition.Z = vertexBasePosition.Z + (gridZ * Math.Abs(grid.YResolution));
					vertexData[vertexDataLocation++] = (float)(iteratedPosition.Z * MetersToUrhoUnits);

					// three elements of normal are populated as a result of cross product calculation later
					vertexDataLocation += 3;

					// attempt to generate an overlay image to match the projected vertex coordinates to the layer Mercator coordinates
					if (layer != null)
					{
						CRLatLon latLon;
						if (layerIsUTM)
						{
							latLon = new CRLatLon(
								realWorldBoundingBox.Min.Z + iteratedPosition.Z,
								realWorldBoundingBox.Min.X + iteratedPosition.X);
						}
						else
						{
							latLon = converter.convertUtmToLatLng(
								realWorldBoundingBox.Min.X + iteratedPosition.X,
								realWorldBoundingBox.Min.Z + iteratedPosition.Z,
								this.UTMZone,
								this.IsNorthernHemisphere);
						}

						Vector2 uvCoord = layer.GetUVAtRealWorldPosition(latLon.Lon, latLon.Lat);

						vertexData[vertexDataLocation++] = uvCoord.X;
						vertexData[vertexDataLocation++] = uvCoord.Y;
					}
					else
					{
						vertexDataLocation += 2;
					}
				}
			}
		}

		/// <summary>  This counts up the number of edge elements in the grid representing the y=0 walls of the field broken into triangles.  </summary>  
		private static uint CountEdgeTransitions(GridLite grid, float[,] gridArray)
		{
			uint edgeCount = 0;

			// each voxel > 0 ~ (square:2, triangle:1)
			// Triangles + squares composed of voxels > 0
			for (var gridX = 1; gridX <= gridArray.GetUpperBound(0); gridX++)
			{
				for (var gridZ = 1; gridZ <= gridArray.GetUpperBound(1); gridZ++)
				{
					var leftVertexNull = gridArray[gridX - 1, gridZ] == 1.70141E+38f;
					var topVertexNull = gridArray[gridX, gridZ - 1] == 1.70141E+38f;
					var thisVertexNull = gridArray[gridX, gridZ] == 1.70141E+38f;

					if (thisVertexNull != leftVertexNull)
					{
						edgeCount++;
					}

					if (thisVertexNull != topVertexNull)
					{
						edgeCount++;
					}
				}
			}

			return edgeCount;
		}

		/// <summary>  
		/// Given vertex data, count up the number of faces if you took that vertex data and generated every different
		/// way to generate a new triangle... - the old GenerateTriangles populates new arrays and returns the concatenated results.
		/// We need to just populate the Index data sets in arrays after generating indices based on the number of vertices and the vertex data.
		/// </summary>
		private void GenerateTriangles(float[] vertexData, ref uint vertexDataLocation, int maxX, int maxZ,
			out uint[] indexData, out uint[] indexData2)
		{
			// Do this to avoid ArrayList copies and resizing
			// Prerequisite: X/Y vertex data setup as part of a grid
			uint numTriangles = (uint)(maxX * maxZ * 2);

			indexData = new uint[(int)numTriangles * 3];
			indexData2 = new uint[(int)numTriangles * 3];

			// Triangles + squares composed of voxels > 0
			int side1Data = 0;
			int side2Data = 0;
			for (var gridX = 0; gridX < maxX; gridX++)
			{
				for (var gridZ = 0; gridZ < maxZ; gridZ++)
				{
					// Surface vertices are laid out row-major with maxZ + 1 vertices per row,
					// matching the loop order in GenerateVertices.
					var nwVertexId = (uint)((gridX * (maxZ + 1)) + gridZ);
					var nwVector = new Vector3(vertexData[(int)nwVertexId * (int)VertexSize], vertexData[(int)nwVertexId * (int)VertexSize + 1], vertexData[(int)nwVertexId * (int)VertexSize + 2]);

					var neVertexId = (uint)((gridX * (maxZ + 1)) + gridZ + 1);
					var neVector = new Vector3(vertexData[(int)neVertexId * (int)VertexSize], vertexData[(int)neVertexId * (int)VertexSize + 1], vertexData[(int)neVertexId * (int)VertexSize + 2]);

					var swVertexId = (uint)(((gridX + 1) * (maxZ + 1)) + gridZ);
					var swVector = new Vector3(vertexData[(int)swVertexId * (int)VertexSize], vertexData[(int)swVertexId * (int)VertexSize + 1], vertexData[(int)swVertexId * (int)VertexSize + 2]);

					var seVertexId = (uint)(((gridX + 1) * (maxZ + 1)) + gridZ + 1);
					var seVector = new Vector3(vertexData[(int)seVertexId * (int)VertexSize], vertexData[(int)seVertexId * (int)VertexSize + 1], vertexData[(int)seVertexId * (int)VertexSize + 2]);

					var cornersAbove = 0;

					// Count the triangles of this square whose corners lie on both sides of the axis
					if (nwVector.Y >= 0 || neVector.Y >= 0 || swVector.Y >= 0)
					{
						if (nwVector.Y < 0 || neVector.Y < 0 || swVector.Y < 0)
						{
							cornersAbove++;
						}
					}

					if (swVector.Y >= 0 || neVector.Y >= 0 || seVector.Y >= 0)
					{
						if (swVector.Y < 0 || neVector.Y < 0 || seVector.Y < 0)
						{
							cornersAbove++;
						}
					}

					if (cornersAbove > 0)
					{
						// This section draws the side walls.
						SeparateVertex(vertexData, nwVector, ref vertexDataLocation, out nwVertexId);
						SeparateVertex(vertexData, neVector, ref vertexDataLocation, out neVertexId);
						SeparateVertex(vertexData, swVector, ref vertexDataLocation, out swVertexId);

						SeparateVertex(vertexData, seVector, ref vertexDataLocation, out seVertexId);

						if (cornersAbove == 2)
						{

							// front side
							indexData[side1Data++] = nwVertexId;
							indexData[side1Data++] = neVertexId;
							indexData[side1Data++] = swVertexId;
							CalculateSideVertexLightMapCoordinates(vertexData, indexData, side1Data - 3, nwVector, neVector, swVector);

							// The second triangle needs fresh copies of its shared corners,
							// because the first triangle's normals were just written into the
							// earlier copies.
							SeparateVertex(vertexData, neVector, ref vertexDataLocation, out neVertexId);
							SeparateVertex(vertexData, swVector, ref vertexDataLocation, out swVertexId);

							// back side
							indexData[side1Data++] = swVertexId;
							indexData[side1Data++] = neVertexId;
							indexData[side1Data++] = seVertexId;
							CalculateSideVertexLightMapCoordinates(vertexData, indexData, side1Data - 3, swVector, neVector, seVector);
						}
						else if (cornersAbove == 1)
						{
							// front side
							indexData[side1Data++] = nwVertexId;
							indexData[side1Data++] = neVertexId;
							indexData[side1Data++] = seVertexId;
							CalculateSideVertexLightMapCoordinates(vertexData, indexData, side1Data - 3, nwVector, neVector, seVector);


							// back side
							SeparateVertex(vertexData, nwVector, ref vertexDataLocation, out nwVertexId);
							SeparateVertex(vertexData, seVector, ref vertexDataLocation, out seVertexId);

							indexData[side1Data++] = seVertexId;
							indexData[side1Data++] = swVertexId;
							indexData[side1Data++] = nwVertexId;
							CalculateSideVertexLightMapCoordinates(vertexData, indexData, side1Data - 3, seVector, swVector, nwVector);
						}
					}
					// 2 triangles in the middle of the field
					else if (nwVector.Y > 0 && neVector.Y > 0 && swVector.Y > 0 && seVector.Y >= 0)
					{
						indexData2[side2Data++] = nwVertexId;
						indexData2[side2Data++] = neVertexId;
						indexData2[side2Data++] = swVertexId;

						indexData2[side2Data++] = swVertexId;
						indexData2[side2Data++] = neVertexId;
						indexData2[side2Data++] = seVertexId;

						// This is a watered-down implementation of computer graphics vertex normal generation as is available in UrhoC.
						// The normals are required for the light source to work...

						// Take the cross product of two of the planes and add them to all three vertex normals.  The "winning",
						// that is, largest normal is the normalized horizontal component of the normal (vertex normals defined to be (0, 1, 0) w/o this step)
						// Picture this: if you link up all of the "spirals" of triangles running to the top of the pyramid, they all wind counterclockwise.
						// This vector should too.
						var triangle1Normal = Vector3.Normalize(Vector3.Cross(swVector - seVector, neVector - seVector));
						var triangle2Normal = Vector3.Normalize(Vector3.Cross(neVector - nwVector, swVector - nwVector));

						// Shared vertices need the normal components calculated many times, and a single VertexBuffer has a single 
						// array of data contained in it - so we have to search through that array to as sum the relevant locations - ugly!
						IncrementVertexNormal(vertexData, triangle2Normal, (nwVertexId * VertexSize) + 3);
						IncrementVertexNormal(vertexData, triangle2Normal, (neVertexId * VertexSize) + 3);
						IncrementVertexNormal(vertexData, triangle1Normal, (swVertexId * VertexSize) + 3);
						IncrementVertexNormal(vertexData, triangle1Normal, (seVertexId * VertexSize) + 3);
					}
				}
			}
		}

		/// <summary>  Mutate the vertex data and location so that every triangle has its own vertices - which is important for setting the normals for lighting effects.  </summary>  
		private static void SeparateVertex(float[] vertexData, Vector3 vertexLocation, ref uint vertexDataLocation, out uint vertexId)
		{
			// The returned id is the vertex index. vertexDataLocation must be a multiple of
			// VertexSize on entry.
			vertexId = vertexDataLocation / VertexSize;
			vertexData[vertexDataLocation++] = vertexLocation.X;
			vertexData[vertexDataLocation++] = vertexLocation.Y;
			vertexData[vertexDataLocation++] = vertexLocation.Z;
			vertexDataLocation += 5;// - to get past normals & UV's
		}

		private static void GenerateSurfaceTriangleStrip(float[] vertexData, int maxX, int maxZ, out uint[] indexData)
		{
			// Do this to avoid ArrayList copies and resizing
			// Prerequisite: X/Y vertex data setup as part of a grid
			uint arraySize = (uint)((maxZ * 2 + 2) * maxX);

			indexData = new uint[arraySize + 2 * maxX];

			// Triangles + squares composed of voxels > 0
			var loopStart = true;
			int index = 0;
			for (var gridX = 0; gridX < maxX; gridX++)
			{
				var secondLoop = false;
				for (var gridZ = 0; gridZ < maxZ; gridZ++)
				{
					var nwVertexId = (uint)(((gridX + 1) * (maxZ + 1)) + gridZ);
					var nwVector = new Vector3(vertexData[(int)nwVertexId * (int)VertexSize], vertexData[(int)nwVertexId * (int)VertexSize + 1], vertexData[(int)nwVertexId * (int)VertexSize + 2]);
					var swVertexId = (uint)((gridX * (maxZ + 1)) + gridZ);
					var swVector = new Vector3(vertexData[(int)swVertexId * (int)VertexSize], vertexData[(int)swVertexId * (int)VertexSize + 1], vertexData[(int)swVertexId * (int)VertexSize + 2]);

					if (nwVector.Y >= 0 && swVector.Y >= 0)
					{
						var neVector = new Vector3(vertexData[((int)nwVertexId + 1) * (int)VertexSize], vertexData[((int)nwVertexId + 1) * (int)VertexSize + 1], vertexData[((int)nwVertexId + 1) * (int)VertexSize + 2]);
						var seVector = new Vector3(vertexData[((int)swVertexId + 1) * (int)VertexSize], vertexData[((int)swVertexId + 1) * (int)VertexSize + 1], vertexData[((int)swVertexId + 1) * (int)VertexSize + 2]);

						// This is an implementation of computer graphics vertex normal generation as is available in UrhoC.
						// The normals are required for the light source to work
						var triangle1Normal = Vector3.Normalize(Vector3.Cross(swVector - nwVector, neVector - nwVector));
						var triangle2Normal = Vector3.Normalize(Vector3.Cross(seVector - swVector, nwVector - swVector));

						IncrementVertexNormal(vertexData, triangle1Normal, (nwVertexId * VertexSize) + 3);
						IncrementVertexNormal(vertexData, triangle2Normal, (swVertexId * VertexSize) + 3);

						if (!secondLoop && !loopStart)
						{
							indexData[index++] = nwVertexId;
						}

						loopStart = false;
						secondLoop = true;

						// this is the triangle strip part.
						indexData[index++] = nwVertexId;
						indexData[index++] = swVertexId;
					}
					else if (secondLoop)
					{
						// This repeats the previous index to add degenerate triangles that break
						// the strip across gaps. The right side is evaluated after index is
						// incremented.
						indexData[index++] = indexData[index - 2];
						secondLoop = false;
					}
				}

				if (secondLoop)
				{
					indexData[index++] = indexData[index - 2];
					secondLoop = false;
				}
			}

			var actual = index;
			Array.Resize(ref indexData, actual);
		}

		/// <summary>
		///     A simple routine that increments the vertex normal by the (unit) normal of the triangle just generated.
		/// </summary>
		/// <param name="triangleNormal">The calculated triangle normal, represented as a standard 3d vector</param>
		/// <param name="vertexDataOffset">The offset of the normal into the Vertex Data array</param>
		private static void IncrementVertexNormal(float[] vertexData, Vector3 triangleNormal, uint vertexDataOffset)
		{
			vertexData[vertexDataOffset] += triangleNormal.X;
			vertexData[vertexDataOffset + 1] += triangleNormal.Y;
			vertexData[vertexDataOffset + 2] += triangleNormal.Z;
		}

		private static void CalculateSideVertexLightMapCoordinates(float[] vertexData, uint[] indexData, int indexStart,
			Vector3 point0, Vector3 point1, Vector3 point2)
		{
			// Compute the normal
			var normal = Vector3.Cross(Vector3.Normalize(point2 - point1), Vector3.Normalize(point0 - point1));
			normal.Normalize();

			Vector2 lightingUvCoordinate;
			lightingUvCoordinate.X = 0;
			lightingUvCoordinate.Y = 0;
			// Pick a light map coordinate according to which way the wall faces
			if ((normal.X > LightMapEpsilon))
			{
				lightingUvCoordinate.X = 0.45f;
				lightingUvCoordinate.Y = 0.45f;
			}
			else if ((normal.X < -0.1F))
			{
				lightingUvCoordinate.X = 0.55f;
				lightingUvCoordinate.Y = 0.55f;
			}
			else if ((normal.Z > LightMapEpsilon))
			{
				lightingUvCoordinate.X = 0.55f;
				lightingUvCoordinate.Y = 0.45f;
			}
			else if ((normal.Z < -0.1F))
			{
				lightingUvCoordinate.X = 0.45f;
				lightingUvCoordinate.Y = 0.55f;
			}
			else
			{
				lightingUvCoordinate.X = 0.5f;
				lightingUvCoordinate.Y = 0.5f;
			}

			for (var i = 0; i < 3; i++)
			{
				vertexData[indexData[indexStart + i] * (int)VertexSize + 3] = normal.X;
				vertexData[indexData[indexStart + i] * (int)VertexSize + 4] = normal.Y;
				vertexData[indexData[indexStart + i] * (int)VertexSize + 5] = normal.Z;
				vertexData[indexData[indexStart + i] * (int)VertexSize + 6] = lightingUvCoordinate.X;
				vertexData[indexData[indexStart + i] * (int)VertexSize + 7] = lightingUvCoordinate.Y;
			}
		}

		/// <summary>
		///     A simple routine that normalizes the vertex normals that have been generated by averaging the sums of
		///     overlapping (unit) triangle normals
		/// </summary>
		/// <param name="vertexData">The vertex data array as calculated in <see cref="GenerateGeometry" />.</param>
		private void NormalizeNormals(float[] vertexData)
		{
			// This also covers wall vertices whose normal was already unit length. A zero sum
			// stays whatever Normalize returns for a zero vector.
			var maxVertexReference = (uint)(vertexData.Length / VertexSize);

			for (uint vertexId = 0; vertexId < maxVertexReference; vertexId++)
			{
				var offset = vertexId * VertexSize + 3;   // Offset past the position coordinates

				Vector3 tmp;
				tmp = new Vector3(vertexData[offset], vertexData[offset + 1], vertexData[offset + 2]);
				tmp.Normalize();

				vertexData[offset] = tmp.X;
				vertexData[offset + 1] = tmp.Y;
				vertexData[offset + 2] = tmp.Z;
			}
		}

		~GridVisual()
		{
			Dispose(false);
		}

		protected override void Dispose(bool disposing)
		{
			if (isDisposed)
			{
				return;
			}

			if (disposing)
			{
				try
				{
					if (this.LayerSet != null)
					{
						this.LayerSet.Dispose();
					}
				}
				catch
				{
				}
			}

			// LayerSet is nulled even in the finalizer path. Later calls such as SetLayers would
			// then fail.
			this.LayerSet = null;
			this.isDisposed = true;
			base.Dispose(disposing);
		}

		public static float MetersToUrhoUnits = 0.1f;

		/// <summary>
		/// The lock is static, so pending-update flags of all instances share one lock.
		/// </summary>
		private static readonly object isPendingLock = new object();
	}
}
