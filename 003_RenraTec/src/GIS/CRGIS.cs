/*
 * Loads GIS data through the data context's file abstraction. A ShapeFile is built from required
 * shape bytes plus two optional files: a dbf attribute file and a styling text file. A Surfer6Grid
 * is loaded from raw bytes, and CSV conversion is handed to a converter object. Each optional file
 * is read only when its path is non-null and non-empty and the file exists.
 */
using System;
using SkiaSharp;

using System.IO;


using RenraTec.Models;



namespace RenraTec.GIS
{
	public class CRGIS
    {
		ICRDataContext dataContext;

		public CRGIS(ICRDataContext dataContext)
		{
			this.dataContext = dataContext;
		}

        public ShapeFile LoadShapeFile(FilePathApp filepath_shp, FilePathApp dbf_filepath, FilePathApp gkt_vaf_path)
        {
            // load bytes
         byte[] shp_bytes = this.dataContext.IO.File.ReadAllBytes(filepath_shp);
                
            // Stays empty unless every check below passes, and an empty value makes the later
            // SetGKVAF call skip.
            string gkt_vaf = "";
            if (gkt_vaf_path != null)
            {
                if (gkt_vaf_path.ToString() != "")
                {
                    if (this.dataContext.IO.File.Exists(gkt_vaf_path))
                    {

                        gkt_vaf = this.dataContext.IO.File.ReadAllText(gkt_vaf_path);

						// need to strip out all the extraneous \0\0\0\0...'s for xml to parse.
						gkt_vaf = gkt_vaf.Replace("\0", string.Empty);
                    }
                }
            }



            byte[] dbf_bytes = null;
            // Any exception while checking or reading the dbf file is swallowed. dbf_bytes stays
            // null, so the shape file comes back without attribute data.
            try {
			if (dbf_filepath != null)
			{
				if (dbf_filepath.ToString() != "")
				{
					if (dataContext.IO.File.Exists(dbf_filepath))
					{
						dbf_bytes = dataContext.IO.File.ReadAllBytes(dbf_filepath);
					}
				}
			}
			} catch(Exception)
			{
				// purposefully left blank 
				
			}

            // The shape bytes go in first, and the styling and attribute data are then applied to
            // this same object.
            ShapeFile shapeFile = new ShapeFile();
            shapeFile.SetBytes(ref shp_bytes);

            if (gkt_vaf != null && gkt_vaf != "")
            {
            shapeFile.SetGKVAF(gkt_vaf);
			}
            if (dbf_bytes != null)
            {
                shapeFile.SetDBF(ref dbf_bytes);
            }
            return shapeFile;

        }

        public Surfer6Grid LoadGrid(FilePathApp filePath)
        {
            Surfer6Grid grid = new Surfer6Grid();
            byte[] bytes = this.dataContext.IO.File.ReadAllBytes(filePath);
            grid.SetBytes(ref bytes);
            return grid;

        }

        public bool CSV_To_ShapeFile(FilePathApp csvFilePath, FilePathApp shpFilePath, double minPointSpacing)
        {
            CR_CSV_ToShapeFile converter = new CR_CSV_ToShapeFile();
			return converter.Convert(dataContext, csvFilePath, shpFilePath, minPointSpacing);
        }


    }


}
