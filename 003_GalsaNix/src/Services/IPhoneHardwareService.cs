/*
 * Hands phone numbers, web pages and images, from a file path or a web address, to the device.
 */
using System;

namespace GalsaNix.Services
{
    public interface IPhoneHardwareService
    {
        void CallNumber(String number);
        void OpenWebPage(String url);

        void ShowImageFromFile(String path);
        void ShowImageFromWeb(String uri);
    }
}
