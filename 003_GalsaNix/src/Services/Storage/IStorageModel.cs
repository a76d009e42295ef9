namespace GalsaNix.Services.Storage
{
    /// <summary>
    /// Marks a class that is kept as a table in the phone's database.
    /// </summary>
    public interface IStorageModel
    {
    }
}
