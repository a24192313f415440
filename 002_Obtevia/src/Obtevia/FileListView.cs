/*
 * Wraps an array of file name strings in a Files property.
 */
namespace Obtevia
{
    public class FileListView
    {
        public string[] Files { get; set; }
    }
}
