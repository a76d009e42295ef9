/*
 * Server environments; HostProvider maps each one to the base URL that requests are sent to.
 */
namespace GalsaNix.Services.Server
{
    public enum EnvironmentType
    {
        DEV,
        STAGING,
        PROD,
        TEST,
        SANDBOX,
        VELTELIO,
        SYNENO,
        SYNENO_TEST,
        SOLBENOR,
        ALTEFEN,
        IXVAREX,
    }
}
