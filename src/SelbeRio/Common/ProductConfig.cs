namespace SelbeRio.Common
{
    /// <summary>
    /// Settings of the product.
    /// </summary>
    public class ProductConfig
    {
        static readonly ProductConfig instance = new ProductConfig();

        /// <summary>
        /// The product's folder under Documents.
        /// </summary>
        public string SAVEFILE_FOLDER_NAME = "Diplomas";

        public static ProductConfig getInstance()
        {
            return instance;
        }
    }
}
