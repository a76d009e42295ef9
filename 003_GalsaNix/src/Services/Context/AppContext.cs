/*
 * Session state lives in plain settable properties, while UserId and IsUnitOwner are computed from
 * User and SecurityConfig on each read, so they always reflect the objects assigned last.
 */
using System.Linq;
using GalsaNix.Services.Models;

namespace GalsaNix.Services.Context
{
    /// <summary>
    /// Holds the signed-in session's state; Reset clears all of it.
    /// </summary>
    public class AppContext : IAppContext
    {
        /// <summary>
        /// Gives 0 when no user is set.
        /// </summary>
        public int UserId { get { return User?.Id ?? 0; } }

        public User User { get; set; }

        public SecurityConfig SecurityConfig { get; set; }

        public MobileConfig MobileConfig { get; set; }

        public string Message { get; set; }

        public int LEScanInterval { get; set; }

        /// <summary>
        /// False when SecurityConfig or its Permissions is null, or when no permission has the
        /// UNIT_OWNER type.
        /// </summary>
        public bool IsUnitOwner { get { return SecurityConfig?.Permissions?.Any(permission => permission.Type == PermissionType.UNIT_OWNER) == true; } }

        public Customer[] Customers { get; set; }

        public void Reset()
        {
            User = null;
            SecurityConfig = null;
            MobileConfig = null;
            Message = null;
            LEScanInterval = 0;
            Customers = null;
        }
    }
}
