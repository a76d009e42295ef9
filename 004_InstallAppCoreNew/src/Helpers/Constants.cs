/*
 * Holds the culture name string for Danish, shared as a constant.
 */
namespace InstallApp.CoreNew.Helpers
{
    public static class Constants
    {
        public const string DanishCultureName = "da-DK";
    }
}
