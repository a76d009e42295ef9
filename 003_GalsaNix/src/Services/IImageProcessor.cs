/*
 * Creates thumbnails, loads image files as bytes, and reports the MIME type of image bytes such as
 * those LoadImageAsync returns.
 */
using System.Threading.Tasks;

namespace GalsaNix.Services
{
    public interface IImageProcessor
    {
        Task<string> CreateThumbnailAsync(string filePath, string fileName, int thumbnailSize);
        Task<byte[]> LoadImageAsync(string filePath);
        string getImageMimeType(byte[] data);
    }
}
