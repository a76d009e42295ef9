/*
 * Keeps the app's list of door properties and wraps the server's door-property endpoints. On each
 * login it fetches the global property list and overlays customer CanBeHidden flags on it, matched
 * by Bit. It then overlays user preferences, also matched by Bit, and downloads door-instruction
 * images named by ImageToken. User preferences stored on the device are sent to the server first,
 * and they are deleted locally only once that call returns. The other public methods each make one
 * ITalvatroServer call and keep no local state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Context;
using GalsaNix.Services.FileSystem;
using GalsaNix.Services.Login;
using GalsaNix.Services.Server;
using GalsaNix.Services.Storage;
using GalsaNix.Utils;

namespace GalsaNix.Services.DoorProperties
{
    public class DoorPropertiesService : IDoorPropertiesService
    {
        private IAppContext _appContext;
        private ITalvatroServer _talvatroServer;
        private IHostProvider _hostProvider;
        private IImageProcessor _imageProcessor;
        private IFileSystemManager _fileSystemManager;
        private ISettingsManager _settingsManager;

        /// <summary>
        /// Replaced on every login, and its token is shared by every request made in that login
        /// run.
        /// </summary>
        private CancellationTokenSource _cts;

        /// <summary>
        /// Null until the login handler first assigns it, and set to an empty list if any step of
        /// that handler throws.
        /// </summary>
        public List<DoorPropertyDetailed> DoorProperties { get; set; }

        public DoorPropertiesService(ILoginService loginService,
                                     IAppContext appContext,
                                     ITalvatroServer talvatroServer,
                                     IHostProvider hostProvider,
                                     IImageProcessor imageProcessor,
                                     IFileSystemManager fileSystemManager,
                                     ISettingsManager settingsManager)
        {
            _appContext = appContext;
            _talvatroServer = talvatroServer;
            _hostProvider = hostProvider;
            _imageProcessor = imageProcessor;
            _fileSystemManager = fileSystemManager;
            _settingsManager = settingsManager;

            // The login service is used only to subscribe here and is not kept, so door data loads
            // only when LoggedIn fires.
            loginService.LoggedIn += LoginService_LoggedInAsync;
        }

        /// <summary>
        /// Being async void, this handler can't pass exceptions to the event raiser, so the catch
        /// below is the only handling. The raiser also doesn't wait for the downloads to finish.
        /// </summary>
        private async void LoginService_LoggedInAsync(object sender, EventArgs e)
        {
            try
            {
                _cts = new CancellationTokenSource();
                // This is assigned before the later steps run, so a failure further down still
                // ends with the catch replacing it by an empty list.
                DoorProperties = await GetDoorProperties(_cts.Token);
                var customerDoorProperties = await GetCustomerDoorProperties(_appContext.User.Customer.Id, _cts.Token);
                foreach (var doorPropertyDetailed in DoorProperties)
                {
                    // SingleOrDefault throws when two customer entries share a bit, which lands in
                    // the catch and empties DoorProperties. With no match, the server's own
                    // CanBeHidden is kept.
                    var foundProperty = customerDoorProperties.SingleOrDefault(dp => dp.Bit == doorPropertyDetailed.Bit);
                    if (foundProperty != null)
                    {
                        doorPropertyDetailed.CanBeHidden = foundProperty.CanBeHidden;
                    }
                }
                var userDoorPropertiesFromDevice = _settingsManager.LoadDoorPropertiesSettings();
                var userDoorProperties = await UpdateUserDoorProperties(userDoorPropertiesFromDevice, _cts.Token);
                // The delete comes after the PUT, so if the upload throws, the device copy
                // survives for the next login.
                _settingsManager.DeleteDoorPropertiesSettings();
                foreach (var doorPropertyDetailed in DoorProperties)
                {
                    foreach (var userDoorProperty in userDoorProperties)
                    {
                        // The int Bit is widened to compare with the long Bit. If several user
                        // entries share a bit, the last one wins.
                        if (doorPropertyDetailed.Bit == userDoorProperty.Bit)
                        {
                            // Inverts the stored preference: Value true gives DontShowAgain false,
                            // and Value false gives true.
                            doorPropertyDetailed.DontShowAgain = !userDoorProperty.Value;
                        }
                    }
                }

                // This is a deferred query, so each of the two file-system calls below enumerates
                // it anew against DoorProperties.
                var imageNamesOnBackend = DoorProperties.Select(d => d.ImageToken);
                await _fileSystemManager.CleanupDoorInstructions(imageNamesOnBackend);
                var imageNamesToBeDownloaded = await _fileSystemManager.FilterToDownload(imageNamesOnBackend);

                // Downloads run one after another. A failure stops the rest and empties
                // DoorProperties, but images already saved stay on disk.
                foreach (var imageName in imageNamesToBeDownloaded)
                {
                    string url = $"/door/properties/image/{imageName}";
                    // The config asks for the ByteArray response type to match the byte[] result
                    // type.
                    var imageData = await _talvatroServer.GetAsync<byte[]>(url, _cts.Token, new TalvatroServerRequestConfig()
                    {
                        ResponseContentType = TalvatroServerRequestConfig.ContentType.ByteArray
                    });
                    await _fileSystemManager.SaveToTalvatroDoorInstructionsFolderAsync(imageName, imageData);
                }
            }
            catch (Exception)
            {
                DoorProperties = new List<DoorPropertyDetailed>();
            }
        }

        /// <summary>
        /// Sends the device's stored preferences and returns the server's detailed list. The login
        /// handler reads only Bit and Value from that list.
        /// </summary>
        public Task<List<UserDoorPropertyDetailed>> UpdateUserDoorProperties(List<UserDoorProperty> properties,
                                                                              CancellationToken cancellationToken)
        {
            return _talvatroServer.PutAsync<List<UserDoorProperty>, List<UserDoorPropertyDetailed>>(
                "/door/properties/user",
                properties,
                cancellationToken);
        }

        public Task<List<CustomerDoorProperty>> GetCustomerDoorProperties(int customerId,
                                                                          CancellationToken cancellationToken)
        {
            return _talvatroServer.GetAsync<List<CustomerDoorProperty>>(
                $"/door/properties/customer/{customerId}",
                cancellationToken);
        }

        /// <summary>
        /// Returns only a Task, so the server's string response is not passed on to the caller.
        /// </summary>
        public Task UpdateCustomerUserDoorProperties(List<CustomerDoorProperty> properties,
                                                     int customerId,
                                                     CancellationToken cancellationToken)
        {
            return _talvatroServer.PutAsync<List<CustomerDoorProperty>, string>(
                $"/door/properties/customer/{customerId}",
                properties,
                cancellationToken);
        }

        public Task<List<DoorPropertyDetailed>> GetDoorProperties(CancellationToken cancellationToken)
        {
            return _talvatroServer.GetAsync<List<DoorPropertyDetailed>>(
                "/door/properties",
                cancellationToken);
        }

        public Task UpdateDoorProperties(List<DoorProperty> properties,
                                         CancellationToken cancellationToken)
        {
            return _talvatroServer.PutAsync<List<DoorProperty>, string>(
                "/door/properties",
                properties,
                cancellationToken);
        }

        public Task AddDoorProperty(DoorProperty property, CancellationToken cancellationToken)
        {
            return _talvatroServer.PostAsync<string, DoorProperty>(
                "/door/properties/add",
                property,
                cancellationToken);
        }

        public Task<string> GetAddressDoorProperty(int addressId, CancellationToken cancellationToken)
        {
            return _talvatroServer.GetAsync<string>(
                $"/door/properties/address/{addressId}",
                cancellationToken);
        }

        /// <summary>
        /// The value travels in the query string and the body is null. For example, addressId 7 and
        /// property 5 give /door/properties/address/7?value=5.
        /// </summary>
        public Task UpdateAddressDoorProperty(int addressId, long property, CancellationToken cancellationToken)
        {
            return _talvatroServer.PutAsync<string, object>(
                $"/door/properties/address/{addressId}?value={property}",
                null,
                cancellationToken);
        }
    }
}
