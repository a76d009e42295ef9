/*
 * Turns a photo file into a downscaled JPEG thumbnail saved through the injected file-system
 * manager, reads a photo's raw bytes, and names an image's MIME type. The thumbnail path decodes
 * the file, scales the bitmap, compresses it at quality 90 into memory, then saves it. The bitmaps
 * and stream are disposed when it returns. For the MIME type, the image's leading bytes are
 * checked against known signatures through StartsWith, with application/octet-stream when none
 * matches.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Graphics;
using GalsaNix.Services;
using GalsaNix.Services.FileSystem;

namespace InstallApp.Droid.Services
{
    /// <summary>
    /// Thumbnails of photos (scaled so the longer side is the thumbnail size, saved as JPEG in the
    /// thumbnails folder), photo bytes, and the MIME type read from the image's first bytes.
    /// </summary>
    public class ImageProcessor : IImageProcessor
    {
        private readonly IFileSystemManager _fileSystemManager;

        public ImageProcessor(IFileSystemManager fileSystemManager)
        {
            _fileSystemManager = fileSystemManager;
        }

        public async Task<string> CreateThumbnailAsync(string filePath, string fileName, int thumbnailSize)
        {
            using (var image = await BitmapFactory.DecodeFileAsync(filePath))
            {
                // Only shrinks: an image smaller than the thumbnail keeps its size.
                var scale = Math.Min(1.0, (double)thumbnailSize / Math.Max(image.Width, image.Height));
                // Each side is scaled and truncated, with 1 as a floor. A 4000x3000 photo at size
                // 200 gives scale 0.05 and a 200x150 thumbnail. A 4000x10 strip gives a height of
                // 0.5, which truncates to 0 and is raised to 1.
                using (var thumbnail = Bitmap.CreateScaledBitmap(image, Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)), true))
                using (var stream = new MemoryStream())
                {
                    await thumbnail.CompressAsync(Bitmap.CompressFormat.Jpeg, 90, stream);
                    // The caller gets back whatever string the manager returns for the saved
                    // bytes.
                    return await _fileSystemManager.SaveToTalvatroThumbsFolderAsync(fileName, stream.ToArray());
                }
            }
        }

        public Task<byte[]> LoadImageAsync(string filePath)
        {
            return File.ReadAllBytesAsync(filePath);
        }

        public string getImageMimeType(byte[] data)
        {
            if (StartsWith(data, 0xFF, 0xD8, 0xFF))
            {
                return "image/jpeg";
            }
            if (StartsWith(data, 0x89, 0x50, 0x4E, 0x47))
            {
                return "image/png";
            }
            if (StartsWith(data, 0x47, 0x49, 0x46, 0x38))
            {
                return "image/gif";
            }
            if (StartsWith(data, 0x42, 0x4D))
            {
                return "image/bmp";
            }
            return "application/octet-stream";
        }

        private static bool StartsWith(byte[] data, params byte[] prefix)
        {
            // Null input or data shorter than the signature never matches, so null or empty arrays
            // give application/octet-stream.
            if (data == null || data.Length < prefix.Length)
            {
                return false;
            }
            for (var i = 0; i < prefix.Length; i++)
            {
                if (data[i] != prefix[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
