using System;

namespace RenraTec.TD
{
    /// <summary>
    /// Dispose pattern base. Subclasses override Dispose(bool) and call the base last. No finalizer
    /// is declared here; Quad adds its own.
    /// </summary>
    public class UrhoSkiaBase : IDisposable
    {
        private bool disposed;

        #region From IDisposable
        public void Dispose()
        {
            // dispose of managed and unmanaged resources, dispose can't be called multiple times directly or indirectly  
            Dispose(true);
            // tell the garbage collector to skip this object when it goes to run finalize
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Cleanup 
        /// </summary>
        /// <param name="disposing">If owned by containing object set to true else false if garbage collector is running cleanup</param>
        protected virtual void Dispose(bool disposing)
        {
            // After the first call, every later call returns here without doing anything.
            if (disposed)
                return;

            // dispose of managed and unmanaged resources, dispose can't be called multiple times

            // note we are disposed (must be done before cleanup to avoid recursion)
            disposed = true;

        }


    }
}
