/*
 * Byte-sized firmware type codes and operation status codes, plus the stages of a firmware update.
 */
namespace InstallApp.CoreNew.Services
{
    enum DfuFirmwareTypes : byte
    {
        SoftDevice = 0x1,
        BootLoader = 0x2,
        SoftDeviceAndBootloader = 0x3,
        Application = 0x4
    }

    enum DfuOperationStatus : byte
    {
        OperationSuccessfulResponse = 0x1,
        OperationInvalidResponse = 0x2,
        OperationNotSupportedResponse = 0x3,
        DataSizeExceedsLimitResponse = 0x4,
        CsrErrorResponse = 0x5,
        OperationFailedResponse = 0x6
    }

    /// <summary>
    /// Has no explicit values, so the members count from 0 in declaration order.
    /// </summary>
    enum UpdateProgress
    {
        Init,
        SendNotificationRequest,
        SendStartCommand,
        SendReceiveCommand,
        SendFirmwareData,
        SendValidateCommand,
        SendReset,
        WaitReceipt,
        Finished,
        Canceled
    }
}
