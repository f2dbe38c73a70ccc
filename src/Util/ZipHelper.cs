using ICSharpCode.SharpZipLib.Zip;

namespace dub.Util
{
    public class ZipHelper
    {
        /// <summary>
        /// Unpacks every entry of the zip into folder, keeping the entries' folders.
        /// </summary>
        public void UnZip(string zipPath, string folder)
        {
            new FastZip().ExtractZip(zipPath, folder, null);
        }
    }
}
