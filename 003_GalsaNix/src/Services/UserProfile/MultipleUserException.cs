using System;
using System.Collections.Generic;
using GalsaNix.Services.Models;

namespace GalsaNix.Services.UserProfile
{
    /// <summary>
    /// Several users share the mobile number; the caller picks one of Users and tries again.
    /// </summary>
    public class MultipleUserException : Exception
    {
        public MultipleUserException(string message, Exception innerException, List<User> users) : base(message, innerException)
        {
            Users = users;
        }

        public List<User> Users { get; }
    }
}
