/*
 * Plain data holders pairing a door's address with its users, each flagged on or off.
 */
using Newtonsoft.Json;

using GalsaNix.Services.Models;

namespace GalsaNix.Services.Access {
  public class DoorUserModel {
    public User User { get; set; }
    public bool IsOn { get; set; }
  }

  public class DoorModel {
    public Address Address { get; set; }
    public DoorUserModel[] Users { get; set; }
  }
}
