/*
 * Applies the embedded licence to the PDF, Words, Slides and Cells libraries, each through its own
 * License object and its own static flag. InitialiseAll runs the four in turn, and each single
 * method can also be called on its own. The flags are shared across the process, so once a library
 * has been licensed, further calls for it do nothing.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common.Aspose
{
    /// <summary>
    /// Helper class which initialises the Aspose components with the licence held as an embedded resource.
    /// Each component is initialised only once.
    /// </summary>
    public static class AsposeLicenceHelper
    {
        /// <summary>
        /// Resource name handed unchanged to every SetLicense call; all four libraries read the
        /// same licence.
        /// </summary>
        public static readonly string LicenceFile = @"OblaVo.Bacchus.BusinessObjects.Common.Aspose.Aspose.Total.lic"; 
            
        /// <summary>
        /// One flag per library; it stays false until SetLicense has returned for that library.
        /// </summary>
        private static bool InitialisedPDF { get; set; }
        private static bool InitialisedWords { get; set; }
        private static bool InitialisedSlides { get; set; }
        private static bool InitialisedCells { get; set; }

        public static void InitialiseAll ( )
        {
            InitialisePDF ( );
            InitialiseWords ( );
            InitialiseSlides ( );
            InitialiseCells ( );
        }

        public static void InitialisePDF ( )
        {
            if ( !InitialisedPDF )
            {
                var license = new global::Aspose.Pdf.License ( );
                license.SetLicense ( LicenceFile );

                // Set only after SetLicense returns, so if it throws the flag stays false and the
                // next call tries again.
                InitialisedPDF = true;
            }
        }

        public static void InitialiseWords ( )
        {
            if ( !InitialisedWords )
            {
                var license = new global::Aspose.Words.License ( );
                license.SetLicense ( LicenceFile );

                InitialisedWords = true;
            }
        }

        public static void InitialiseSlides ( )
        {
            if ( !InitialisedSlides )
            {
                var license = new global::Aspose.Slides.License ( );
                license.SetLicense ( LicenceFile );

                InitialisedSlides = true;
            }
        }

        public static void InitialiseCells ( )
        {
            if ( !InitialisedCells )
            {
                var license = new global::Aspose.Cells.License ( );
                license.SetLicense ( LicenceFile );

                InitialisedCells = true;
            }
        }
    }
}
