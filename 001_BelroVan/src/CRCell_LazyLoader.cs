namespace BelroVan
{
    /// <summary>
    /// Used to lazy load cell content
    /// </summary>
    public class CRCell_LazyLoader
    {
        /// <summary>
        /// All values start as empty strings, so cells that copy them before any load get empty
        /// text rather than null.
        /// </summary>
        public string Title { get; set; } = "";
        public string Value1 { get; set; } = "";
        public string Value2 { get; set; } = "";
        public string Value3 { get; set; } = "";
        public string Value4 { get; set; } = "";
        public string CRCell_TextBox { get; set; } = "";

        /// <summary>
        /// Flag indicating the contents have been loaded
        /// </summary>
        protected bool Loaded;

        /// <summary>
        /// Constructor
        /// </summary>
        public CRCell_LazyLoader()
        {

        }

        /// <summary>
        /// Reload the content values
        /// </summary>
        public virtual void Reload()
        {

        }

        /// <summary>
        /// Read only value indicating if the loaded has loaded any data
        /// </summary>
        public bool IsLoaded
        {
            // Reports the protected Loaded flag; this base class never sets it, so subclasses that
            // load data must set it themselves.
            get
            {
                return Loaded;
            }
        }
    }
}
