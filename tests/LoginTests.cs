/*
 * These tests run LoginControl, HttpService and SoftInstall against a LessonsService that listens
 * on a free loopback port and knows the users ann and bea. Every WebRequest is routed to it
 * through the default proxy. Before each test, config.xml and config.dll are deleted and
 * SettingParam is constructed, so no saved login or install carries over between tests. Dispose
 * stops the service after each test.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using Common;
using Controls;
using Controls.Implement;
using Server;
using Utils;
using ValueObject;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Log in, the saved login, log out and the installation, against the lessons-service stand-in.
    /// </summary>
    public class LoginTests : IDisposable
    {
        private readonly LessonsService service;

        public LoginTests()
        {
            // Port 0 lets the system pick a free port. The listener is stopped again so that
            // LessonsService can bind to that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            service = new LessonsService(port, new[] { "ann:secret", "bea:<b&d>" });
            service.Start();
            // Setting the default proxy sends requests made through WebRequest to the local
            // service, whatever host the request URLs name.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
            File.Delete(Config.configXml);
            File.Delete(Config.configdll);
            // Constructing SettingParam writes a fresh config.xml, because it was deleted just
            // above.
            new SettingParam(Config.WorkRoot);
        }

        public void Dispose()
        {
            service.Stop();
        }

        private static User LogIn(string password, bool remember)
        {
            // RemrmberPwd decides whether the name and password are kept in the saved login data.
            return new LoginControl().Login(new User { Name = "ann", Password = password, RemrmberPwd = remember });
        }

        [Fact]
        public void LoginWithTheRightPasswordSavesTheToken()
        {
            User user = LogIn("secret", true);
            Assert.True(user.LoginStatus);
            Assert.Equal("ann", user.RealName);

            User saved = new LoginControl().GetLocalData();
            Assert.True(saved.LoginStatus);
            Assert.Equal(user.Token, saved.Token);
            Assert.Equal("ann", saved.Name);
            Assert.Equal("secret", saved.Password);

            // The second user's password contains "<", "&" and ">". Reading it back unchanged
            // shows that saving and loading keep such characters intact.
            Assert.True(new LoginControl().Login(new User { Name = "bea", Password = "<b&d>", RemrmberPwd = true }).LoginStatus);
            Assert.Equal("<b&d>", new LoginControl().GetLocalData().Password);
        }

        [Fact]
        public void LoginWithAWrongPasswordReturnsTheExplanation()
        {
            User user = LogIn("guess", true);
            Assert.False(user.LoginStatus);
            Assert.Equal("Wrong name or password", user.message);
            // A refused login carries the service's message and leaves Name and Token empty, and
            // the saved data then has no token either.
            Assert.Equal("", user.Name);
            Assert.Equal("", user.Token);

            User saved = new LoginControl().GetLocalData();
            Assert.False(saved.LoginStatus);
            Assert.Equal("", saved.Token);
        }

        [Fact]
        public void LoginWithoutRememberPasswordForgetsTheSavedOne()
        {
            LogIn("secret", true);
            // Logging in again with RemrmberPwd false still succeeds, but it blanks the name and
            // password saved by the first login.
            Assert.True(LogIn("secret", false).LoginStatus);
            User saved = new LoginControl().GetLocalData();
            Assert.Equal("", saved.Name);
            Assert.Equal("", saved.Password);
            Assert.False(saved.RemrmberPwd);
        }

        [Fact]
        public void CheckLoginAsksTheServiceAboutTheSavedToken()
        {
            // With no saved token the check fails.
            Assert.False(new LoginControl().CheckLogin().LoginStatus);

            User user = LogIn("secret", true);
            LoginControl loggedIn = new LoginControl();
            Assert.True(loggedIn.CheckLogin().LoginStatus);

            // Logout clears the saved token. The service then reports the old login as expired to
            // the instance created while the user was logged in.
            new LoginControl().Logout(user);
            Assert.Equal("", new LoginControl().GetLocalData().Token);
            User expired = loggedIn.CheckLogin();
            Assert.False(expired.LoginStatus);
            Assert.Equal("The login has expired", expired.message);
        }

        [Fact]
        public void HttpServiceGetsAndPostsAndGivesNothingWhenTheServiceIsGone()
        {
            string response = "";
            // GetData reports success through its return value and puts the reply in the ref
            // string. Asking TokenCheck with an empty token gets a reply that contains an errcode.
            Assert.True(new HttpService().GetData(WebServiceProxy.TokenCheck, "", "", ref response));
            Assert.Contains("<errcode>", response);
            Assert.Contains("<errcode>", new HttpService().PostData("token=none", WebServiceProxy.TokenCheck, "", ""));
            service.Stop();
            // Once the service has stopped, PostData gives an empty string instead of throwing.
            Assert.Equal("", new HttpService().PostData("token=none", WebServiceProxy.TokenCheck, "", ""));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CheckMachineCodeRegistersThisMachine(bool changedAWeekAgo)
        {
            // The true case writes a config.dll holding another code, with a timestamp in ticks
            // from eight days ago. In both cases exactly one install with this machine's code must
            // reach the service, and that code must be saved.
            if (changedAWeekAgo)
                File.WriteAllText(Config.configdll, "<config><MachineCode>old</MachineCode><Data>" + DateTime.Now.AddDays(-8).Ticks + "</Data></config>");
            new SoftInstall().checkMachineCode("1.0");
            XmlDocument config = new XmlDocument();
            config.Load(Config.configdll);
            Assert.Equal(MCodeManager.GetCode(), config.SelectSingleNode("/config/MachineCode").InnerText);
            Assert.Equal(new[] { MCodeManager.GetCode() }, service.Installs);
        }

        [Fact]
        public void CheckMachineCodeSavesNothingThatTheServiceRefuses()
        {
            string installUrl = WebServiceProxy.installUrl;
            // installUrl is static, so it is restored in finally; the tests that follow would
            // otherwise post their installs to TokenCheck.
            WebServiceProxy.installUrl = WebServiceProxy.TokenCheck;   //answers the install with an errcode
            try
            {
                new SoftInstall().checkMachineCode("1.0");
            }
            finally
            {
                WebServiceProxy.installUrl = installUrl;
            }
            // When the service refuses the install, no config.dll is written.
            Assert.False(File.Exists(Config.configdll));
        }
    }
}
