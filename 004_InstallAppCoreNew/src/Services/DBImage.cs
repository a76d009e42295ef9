/*
 * Stored row holding one image's bytes, its address, server image id and user; SQLite auto-assigns
 * Id.
 */
using GalsaNix.Services.Storage;
using SQLite;

namespace InstallApp.CoreNew.Services
{
    internal class DBImage : IStorageModel
    {
        public int InstallJobAddressId { get; set; }
        public int ServerImageId { get; set; }
        public byte[] Image { get; set; }
        public int UserId { get; set; }
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }
}
