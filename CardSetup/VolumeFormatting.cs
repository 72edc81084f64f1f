/*
 * Shared constants for file system labels and volume size thresholds, plus the four results a size
 * check can report.
 */
namespace CardSetup
{
    public static class FileSystems
    {
        /// <summary>
        /// The FAT16 label is the string "FAT", not "FAT16".
        /// </summary>
        public const string FAT16 = "FAT";
        public const string FAT32 = "FAT32";
    }

    public static class VolumeSize
    {
        public const int Fat16Volume = 2047;
        public const int LargeUnsupportedVolume = 4095;
        public const int MaxSupportedVolume = 32767;
    }

    public enum SizeCheckResult
    {
        NotEnoughSize,
        Normal,
        Large,
        ExtraLarge
    }
}
