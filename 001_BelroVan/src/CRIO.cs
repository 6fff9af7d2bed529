/*
 * Groups the file, path and directory helpers behind one ICRIO object. Each helper is created once
 * in the constructor, so every property read returns the same instance.
 */
using RenraTec.Models;

namespace BelroVan
{
    public class CRIO : ICRIO
    {
        CRFileIO crFileIO;
        CRPathIO crPathIO;
        CRDirectoryIO crDirectoryIO;

        public CRIO()
        {
            crFileIO = new CRFileIO();
            crPathIO = new CRPathIO();
            crDirectoryIO = new CRDirectoryIO();
        }

        public ICRFileIO File
        {
            get { return crFileIO; }
        }

        public ICRPathIO Path
        {
            get { return crPathIO; }
        }

        public ICRDirectoryIO Directory
        {
            get { return crDirectoryIO; }
        }
    }
}
