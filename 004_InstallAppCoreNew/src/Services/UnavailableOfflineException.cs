/*
 * Exception subclass adding no members to those inherited from Exception.
 */
using System;

namespace InstallApp.CoreNew.Services
{
    public class UnavailableOfflineException : Exception
    {
    }
}
