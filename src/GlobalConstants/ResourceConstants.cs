namespace GlobalConstants
{
    /// <summary>
    /// Version values shared by the assembly attributes
    /// </summary>
    internal class ResourceConstants
    {
        /// <summary>
        /// Both version strings hold the same value, so a release that changes one should change
        /// the other to keep the two assembly attributes matching.
        /// </summary>
        public const string ASSEMBLY_VERSION = "26.0.54.0";
        public const string ASSEMBLY_FILE_VERSION = "26.0.54.0";

        public ResourceConstants()
        {
        }
    }
}
