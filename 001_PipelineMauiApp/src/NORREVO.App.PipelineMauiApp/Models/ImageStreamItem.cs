/*
 * Holds one photo as in-memory bytes with a caption and upload flag. imageSource copies the bytes
 * into a fresh stream on each load.
 */
namespace NORREVO.App.PipelineMauiApp.Models
{
    public class ImageStreamItem
    {
        public string Id { get; set; } = string.Empty;
        public string Caption { get; set; } = string.Empty;
        public MemoryStream StreamOfImage { get; set; } = new MemoryStream();
        public bool Uploaded { get; set; }

        public ImageSource imageSource => ImageSource.FromStream(() => new MemoryStream(StreamOfImage.ToArray()));
    }
}
