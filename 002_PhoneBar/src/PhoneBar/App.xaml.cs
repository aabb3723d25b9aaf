/*
 * Startup reads the server URL and credentials from the app settings, gets a web API for the
 * server's Motion version, then authenticates and logs in, closing the app with an error box at
 * the first failure. After login it turns the user into a SIP account and phone for the call
 * manager, shows the top bar, picks a socket manager by Motion version and starts the local web
 * server. Exit stops the server, then the socket and the login.
 */
using log4net;
using log4net.Config;
using PhoneBar.GUI;
using PhoneBar.GUI.GUIModels;
using PhoneBar.Helpers;
using PhoneBar.Model;
using PhoneBar.MotionAPI;
using PhoneBar.MotionAPI.Interfaces;
using PhoneBar.MotionAPI.Response;
using PhoneBar.SocketIOManager;
using Sipek.Common.CallControl;
using System;
using System.Configuration;
using System.Threading.Tasks;
using System.Windows;

namespace PhoneBar
{
    public partial class App : Application
    {
        public static readonly ILog Logger = LogManager.GetLogger(typeof(App));

        public static IWebApi WebApi { get; private set; }

        public static TopbarWindow TopbarWindow { get; private set; }

        private ISocketIOManager _socketIOManager;

        private async void Application_Startup(object sender, StartupEventArgs e)
        {
            XmlConfigurator.Configure(LogManager.GetRepository(typeof(App).Assembly));
            string url = ConfigurationManager.AppSettings["ServerUrl"];
            string username = ConfigurationManager.AppSettings["UserName"];
            string password = ConfigurationManager.AppSettings["Password"];

            // A null result means no server version could be found, so nothing after this can run.
            WebApi = await Cally.Instance.GetWebApiAsync(url, username, password);
            if (WebApi == null)
            {
                Fail(ResponseResult.ReturnError("Motion server version not available"));
                return;
            }
            AuthenticationResponse authentication = await WebApi.AuthenticateAsync(username, password);
            if (!authentication.Result.IsSuccessful())
            {
                Fail(authentication.Result);
                return;
            }
            WebApi.JwtToken = authentication.token;
            LoginResponse login = await WebApi.LoginAsync(authentication);
            if (!login.Result.IsSuccessful())
            {
                Fail(login.Result);
                return;
            }

            User user = login.UserResponse.Data;
            string host = new Uri(WebApi.Url).Host;
            // DisplayName falls back to the login name when the server gives no full name, and
            // HostName is the host of the API URL.
            var account = new Account
            {
                AccountName = user.name,
                DisplayName = user.fullname ?? user.name,
                AccountCode = user.accountcode,
                UserName = user.name,
                HostName = host,
                HostPort = user.phoneBarDestinationPort
            };
            var phone = new Phone(account) { SIPPort = user.phoneBarListenPort };
            // The phone, whose SIP port is the user's listen port, is set as Config before
            // Initialize is called.
            CCallManager.Instance.Config = phone;
            CCallManager.Instance.Initialize();

            var auth = new Auth { token = authentication.token, userId = authentication.id };
            TopbarWindow = new TopbarWindow(new TopbarModel(new TopbarInformationModel(auth, user, account, phone)));
            TopbarWindow.Show();

            // Shuttle servers get only host and user name; MotionV1 and every other version also
            // get the user id and token, the others through the V2 manager.
            switch (WebApi.MotionVersion)
            {
                case MotionVersionEnum.Shuttle:
                    _socketIOManager = new SocketIOManagerShuttle(host, user.name);
                    break;
                case MotionVersionEnum.MotionV1:
                    _socketIOManager = new SocketIOManagerV1(host, user.id.ToString(), authentication.token, user.name);
                    break;
                default:
                    _socketIOManager = new SocketIOManagerV2(host, user.id.ToString(), authentication.token, user.name);
                    break;
            }
            _socketIOManager.UserPauseChanged += (s, pause) =>
            {
                // Pause changes for other users are ignored; the status update is posted to the UI
                // thread through the dispatcher, since the top bar model belongs to the window.
                if (pause.UserId == user.id)
                {
                    Dispatcher.BeginInvoke(new Action(() => TopbarWindow.TopbarModel.PausesModel.DisplayedStatus = pause.Reason));
                }
            };
            // A forced logout closes the app, which in turn runs Application_Exit.
            _socketIOManager.ForceLogout += (s, message) => Dispatcher.BeginInvoke(new Action(Shutdown));

            SelfHostWebServer.Start(user);
        }

        /// <summary>
        /// Logs and shows the error, then shuts down; each caller returns right after.
        /// </summary>
        private void Fail(ResponseResult result)
        {
            Logger.Error(result.ErrorMessage);
            MessageBox.Show(result.ErrorMessage, "PhoneBar", MessageBoxButton.OK, MessageBoxImage.Error);
            Shutdown();
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            SelfHostWebServer.Stop();
            // The socket manager is only created after a successful login, so a failed startup
            // skips disconnect and logout; Wait holds the exit until the logout task ends.
            if (_socketIOManager != null)
            {
                _socketIOManager.Disconnect();
                Task.Run(() => WebApi.Logout()).Wait();
            }
        }
    }
}
