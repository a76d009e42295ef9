/*
 * Sends profile, password and password-reminder requests to the server, and keeps the reminder
 * pretoken in the session. The reminder flow has to run in order. RemindPasswordAsync posts the
 * mobile number without the usual token and stores the returned pretoken as the session token.
 * RemindConfirmCodeAsync then sends that pretoken with the code, and RemindChangePasswordAsync
 * sends it again with the new password. A multiple-users server error during confirmation is
 * rethrown as a MultipleUserException carrying the candidate users.
 */
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;

using GalsaNix.Services.Models;
using GalsaNix.Services.Registration;
using GalsaNix.Services.Server;
using GalsaNix.Services.Session;
using System.Collections.Generic;



namespace GalsaNix.Services.UserProfile {
  internal class RemindPasswordChangeRequest {
      [JsonProperty (PropertyName = "pretoken")]
      public string Pretoken { get; set; }

      [JsonProperty (PropertyName = "password")]
      public string Password { get; set; }
  }

  internal class RemindPasswordConfirmRequest {
    [JsonProperty(PropertyName = "pretoken")]
    public string Pretoken { get; set; }

    [JsonProperty (PropertyName = "code")]
    public string Code { get; set; }

    [JsonProperty (PropertyName = "user")]
    public User User { get; set; }
  }

  internal class RemindPasswordRequest {
    [JsonProperty(PropertyName = "mobile")]
    public string Mobile { get; set; }
  }

  internal class UserProfileManager: IUserProfileManager {
    private readonly ITalvatroServer TalvatroServer;
    private readonly ISessionManager SessionManager;

    public UserProfileManager(ITalvatroServer talvatroServer, ISessionManager sessionManager){
      this.TalvatroServer = talvatroServer;
      this.SessionManager = sessionManager;
    }

    public Task UpdateProfileAsync(User user, CancellationToken cancellationToken){
      // The returned task exposes no result, so callers learn only whether the post succeeded.
      return TalvatroServer.PostAsync<object, User>("/users/profile", user, cancellationToken);
    }

    public Task UpdatePasswordAsync(string oldPass, string newPass, CancellationToken cancellationToken){
      return TalvatroServer.PostAsync<object, ChangePasswordRequest>("/changePassword", 
          new ChangePasswordRequest(){NewPassword = newPass, OldPassword = oldPass}, 
          cancellationToken);
    }

    public async Task RemindPasswordAsync(string mobile, CancellationToken cancellationToken){
      var result = await TalvatroServer.PostAsync<PreloginResponse, RemindPasswordRequest>("/remind", 
          new RemindPasswordRequest{Mobile = mobile}, cancellationToken, new TalvatroServerRequestConfig { AddToken = false}).ConfigureAwait(false);
      // This overwrites the session token, and the confirm and change calls read the pretoken back
      // from it, so they must follow this call.
      SessionManager.SessionToken = result.Pretoken;
    }

    public async Task RemindConfirmCodeAsync(string code, User user, CancellationToken cancellationToken){
      try {
        // As in the remind call, the token is not added; the pretoken travels in the request body
        // instead.
        var result = await TalvatroServer.PostAsync<object, RemindPasswordConfirmRequest>("/remind/confirm",
            new RemindPasswordConfirmRequest {Code = code, User = user, Pretoken = SessionManager.SessionToken},
            cancellationToken, new TalvatroServerRequestConfig { AddToken = false}).ConfigureAwait(false);
      } catch(ServerException exc) {
        if (exc.ExceptionType == ServerExceptionType.MultipleUsers) {
            // The first exception parameter is turned back into text and parsed as a JSON list of
            // users.
            var users = JsonConvert.DeserializeObject<List<User>>(exc.GetParameter<object>(0).ToString());

            throw new MultipleUserException(string.Empty, exc, users);
        } else {
          // Other server errors propagate unchanged, keeping their original stack.
          throw;
        }
      }
    }

    /// <summary>
    /// Unlike the remind and confirm calls, this posts with the default request config.
    /// </summary>
    public Task RemindChangePasswordAsync(string password, CancellationToken cancellationToken){
      return TalvatroServer.PostAsync<object, RemindPasswordChangeRequest>("/remind/change", 
          new RemindPasswordChangeRequest{Pretoken = SessionManager.SessionToken, Password = password}, 
          cancellationToken);
    }
  }
}
