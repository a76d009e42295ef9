using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;


namespace GalsaNix.Services.DoorProperties
{
    /// <summary>
    /// Represents avaialble actions for a given door
    /// </summary>
    public enum DoorActionType
    {
        /// <summary>
        /// Open door
        /// </summary>
        OPEN = 0,
        /// <summary>
        /// Lock/unlock door
        /// </summary>
        LOCK = 1
    }

    /// <summary>
    /// Service to manage available properties for a given door
    /// </summary>
    public interface IDoorPropertiesService
    {
        /// <summary>
        /// Gets or sets the door properties.
        /// </summary>
        /// <value>
        /// The list of door properties.
        /// </value>
        List<DoorPropertyDetailed> DoorProperties { get; set; }

        /// <summary>
        /// Updates the user door properties.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The list of updated properties</returns>
        Task<List<UserDoorPropertyDetailed>> UpdateUserDoorProperties(List<UserDoorProperty> properties, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the customer door properties.
        /// </summary>
        /// <param name="customerId">The customer identifier.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The list of customer door properties</returns>
        Task<List<CustomerDoorProperty>> GetCustomerDoorProperties(int customerId, CancellationToken cancellationToken);

        /// <summary>
        /// Updates the user door properties.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <param name="customerId">The customer identifier.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task UpdateCustomerUserDoorProperties(List<CustomerDoorProperty> properties, int customerId, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the available door properties.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>List of door properties</returns>
        Task<List<DoorPropertyDetailed>> GetDoorProperties(CancellationToken cancellationToken);

        /// <summary>
        /// Updates the door properties.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task UpdateDoorProperties(List<DoorProperty> properties, CancellationToken cancellationToken);

        /// <summary>
        /// Adds the door property to a address
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task AddDoorProperty(DoorProperty property, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the door properties by address.
        /// </summary>
        /// <param name="addressId">The address identifier.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task<string> GetAddressDoorProperty(int addressId, CancellationToken cancellationToken);

        /// <summary>
        /// Updates the address door properties.
        /// </summary>
        /// <param name="addressId">The address identifier.</param>
        /// <param name="property">The property.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task UpdateAddressDoorProperty(int addressId, long property, CancellationToken cancellationToken);

    }
}
