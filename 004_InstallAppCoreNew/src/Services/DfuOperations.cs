/*
 * Byte-sized opcodes for the firmware update exchange; the values are set explicitly and skip some
 * numbers, so each member keeps its number.
 */
namespace InstallApp.CoreNew.Services
{
    enum DfuOperations : byte
    {
        StartDfuRequest = 1,
        InitializeDfuParametersRequest = 2,
        ReceiveFirmwareImageRequest = 3,
        ValidateFirmwareRequest = 4,
        ActivateAndResetRequest = 5,
        ResetSystem = 6,
        PacketReceiptNotificationRequest = 8,
        ResponseCode = 16,
        PacketReceiptNotificationResponse = 17,
    }
}
