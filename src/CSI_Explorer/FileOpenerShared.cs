/*
 * Static slot that holds received file bytes until the main page reads and clears them.
 */
namespace CSI_Explorer
{
    public static class FileOpenerShared
    {
        public static byte[] FileUriToOpen { get; set; }
    }
}
